/*
 * Plays the transmog ending. StartAnim moves a StateMachine from IDLE to CLOUDS, which switches to
 * BLINK after more than 0.3 has passed in its progress phase. BLINK fires the flash curtain, swaps
 * the parrot for the mutant, and waits for the curtain's completion callback to reach DONE. The
 * _RESET input puts both objects and the curtain back and returns to IDLE. Update ticks the state
 * machine every frame.
 */
using UnityEngine;

public class TransmogAnimation : MonoBehaviour {

	private enum TransmogAnimationState
	{
		IDLE = 0,
		
		CLOUDS,
		
		BLINK,
		
		DONE
	}

	public SkeletonAnimation parrotAnimation;
	public GameObject mutant;
	public FlashCurtain curtain;
	private StateMachine _stateMachine;



	// Use this for initialization
	void Start () 
	{
		_stateMachine = new StateMachine((int)TransmogAnimationState.IDLE, StateMachine.StateMachinePhase.PROGRESS);
		_stateMachine.OnProcessStateAndPhase += OnProcessStateAndPhase;

		// Hook up to any events we are interested in
		Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
	}



	void OnDestroy()
	{
		// Unhook any events we were waiting on
		if (Singleton.IsValid)
		{
			Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
		}
	}



	// Update is called once per frame
	void Update () 
	{
		_stateMachine.Update();
	}



	void OnProcessStateAndPhase(StateMachine.StatePhaseDesc statePhaseDesc)
	{
		switch ((TransmogAnimationState)(statePhaseDesc.state))
		{
		case TransmogAnimationState.IDLE:
			break;
			
		case TransmogAnimationState.CLOUDS:
			if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
			{

			}
				
			// Leaves CLOUDS once timeInPhase exceeds 0.3 during PROGRESS; the START branch above
			// does nothing.
			if ((statePhaseDesc.phase == StateMachine.StateMachinePhase.PROGRESS)
			    && (statePhaseDesc.timeInPhase > 0.3f))
			{
				ChangeState(TransmogAnimationState.BLINK);
			}
			break;
			
		case TransmogAnimationState.BLINK:
			if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
			{
				curtain.gameObject.SetActive(true);
				curtain.enable = true;
				// Removed again in OnFlashComplete, or in Reset if the flash is cut short, so a
				// later run does not leave a second copy of the handler attached.
				curtain.OnFlashComplete += OnFlashComplete;

				
				
				parrotAnimation.gameObject.SetActive(false);
				mutant.SetActive(true);
				
				Singleton.SoundManager.PlaySound("ShowUp", 100);
			}
			break;
			
		case TransmogAnimationState.DONE:
			if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
			{
			}
			break;
		}
	}


	void Reset()
	{
		mutant.SetActive(false);
		parrotAnimation.gameObject.SetActive(true);
		// Removing a handler that is not attached has no effect on a C# event, so Reset works
		// whether or not a flash was in progress.
		curtain.OnFlashComplete -= OnFlashComplete;
		curtain.gameObject.SetActive(false);
		ChangeState(TransmogAnimationState.IDLE);
	}



	private void ChangeState(TransmogAnimationState newState)
	{
		_stateMachine.ChangeState((int)newState);
	}



	void OnShowInputEvent(GameManager.ShowNewInputEvent evt)
	{
		if (evt.inputToShow == GameManager.InputTypes._RESET) {
			Reset ();
		}
	}

	public void StartAnim(){
		ChangeState(TransmogAnimationState.CLOUDS);
	}

	void OnFlashComplete()
	{

		this.curtain.OnFlashComplete -= OnFlashComplete;
		this.curtain.gameObject.SetActive(false);
		

		ChangeState(TransmogAnimationState.DONE);

	}

}
