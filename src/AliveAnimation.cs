/*
 * Plays a timed electrocution sequence on a parrot that ends with the parrot alive. A StateMachine
 * is ticked in Update and calls OnProcessStateAndPhase with the current state and phase. StartAnim
 * moves the machine from IDLE into BEAM1. Each beam state shows one of three beam objects and
 * plays a zap, then advances once timeInPhase passes 0.2, giving the beam order 1, 2, 3, 2, 1.
 * BLINK starts a curtain flash and swaps the dying parrot for the live one, and the curtain's
 * OnFlashComplete callback moves the machine to DONE; a _RESET input event puts every object back
 * and returns to IDLE.
 */
using Spine;
using UnityEngine;

public class AliveAnimation : MonoBehaviour
{
    #region Public Properties

    public GameObject beam1;
    public GameObject beam2;
    public GameObject beam3;
    /// <summary>
    /// Hidden until BLINK, when it takes the place of parrotAnimation; Reset hides it again.
    /// </summary>
    public SkeletonAnimation parrotAlive;
    /// <summary>
    /// Skeleton shown while the beams run; BLINK hides it and Reset shows it again.
    /// </summary>
    public SkeletonAnimation parrotAnimation;
    /// <summary>
    /// Flash played at BLINK; its OnFlashComplete event is the only way out of BLINK, which has no
    /// timed exit.
    /// </summary>
    public FlashCurtain curtain;
    /// <summary>
    /// Cleared when DONE is entered and by Reset; nothing in this class sets it to true.
    /// </summary>
    public bool start = false;

    #endregion

    #region Private Properties

    /// <summary>
    /// Created in Start, so ChangeState, and with it StartAnim and the reset path, need Start to
    /// have run first.
    /// </summary>
    private StateMachine _stateMachine;

    /// <summary>
    /// Values are cast to and from int for the StateMachine, so IDLE is 0 and the rest follow in
    /// order up to DONE at 7.
    /// </summary>
    private enum AliveAnimationState : int
    {
        IDLE = 0,
        BEAM1,
        BEAM2,
        BEAM3,
        BEAM4,
        BEAM5,
        BLINK,
        DONE
    };
    #endregion

    #region MonoBehaviour Methods

    private void Start()
    {
        // Begins idle; StartAnim enters BEAM1.
        _stateMachine = new StateMachine((int)AliveAnimationState.IDLE, StateMachine.StateMachinePhase.PROGRESS);
        _stateMachine.OnProcessStateAndPhase += OnProcessStateAndPhase;
        // Reset is reached only through this subscription, when a ShowNewInputEvent carries the
        // _RESET input.
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
    }

    private void OnDestroy()
    {
        // Unregisters only while the singleton reports itself valid, so teardown does not touch an
        // invalid event manager.
        if (Singleton.IsValid)
        {
            Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
        }
    }

    private void Update()
    {
        // Drives the machine; its handler is OnProcessStateAndPhase, subscribed in Start.
        _stateMachine.Update();
    }

    

    #endregion

    #region Unity Methods

    /// <summary>
    /// START passes do a state's one-time setup and PROGRESS passes compare timeInPhase with a
    /// threshold to move on. IDLE, BLINK's PROGRESS and DONE's PROGRESS do no work, so the machine
    /// waits in them until something outside changes the state.
    /// </summary>
    private void OnProcessStateAndPhase(StateMachine.StatePhaseDesc statePhaseDesc)
    {
        switch ((AliveAnimationState)statePhaseDesc.state)
        {
            case AliveAnimationState.IDLE:
                {
                }
                break;
            case AliveAnimationState.BEAM1:
                {
                    // START runs once on entry: shaking starts and the parrot gets the "dead"
                    // skin with a looping "almost" animation for the whole zap run.
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
                    {
                        // Expects a ShakeBehaviour on this same GameObject; BLINK and Reset switch
                        // the shaking off again.
                        this.gameObject.GetComponent<ShakeBehaviour>().EnableShaking(true);
                        Singleton.SoundManager.PlaySound("ElectricZap", 100f);
                        this.beam1.SetActive(true);
                        this.beam2.SetActive(false);
                        this.beam3.SetActive(false);
                        parrotAnimation.initialSkinName = "dead";
                        parrotAnimation.AnimationName = "almost";
                        parrotAnimation.loop = true;
                    }

                    // Each of the five beam states lasts until timeInPhase passes 0.2, so BLINK
                    // begins after a little over 1.0 in total.
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.PROGRESS)
                    {
                        if (statePhaseDesc.timeInPhase > 0.2f)
                        {
                            ChangeState(AliveAnimationState.BEAM2);
                        }
                    }
                }
                break;
            case AliveAnimationState.BEAM2:
                {
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
                    {
                        Singleton.SoundManager.PlaySound("ElectricZap", 100f);
                        this.beam1.SetActive(false);
                        this.beam2.SetActive(true);
                        this.beam3.SetActive(false);
                    }

                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.PROGRESS)
                    {
                        if (statePhaseDesc.timeInPhase > 0.2f)
                        {
                            ChangeState(AliveAnimationState.BEAM3);
                        }
                    }
                }
                break;
            case AliveAnimationState.BEAM3:
                {
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
                    {
                        Singleton.SoundManager.PlaySound("ElectricZap", 100f);
                        this.beam1.SetActive(false);
                        this.beam2.SetActive(false);
                        this.beam3.SetActive(true);
                    }

                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.PROGRESS)
                    {
                        if (statePhaseDesc.timeInPhase > 0.2f)
                        {
                            ChangeState(AliveAnimationState.BEAM4);
                        }
                    }
                }
                break;
            case AliveAnimationState.BEAM4:
                {
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
                    {
                        Singleton.SoundManager.PlaySound("ElectricZap", 100f);
                        // BEAM4 reuses beam2 and BEAM5 reuses beam1, so after beam3 the flicker
                        // runs back down the row.
                        this.beam1.SetActive(false);
                        this.beam2.SetActive(true);
                        this.beam3.SetActive(false);
                    }

                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.PROGRESS)
                    {
                        if (statePhaseDesc.timeInPhase > 0.2f)
                        {
                            ChangeState(AliveAnimationState.BEAM5);
                        }
                    }
                }
                break;
            case AliveAnimationState.BEAM5:
                {
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
                    {
                        Singleton.SoundManager.PlaySound("ElectricZap", 100f);
                        this.beam1.SetActive(true);
                        this.beam2.SetActive(false);
                        this.beam3.SetActive(false);
                    }

                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.PROGRESS)
                    {
                        if (statePhaseDesc.timeInPhase > 0.2f)
                        {
                            ChangeState(AliveAnimationState.BLINK);

                        }
                    }
                }
                break;
            case AliveAnimationState.BLINK:
                {
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
                    {
                        this.curtain.gameObject.SetActive(true);
                        this.curtain.enable = true;
                        // Paired with the removal in OnFlashComplete and Reset, so one run holds
                        // at most one subscription.
                        this.curtain.OnFlashComplete += OnFlashComplete;

                        this.beam1.SetActive(false);
                        this.beam2.SetActive(false);
                        this.beam3.SetActive(false);

                        // The dying skeleton and the live one are swapped in the same pass, so
                        // only one parrot is visible from here on.
                        this.parrotAnimation.gameObject.SetActive(false);
                        this.gameObject.GetComponent<ShakeBehaviour>().EnableShaking(false);

                        this.parrotAlive.gameObject.SetActive(true);
                        Singleton.SoundManager.PlaySound("ParrotSqueakDouble", 100f);
                    }
                }
                break;


            case AliveAnimationState.DONE:
                {
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
                    {
                        // DONE does nothing beyond this; the machine stays here until Reset or
                        // StartAnim changes state.
                        start = false;
                    }
                }
                break;
            default:
                {
                }
                break;
        }
    }

    /// <summary>
    /// Puts every object back to its pre-run state so StartAnim can replay the sequence. Removing
    /// OnFlashComplete covers a reset that arrives during BLINK before the flash ends; if the
    /// handler is not subscribed, the removal has no effect.
    /// </summary>
    private void Reset()
    {
        start = false;
        this.gameObject.GetComponent<ShakeBehaviour>().EnableShaking(false);
        this.beam1.SetActive(false);
        this.beam2.SetActive(false);
        this.beam3.SetActive(false);
        this.parrotAnimation.gameObject.SetActive(true);
        this.parrotAlive.gameObject.SetActive(false);
        this.curtain.OnFlashComplete -= OnFlashComplete;
        this.curtain.gameObject.SetActive(false);
        // IDLE has no handler work, so switching to it stops any beam state from advancing
        // further.
        ChangeState(AliveAnimationState.IDLE);
    }

    private void ChangeState(AliveAnimationState newState)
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

    /// <summary>
    /// Enters BEAM1 from whatever state the machine is in, so calling it mid-run restarts the zap
    /// from the first beam.
    /// </summary>
    public void StartAnim()
    {
        ChangeState(AliveAnimationState.BEAM1);
    }

    #endregion

    #region Event Handlers

    void OnFlashComplete()
    {
        // Unsubscribes first, so a later flash of the same curtain cannot reach this handler and
        // re-enter DONE.
        curtain.OnFlashComplete -= OnFlashComplete;
        curtain.gameObject.SetActive(false);
        ChangeState(AliveAnimationState.DONE);
    }
    #endregion
}
