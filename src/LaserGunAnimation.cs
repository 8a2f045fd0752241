/*
 * Plays a laser shot that replaces the parrot with a roasted object, using a StateMachine ticked
 * in Update that calls OnProcessStateAndPhase. StartAnim enters BEAM, which shows the beam, plays
 * a sound and stretches the beam along x as timeInPhase grows, then moves to BLINK after 0.5.
 * BLINK starts a curtain flash and swaps the parrot for the roasted object, and the curtain's
 * OnFlashComplete callback moves the machine to DONE. A _RESET input event restores the beam's
 * scale and the objects and returns to IDLE.
 */
using Spine;
using UnityEngine;

public class LaserGunAnimation : MonoBehaviour
{
    #region Public Properties

    public GameObject laserbeam;
    public SkeletonAnimation parrotAnimation;
    public FlashCurtain curtain;
    public GameObject roasted;

    #endregion

    #region Private Properties

    /// <summary>
    /// Built in Start; StartAnim and resets need Start to have run first.
    /// </summary>
    private StateMachine _stateMachine;

    /// <summary>
    /// Cast to int for the StateMachine, so IDLE is 0 and DONE is 3.
    /// </summary>
    private enum LaserAnimationState : int
    {
        IDLE = 0,
        BEAM,
        BLINK,
        DONE
    };

    #endregion

    #region MonoBehaviour Methods

    private void Start()
    {
        // Starts in IDLE, which does nothing, so the sequence waits until StartAnim is
        // called.
        _stateMachine = new StateMachine((int)LaserAnimationState.IDLE, StateMachine.StateMachinePhase.PROGRESS);
        _stateMachine.OnProcessStateAndPhase += OnProcessStateAndPhase;
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
    }

    private void OnDestroy()
    {
        if(Singleton.IsValid)
        {
            Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
        }
    }

    private void Update()
    {
        _stateMachine.Update();        
    }

    #endregion

    #region Unity Methods

    private void OnProcessStateAndPhase(StateMachine.StatePhaseDesc statePhaseDesc)
    {
        switch ((LaserAnimationState)statePhaseDesc.state)
        {
            case LaserAnimationState.IDLE:
                {
                }
                break;
            case LaserAnimationState.BEAM:
                {
                    // START is the entry pass of a state, so the beam is shown and the sound
                    // played once per run.
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
                    {
                        laserbeam.SetActive(true);
						Singleton.SoundManager.PlaySound("Laser", 100f);
                    }

                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.PROGRESS)
                    {
                        if (statePhaseDesc.timeInPhase > 0.5f)
                        {
                            ChangeState(LaserAnimationState.BLINK);
                        }
                        
                        // The x scale is timeInPhase times 10, so it reaches 5 at 0.5. It is still
                        // set on the pass that changes to BLINK, so it ends a little past 5 before
                        // BLINK hides the beam.
                        laserbeam.transform.localScale = new Vector3((statePhaseDesc.timeInPhase) * 2f*5f,1f,1f);

                    }
                }
                break;
            case LaserAnimationState.BLINK:
                {
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
                    {
                        curtain.gameObject.SetActive(true);
                        curtain.enable = true;
                        // Paired with the removal in OnFlashComplete and Reset, so a run holds at
                        // most one subscription.
                        curtain.OnFlashComplete += OnFlashComplete;

                        laserbeam.SetActive(false);
                        parrotAnimation.gameObject.SetActive(false);
                        roasted.SetActive(true);
                    }
                }
                break;
            case LaserAnimationState.DONE:
                {
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
                    {
                    }
                }
                break;
            default:
                {
                }
                break;
        }
    }

    private void Reset()
    {
        // BEAM leaves the beam stretched, so its scale is put back to 1 before the beam is hidden.
        this.laserbeam.transform.localScale = new Vector3(1f, 1f,1f);
        this.laserbeam.SetActive(false);
        this.roasted.SetActive(false);
        parrotAnimation.gameObject.SetActive(true);
        // Covers a reset during BLINK before the flash ends; removing an unsubscribed handler has
        // no effect.
        curtain.OnFlashComplete -= OnFlashComplete;
        curtain.gameObject.SetActive(false);
        ChangeState(LaserAnimationState.IDLE);
    }

    private void ChangeState(LaserAnimationState newState)
    {
        _stateMachine.ChangeState((int)newState);
    }

    private void OnShowInputEvent(GameManager.ShowNewInputEvent evt)
    {
        if (evt.inputToShow == GameManager.InputTypes._RESET)
            Reset();
    }

    #endregion

    #region Public Methods

    public void StartAnim()
    {
        // Enters BEAM from whatever state the machine holds.
        ChangeState(LaserAnimationState.BEAM);
    }

    #endregion


    



    #region Event Handlers

    void OnFlashComplete()
    {
        // Unsubscribes before the state change, so a later flash of this curtain cannot re-enter
        // DONE through this handler.
        curtain.OnFlashComplete -= OnFlashComplete;
        curtain.gameObject.SetActive(false);
        ChangeState(LaserAnimationState.DONE);
    }
    #endregion

}
