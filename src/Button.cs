/*
 * Clickable toggle input built on BaseInput. A click flips its state and raises the ButtonStates
 * value itself as the event. Update mirrors the state in the on/off sprites. The _RESET input
 * turns clicking back on, and the death curtain turns it off.
 */
using UnityEngine;
using System.Collections;


public class Button : BaseInput
{
    #region Enums
    public enum ButtonStates
    {
        NO_CLICK = 0,

        CLICK       // Toggled up
    }
    #endregion

    #region Fields

    public Sprite on;

    public Sprite off;


    public bool isJumping;

    public ButtonStates state;

	protected float _secondBetweenAnimationState = 0.5f;
    #endregion

    #region Methods

	protected void Awake()
	{
		Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
		Singleton.SiEventManager.RegisterEventHandler<DeathManager.CurtainEvent>(OnDeath);
	}

	// Use this for initialization
	public new void Start () 
	{

	}
	
	protected void OnDestroy()
	{
		if (Singleton.IsValid)
		{
			Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
			Singleton.SiEventManager.UnregisterEventHandler<DeathManager.CurtainEvent>(OnDeath);
		}
	}
    /// <summary>
    /// Undoes OnDeath by re-enabling the collider. It sets the scale animation to ON so the button
    /// stays fully visible.
    /// </summary>
    protected void Reset()
    {
        bVisibility = false;
        collider.enabled = true;
        State = BaseInputAnimationState.ON;
    }

	void OnMouseDown()
	{
		if (state == ButtonStates.NO_CLICK) 
		{
			state = ButtonStates.CLICK;
            
            Singleton.SoundManager.PlaySound("LedButtonPress", 100);
            
			Singleton.SiEventManager.RaiseSiEvent(ButtonStates.CLICK);
		}
		else
		{
			state = ButtonStates.NO_CLICK;
		
			Singleton.SiEventManager.RaiseSiEvent(ButtonStates.NO_CLICK);

		}
	
	}


	new void Update () 
	{
		base.Update();

		// Without isJumping, the sprite follows state every frame. With it, a click shows the on
		// sprite, and Wait returns state to NO_CLICK after _secondBetweenAnimationState seconds,
		// so the button acts as a momentary push.
		if(!isJumping){
			if(state == ButtonStates.CLICK)
				gameObject.GetComponent<SpriteRenderer>().sprite = on;
			else
				gameObject.GetComponent<SpriteRenderer>().sprite = off;
		}else
		{
			if(state == ButtonStates.CLICK)
			{
				gameObject.GetComponent<SpriteRenderer>().sprite = on;
				StartCoroutine(Wait(_secondBetweenAnimationState));
			}

		}
	}

	IEnumerator Wait(float duration)
	{
		yield return new WaitForSeconds(duration);
		state = ButtonStates.NO_CLICK;
		gameObject.GetComponent<SpriteRenderer>().sprite = off;
	}
    
    void OnShowInputEvent(GameManager.ShowNewInputEvent evt)
    {
        if (evt.inputToShow == GameManager.InputTypes._RESET)
            Reset();
    }
	/// <summary>
	/// Disabling the collider stops OnMouseDown from firing, so the button cannot be used while an
	/// ending plays.
	/// </summary>
	void OnDeath(DeathManager.CurtainEvent eventValue)
	{
		collider.enabled = false;
	}
    #endregion
}
