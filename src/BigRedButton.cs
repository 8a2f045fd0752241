/*
 * Big red button that reports each press through a BigRedButtonClick event. It appears when the
 * game asks for the BIG_BUTTON input and stops taking clicks once the death curtain falls.
 */
using UnityEngine;



public class BigRedButton : Button
{

	#region Fields

	public enum BigRedButtonStates
	{
		NO_CLICK = 0,
		CLICK = 1
	}

	#endregion



	#region Methods

	private void Awake()
	{
		Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
		Singleton.SiEventManager.RegisterEventHandler<DeathManager.CurtainEvent>(OnDeath);
	}

	// Use this for initialization
	public new void Start()
	{
		base.Start();

		// Shorter than Button's 0.5 s default. With isJumping set, the pressed sprite reverts
		// after 0.2 s.
		_secondBetweenAnimationState = 0.2f;

		State = BaseInputAnimationState.ON;
	}



	private void OnDestroy()
	{
		if (Singleton.IsValid)
		{
			Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
			Singleton.SiEventManager.UnregisterEventHandler<DeathManager.CurtainEvent>(OnDeath);
		}
	}


	void OnMouseDown()
	{
		// Only the NO_CLICK to CLICK change raises BigRedButtonClick. A second click just flips
		// back to NO_CLICK without raising anything.
		if (state == ButtonStates.NO_CLICK) {
						state = ButtonStates.CLICK;

				Singleton.SoundManager.PlaySound("ButtonPress",100);

			Singleton.SiEventManager.RaiseSiEvent(new BigRedButtonClick(true));
		} else
			state = ButtonStates.NO_CLICK;
	}

	void OnShowInputEvent(GameManager.ShowNewInputEvent evt)
	{
		if (evt.inputToShow == GameManager.InputTypes.BIG_BUTTON && bVisibility == false)
		{
			bVisibility = true;
			gameObject.SetActive(true);
		}

		// GameManager.Reset raises _RESET before BIG_BUTTON. This branch hides the button,
		// restores the collider that OnDeath disabled, and clears bVisibility so the following
		// BIG_BUTTON event shows it again.
		if (evt.inputToShow == GameManager.InputTypes._RESET)
		{
			bVisibility = false;
			collider.enabled = true;
			State = BaseInputAnimationState.ON;
			gameObject.SetActive(false);
		}



	}

	void OnDeath(DeathManager.CurtainEvent eventValue)
	{
		collider.enabled = false;
	}



	public class BigRedButtonClick
	{
		public bool click;

		public BigRedButtonClick(bool click)
		{
			this.click = click;
		}
	}
	#endregion
}
