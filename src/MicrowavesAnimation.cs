/*
 * Plays a microwave sequence that replaces the parrot with a rabbit, using a StateMachine ticked
 * in Update and two FlashCurtain callbacks to move between states. StartAnim enters CURTAIN, which
 * flashes curtainMicrowaves; its completion calls curtain_OnFlashComplete, which enters WAVES.
 * WAVES enables the three wave objects and their own FlashCurtain components and slides them
 * sideways each frame. Once timeInPhase passes 1, BLINK hides the waves, flashes the main curtain
 * and swaps the parrot for the rabbit. The main curtain's OnFlashComplete moves the machine to
 * DONE, and a _RESET input event restores every object and returns to IDLE.
 */
using Spine;
using UnityEngine;

public class MicrowavesAnimation : MonoBehaviour
{
    #region Public Properties

    public SkeletonAnimation parrotAnimation;
    public GameObject rabbit;
    /// <summary>
    /// Flashed in CURTAIN and left active after its flash; only Reset hides it.
    /// </summary>
    public FlashCurtain curtainMicrowaves;
    /// <summary>
    /// Flashed at BLINK; its completion is the only way into DONE.
    /// </summary>
    public FlashCurtain curtain;
    /// <summary>
    /// Each wave needs a FlashCurtain component, which WAVES enables.
    /// </summary>
    public GameObject wave1;
    public GameObject wave2;
    public GameObject wave3;

    #endregion

    #region Private Properties

    /// <summary>
    /// Built in Start; StartAnim and resets need Start to have run first.
    /// </summary>
    private StateMachine _stateMachine;

    /// <summary>
    /// Cast to int for the StateMachine, so IDLE is 0 and DONE is 4.
    /// </summary>
    private enum MicrowavesAnimationState : int
    {
        IDLE = 0,
        CURTAIN,
        WAVES,
        BLINK,
        DONE
    };

    #endregion

    #region MonoBehaviour Methods

    private void Start()
    {
        _stateMachine = new StateMachine((int)MicrowavesAnimationState.IDLE, StateMachine.StateMachinePhase.PROGRESS);
        _stateMachine.OnProcessStateAndPhase += OnProcessStateAndPhase;
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
    }

    private void OnDestroy()
    {
        if (Singleton.IsValid)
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
        switch ((MicrowavesAnimationState)statePhaseDesc.state)
        {
            case MicrowavesAnimationState.IDLE:
                {
                }
                break;
            case MicrowavesAnimationState.CURTAIN:
                {
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
                    {
                        curtainMicrowaves.gameObject.SetActive(true);
                        curtainMicrowaves.enable = true;
                        // curtain_OnFlashComplete removes this handler, keeping one subscription
                        // per run.
                        curtainMicrowaves.OnFlashComplete += curtain_OnFlashComplete;
                    }
                }
                break;
            case MicrowavesAnimationState.WAVES:
                {
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
                    {
                        this.wave1.SetActive(true);
                        this.wave2.SetActive(true);
                        this.wave3.SetActive(true);

                        wave1.GetComponent<FlashCurtain>().enable = true;
                        wave2.GetComponent<FlashCurtain>().enable = true;
                        wave3.GetComponent<FlashCurtain>().enable = true;
                    }

                    // WAVES is the only timed state here; the other states wait on curtain
                    // callbacks.
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.PROGRESS)
                    {
                        if (statePhaseDesc.timeInPhase > 1f)
                        {
                            ChangeState(MicrowavesAnimationState.BLINK);
                        }


                        Vector3 p = wave1.transform.localPosition;
                        // The waves slide at 3 units per second.
                        p.x += (Time.deltaTime * 3f);
                        wave1.transform.localPosition = p;

                        p = wave2.transform.localPosition;
                        // wave2 moves the opposite way from wave1 and wave3; at 60 frames per
                        // second each step is about 0.05 units.
                        p.x -= (Time.deltaTime * 3f);
                        wave2.transform.localPosition = p;

                        p = wave3.transform.localPosition;
                        p.x += (Time.deltaTime * 3f);
                        wave3.transform.localPosition = p;

                    }
                }
                break;
            case MicrowavesAnimationState.BLINK:
                {
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
                    {
                        wave1.SetActive(false);
                        wave2.SetActive(false);
                        wave3.SetActive(false);

                        this.curtain.gameObject.SetActive(true);
                        this.curtain.enable = true;
                        this.curtain.OnFlashComplete += OnFlashComplete;

                        parrotAnimation.gameObject.SetActive(false);
                        rabbit.SetActive(true);
                    }
                }
                break;
            case MicrowavesAnimationState.DONE:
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

    void curtain_OnFlashComplete()
    {
        curtainMicrowaves.OnFlashComplete -= curtain_OnFlashComplete;
        // WAVES is entered only from here, so the waves start after the microwave curtain's flash
        // has fully run.
        ChangeState(MicrowavesAnimationState.WAVES);
    }

    /// <summary>
    /// WAVES moves the waves, so Reset puts them back at fixed local positions with x at 0 and each
    /// at its own height. Both completion handlers are removed because a reset may land during
    /// either flash; removing one that is not subscribed does nothing.
    /// </summary>
    private void Reset()
    {
        rabbit.SetActive(false);
        parrotAnimation.gameObject.SetActive(true);
        curtainMicrowaves.gameObject.SetActive(false);
        curtainMicrowaves.OnFlashComplete -= curtain_OnFlashComplete;
        curtain.OnFlashComplete -= OnFlashComplete;
        curtain.gameObject.SetActive(false);
        wave1.transform.localPosition = new Vector3(0f, 1.8f, 0f);
        wave2.transform.localPosition = new Vector3(0f, 0f, 0f);
        wave3.transform.localPosition = new Vector3(0f, -1.3f, 0f);
        wave1.SetActive(false);
        wave2.SetActive(false);
        wave3.SetActive(false);

        ChangeState(MicrowavesAnimationState.IDLE);
    }

    private void ChangeState(MicrowavesAnimationState newState)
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
        // Enters CURTAIN from whatever state the machine holds.
        ChangeState(MicrowavesAnimationState.CURTAIN);
    }

    #endregion

    #region Event Handlers

    void OnFlashComplete()
    {
        // Unsubscribes first, then hides the main curtain and ends the run in DONE, which has no
        // further work.
        curtain.OnFlashComplete -= OnFlashComplete;
        curtain.gameObject.SetActive(false);
        ChangeState(MicrowavesAnimationState.DONE);
    }
    #endregion
}
