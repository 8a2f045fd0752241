/*
 * Plays a gas-leak sequence that turns a dead skeleton into a zombie, using a StateMachine ticked
 * in Update and a single FlashCurtain that is reused for a fade-in and a fade-out. startAnim
 * enters GAS, which runs the curtain flash; on completion, OnFlashComplete moves to GAS_FADEOUT,
 * which reverses the curtain's alpha range and starts it again. In that same pass the machine goes
 * to RESSURECT, which swaps animDead for animZombie, plays a sound and goes to DONE, while
 * OnFadeOutComplete later hides the curtain. A _RESET input event restores the curtain settings
 * and the skeletons.
 */
using Spine;
using UnityEngine;

public class GasDeathAnimation : MonoBehaviour
{
    #region Public Properties

    public GameObject curtain;
    public SkeletonAnimation animZombie;
    public SkeletonAnimation animDead;

    #endregion

    #region Private Properties

    /// <summary>
    /// Built in Start; startAnim and resets need Start to have run.
    /// </summary>
    private StateMachine _stateMachine;

    /// <summary>
    /// Cast to int for the StateMachine, so IDLE is 0 and DONE is 4; RESSURECT is numbered before
    /// GAS_FADEOUT even though it runs after it.
    /// </summary>
    private enum GasAnimationState : int
    {
        IDLE = 0,
        GAS,
        RESSURECT,
        GAS_FADEOUT,
        DONE
    };

    #endregion

    #region Public Methods

    /// <summary>
    /// Undoes the alpha swap made in GAS_FADEOUT so the next GAS flash runs from 0 to 1 again, and
    /// zeroes the colour's alpha so the curtain starts invisible. Both completion handlers are
    /// removed because a reset can land during either flash; removing one that is not subscribed
    /// has no effect.
    /// </summary>
    private void Reset()
    {
        ChangeState(GasAnimationState.IDLE);
        this.curtain.GetComponent<FlashCurtain>().alphaEnd = 1f;
        this.curtain.GetComponent<FlashCurtain>().alphaStart = 0f;
        this.curtain.GetComponent<SpriteRenderer>().color = new Color(0.105882354F, 0.64705884F, 0.08627451F, 0);
        this.curtain.GetComponent<FlashCurtain>().enable = false;
        this.curtain.GetComponent<FlashCurtain>().OnFlashComplete -= OnFlashComplete;
        this.curtain.GetComponent<FlashCurtain>().OnFlashComplete -= OnFadeOutComplete;
        this.animZombie.gameObject.SetActive(false);
        this.animDead.gameObject.SetActive(true);
    }

    #endregion

    #region MonoBehaviour Methods

    private void Start()
    {
        _stateMachine = new StateMachine((int)GasAnimationState.IDLE, StateMachine.StateMachinePhase.PROGRESS);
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
        switch ((GasAnimationState)statePhaseDesc.state)
        {
            case GasAnimationState.IDLE:
                {
                }
                break;
            case GasAnimationState.GAS:
                {
                    if(statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
                    {
                        curtain.SetActive(true);
                        curtain.GetComponent<FlashCurtain>().enable = true;
						Singleton.SoundManager.PlaySound("GasLeak", 100f);

                        // OnFlashComplete removes this subscription itself once the flash
                        // completes.
                        curtain.GetComponent<FlashCurtain>().OnFlashComplete += OnFlashComplete;
                    }
                }
                break;
            case GasAnimationState.GAS_FADEOUT:
                {
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
                    {
                        this.curtain.GetComponent<FlashCurtain>().alphaEnd = 0f;
                        this.curtain.GetComponent<FlashCurtain>().alphaStart = 1f;
                        this.curtain.GetComponent<FlashCurtain>().enable = true;

                        // OnFadeOutComplete hides the curtain once the fade-out finishes.
                        curtain.GetComponent<FlashCurtain>().OnFlashComplete += OnFadeOutComplete;

                        // The fade-out keeps running on the curtain while the machine moves
                        // straight on to RESSURECT.
                        ChangeState(GasAnimationState.RESSURECT);
                   


                    }
                }
                break;
            case GasAnimationState.RESSURECT:
                {
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.START)
                    {
                        this.animDead.gameObject.SetActive(false);
                        this.animZombie.gameObject.SetActive(true);
                        animZombie.initialSkinName = "zombie";
                        animZombie.AnimationName = "zombie";
                        animZombie.loop = true;
						Singleton.SoundManager.PlaySound("Brains", 100f);
                        // RESSURECT leaves during its own START pass, so it never sees a PROGRESS
                        // phase.
                        ChangeState(GasAnimationState.DONE);
                    }
                    

                }
                break;

            case GasAnimationState.DONE:
                {
                }
                break;
            default:
                {
                }
                break;
        }
    }

    private void state_End(Spine.AnimationState state, int trackIndex)
    {
        ChangeState(GasAnimationState.DONE);
    }


    private void ChangeState(GasAnimationState newState)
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
        curtain.GetComponent<FlashCurtain>().OnFlashComplete -= OnFlashComplete;
        // Unsubscribed before GAS_FADEOUT subscribes OnFadeOutComplete to the same event, so the
        // fade-out's completion reaches only that handler.
        ChangeState(GasAnimationState.GAS_FADEOUT);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Enters GAS from whatever state the machine holds.
    /// </summary>
    public void startAnim()
    {
        ChangeState(GasAnimationState.GAS);
    }

    #endregion

    #region Event Handlers

    void OnFadeOutComplete()
    {
        // Only hides the curtain and does not change state, since the machine already moved past
        // GAS_FADEOUT when the fade began.
        curtain.GetComponent<FlashCurtain>().OnFlashComplete -= OnFadeOutComplete;
        curtain.SetActive(false);
    }

    #endregion
}
