/*
 * Plays a timed electrocution sequence that leaves ashes where the parrot was. A StateMachine is
 * ticked in Update and calls OnProcessStateAndPhase with the current state and phase. startAnim
 * moves it from IDLE into BEAM1, and the five beam states each show one of three beam objects with
 * a zap sound until timeInPhase passes 0.2, in the order 1, 2, 3, 2, 1. BLINK starts a curtain
 * flash, hides the beams and parrot, stops shaking and shows the ashes; the curtain's
 * OnFlashComplete callback moves the machine to DONE. A _RESET input event restores the scene and
 * returns to IDLE.
 */
using Spine;
using UnityEngine;

public class ElectrocuteGunAnimation : MonoBehaviour
{
    #region Public Properties

    public GameObject beam1;
    public GameObject beam2;
    public GameObject beam3;
    /// <summary>
    /// Shown at BLINK in place of the parrot; Reset hides it.
    /// </summary>
    public GameObject ashes;
    public SkeletonAnimation parrotAnimation;
    /// <summary>
    /// Its OnFlashComplete event is the only way out of BLINK, which has no timed exit.
    /// </summary>
    public FlashCurtain curtain;

    #endregion

    #region Private Properties

    /// <summary>
    /// Built in Start; startAnim and reset events need Start to have run first.
    /// </summary>
    private StateMachine _stateMachine;

    /// <summary>
    /// Cast to int for the StateMachine, so IDLE is 0 and DONE is 7.
    /// </summary>
    private enum ElektroGunAnimationState : int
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
        // Idle until startAnim enters BEAM1.
        _stateMachine = new StateMachine((int)ElektroGunAnimationState.IDLE, StateMachine.StateMachinePhase.PROGRESS);
        _stateMachine.OnProcessStateAndPhase += OnProcessStateAndPhase;
        // The reset path depends on this subscription; OnShowInputEvent calls Reset only for
        // _RESET inputs.
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
    }

    private void OnDestroy()
    {
        // Skips unregistering once the singleton reports itself invalid.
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

    /// <summary>
    /// START passes do each state's one-time setup; PROGRESS passes compare timeInPhase with 0.2 to
    /// advance. IDLE, BLINK's PROGRESS and DONE do no work, so the machine waits in them for a
    /// state change from outside.
    /// </summary>
    private void OnProcessStateAndPhase(StateMachine.StatePhaseDesc statePhaseDesc)
    {
        switch ((ElektroGunAnimationState)statePhaseDesc.state)
        {
            case ElektroGunAnimationState.IDLE:
                {
                }
                break;
            case ElektroGunAnimationState.BEAM1:
                {
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
                    {
                        // Needs a ShakeBehaviour on this GameObject; BLINK and Reset turn the
                        // shaking off.
                        this.gameObject.GetComponent<ShakeBehaviour>().EnableShaking(true);
                        Singleton.SoundManager.PlaySound("ElectricZap", 100f);
                        this.beam1.SetActive(true);
                        this.beam2.SetActive(false);
                        this.beam3.SetActive(false);
                        // The skin and looping animation stay set for the rest of the run; Reset
                        // switches the animation back to idle but keeps the dead skin.
                        parrotAnimation.initialSkinName = "dead";
                        parrotAnimation.AnimationName = "almost";
                        parrotAnimation.loop = true;
                    }

                    // With the 0.2 threshold in each of five beam states, BLINK begins after a
                    // little over 1.0 of total timeInPhase.
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.PROGRESS)
                    {
                        if (statePhaseDesc.timeInPhase > 0.2f)
                        {
                            ChangeState(ElektroGunAnimationState.BEAM2);
                        }
                    }
                }
                break;
            case ElektroGunAnimationState.BEAM2:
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
                            ChangeState(ElektroGunAnimationState.BEAM3);
                        }
                    }
                }
                break;
            case ElektroGunAnimationState.BEAM3:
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
                            ChangeState(ElektroGunAnimationState.BEAM4);
                        }
                    }
                }
                break;
            case ElektroGunAnimationState.BEAM4:
                {
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
                    {
                        Singleton.SoundManager.PlaySound("ElectricZap", 100f);
                        // BEAM4 shows beam2 again and BEAM5 shows beam1, so the beams step back
                        // down after beam3.
                        this.beam1.SetActive(false);
                        this.beam2.SetActive(true);
                        this.beam3.SetActive(false);
                    }

                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.PROGRESS)
                    {
                        if (statePhaseDesc.timeInPhase > 0.2f)
                        {
                            ChangeState(ElektroGunAnimationState.BEAM5);
                        }
                    }
                }
                break;
            case ElektroGunAnimationState.BEAM5:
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
                            ChangeState(ElektroGunAnimationState.BLINK);

                        }
                    }
                }
                break;
            case ElektroGunAnimationState.BLINK:
                {
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
                    {
                        this.curtain.gameObject.SetActive(true);
                        this.curtain.enable = true;
                        // Paired with the removal in OnFlashComplete and Reset, so one run leaves
                        // at most one subscription.
                        this.curtain.OnFlashComplete += OnFlashComplete;

                        this.beam1.SetActive(false);
                        this.beam2.SetActive(false);
                        this.beam3.SetActive(false);
                        // The parrot is hidden and the ashes are shown in the same pass, so the
                        // swap happens under the flash.
                        this.parrotAnimation.gameObject.SetActive(false);
                        this.gameObject.GetComponent<ShakeBehaviour>().EnableShaking(false);
                        this.ashes.SetActive(true);
                    }
                }
                break;

            case ElektroGunAnimationState.DONE:
                {
                    // DONE has no work; the machine stays here until Reset or startAnim changes
                    // state.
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

    /// <summary>
    /// Returns everything to the pre-run state: shaking off, beams and ashes hidden, and the parrot
    /// shown with its idle animation. Removing OnFlashComplete covers a reset during BLINK; when
    /// the handler is not subscribed, the removal does nothing.
    /// </summary>
    private void Reset()
    {
        this.gameObject.GetComponent<ShakeBehaviour>().EnableShaking(false);
        ChangeState(ElektroGunAnimationState.IDLE);
        this.beam1.SetActive(false);
        this.beam2.SetActive(false);
        this.beam3.SetActive(false);
        this.parrotAnimation.gameObject.SetActive(true);
        parrotAnimation.AnimationName = "idle";
        parrotAnimation.initialSkinName = "dead";
        this.ashes.SetActive(false);
        this.curtain.OnFlashComplete -= OnFlashComplete;
        this.curtain.gameObject.SetActive(false);
    }

    /// <summary>
    /// Enters BEAM1 from any state, so a call mid-run restarts the zap from the first beam.
    /// </summary>
    public void startAnim()
    {
        ChangeState(ElektroGunAnimationState.BEAM1);
    }

    private void ChangeState(ElektroGunAnimationState newState)
    {
        _stateMachine.ChangeState((int)newState);
    }

    private void OnShowInputEvent(GameManager.ShowNewInputEvent evt)
    {
        if (evt.inputToShow == GameManager.InputTypes._RESET)
            Reset();
    }

    #endregion

    #region Event Handlers

    void OnFlashComplete()
    {
        // Removed before anything else, so once DONE is reached the curtain holds no handler from
        // this run.
        curtain.OnFlashComplete -= OnFlashComplete;
        curtain.gameObject.SetActive(false);
        ChangeState(ElektroGunAnimationState.DONE);
    }
    #endregion
}
