/*
 * Base for on-screen inputs that pop into view. Update runs a three-step scale animation driven by
 * the public State field. Subclasses choose the step through ChangeBaseInputAnimationState or by
 * setting State directly. A StateMachine is built in Start, and Initialize hooks its per-state
 * callback.
 */
using UnityEngine;

public abstract class BaseInput : MonoBehaviour
{
    #region Enums
    public enum BaseInputAnimationState
    {
        OFF = 0,

        SHOWING,

        ON
    }
    #endregion

    #region Fields
    protected bool bVisibility;

	protected StateMachine _stateMachine;

	public BaseInputAnimationState State;
    #endregion

    #region Methods
    /// <summary>
    /// Must run after Start, because _stateMachine is only created there. Deinitialize removes the
    /// same subscription.
    /// </summary>
    public virtual void Initialize()
	{
		_stateMachine.OnProcessStateAndPhase += OnProcessStateAndPhase;
	}

	public virtual void Deinitialize()
    {
		_stateMachine.OnProcessStateAndPhase -= OnProcessStateAndPhase;
    }
    
    public virtual void Start()
	{
		_stateMachine = new StateMachine(0, StateMachine.StateMachinePhase.PROGRESS);
	}

	public virtual void OnProcessStateAndPhase(StateMachine.StatePhaseDesc statePhaseDesc)
	{

	}

	public void ChangeBaseInputAnimationState(BaseInputAnimationState newState){
		State = newState;
	}

    public void Update()
    {
        switch (State)
        {

            case BaseInputAnimationState.OFF:
                this.gameObject.transform.localScale = new Vector3(0, 0, 0);
                break;
            case BaseInputAnimationState.SHOWING:

                // Adds 0.05 to x and y each frame. Starting from OFF's zero scale, this takes
                // roughly twenty frames. After that, the else branch snaps the scale to exactly 1,
                // switches to ON and plays the show-up sound once.
                Vector3 size = this.gameObject.transform.localScale;
                size.x += 0.05f;
                size.y += 0.05f;

                if (size.x < 1f && size.y < 1f)
                {

                    this.gameObject.transform.localScale = size;

                }
                else
                {
                    this.gameObject.transform.localScale = new Vector3(1, 1, 1);
                    State = BaseInputAnimationState.ON;
                    Singleton.SoundManager.PlaySound("ShowUp",100);
                }

                break;
            case BaseInputAnimationState.ON:
                break;
	        default:
		        break;
        }
    }
    #endregion
}
