/*
 * A reset lever drawn with three sprites, one for each position. A click while the state machine
 * is IDLE switches it to RESET and starts two coroutines at once. One plays the sound and swings
 * the lever to middle and then down. The other waits, swings it back to middle and then up, raises
 * ResetLeverChange and returns the state machine to IDLE.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ResetLever : BaseInput
{
    public enum ResetLeverStates
    {
        IDLE,
        RESET
    }

    public enum ResetLeverAnimationStates
    {
        UP,
        MIDDLE,
        DOWN
    }

    private ResetLeverAnimationStates _animationState;

    public GameObject LeverUP;
    public GameObject LeverMiddle;
    public GameObject LeverDown;

    /// <summary>
    /// Both delays are in seconds. With these values the lever is at middle at 0, down at 0.05,
    /// middle at 0.5 and up at 0.55, which is when the event is raised.
    /// </summary>
    private float _secondBetweenAnimationState = 0.05f;
    private float _secondBetweenReturnToIdle = 0.5f;

    private void Awake()
    {
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
    }
    private new void Start()
    {
        base.Start();
        // The lever starts idle and in the up position, with its state set straight to ON rather
        // than waiting for a show animation.
        _stateMachine.ChangeState((int)ResetLeverStates.IDLE);

        ChangeAnimation(ResetLeverAnimationStates.UP);
        State = BaseInputAnimationState.ON;
    }

    private void OnDestroy()
    {

        if (Singleton.IsValid)
        {
            Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
        }
    }
    private void Reset()
    {
        bVisibility = false;
    }

    void OnMouseDown()
    {
        ResetLeverStates currentState = (ResetLeverStates)_stateMachine.GetCurrentState();
        switch (currentState)
        {
            case ResetLeverStates.IDLE:
                // The state changes before the coroutines start, so a second click during the same
                // swing falls into the RESET case and is ignored.
                _stateMachine.ChangeState((int)ResetLeverStates.RESET);
                StartCoroutine(ChangeStateCoroutine(ResetLeverStates.RESET));
                // Both coroutines run side by side from the same moment, so the IDLE coroutine's
                // 0.5 s wait counts from the click, not from the end of the down swing.
                StartCoroutine(ChangeStateCoroutine(ResetLeverStates.IDLE));
                break;
            case ResetLeverStates.RESET:
                break;
        }
    }

    IEnumerator<WaitForSeconds> ChangeStateCoroutine(ResetLeverStates state)
    {
        if (state == ResetLeverStates.RESET)
        {
            Singleton.SoundManager.PlaySound("ResetLever", 100);
            ChangeAnimation(ResetLeverAnimationStates.MIDDLE);
            yield return new WaitForSeconds(_secondBetweenAnimationState);
            ChangeAnimation(ResetLeverAnimationStates.DOWN);
        }
        else if (state == ResetLeverStates.IDLE)
        {
            yield return new WaitForSeconds(_secondBetweenReturnToIdle);
            ChangeAnimation(ResetLeverAnimationStates.MIDDLE);
            yield return new WaitForSeconds(_secondBetweenAnimationState);
            ChangeAnimation(ResetLeverAnimationStates.UP);
            Singleton.SiEventManager.RaiseSiEvent(new ResetLeverChange(true));
            // IDLE is restored last, so the lever accepts a new click only after the event has
            // been raised.
            _stateMachine.ChangeState((int)ResetLeverStates.IDLE);
        }
    }

    public void ChangeAnimation(ResetLeverAnimationStates state)
    {
        // Exactly one of the three sprite objects stays active, and _animationState records which
        // one.
        switch (state)
        {
            case ResetLeverAnimationStates.UP:
                _animationState = ResetLeverAnimationStates.UP;
                LeverUP.SetActive(true);
                LeverMiddle.SetActive(false);
                LeverDown.SetActive(false);
                break;

            case ResetLeverAnimationStates.MIDDLE:
                _animationState = ResetLeverAnimationStates.MIDDLE;
                LeverUP.SetActive(false);
                LeverMiddle.SetActive(true);
                LeverDown.SetActive(false);
                break;

            case ResetLeverAnimationStates.DOWN:
                _animationState = ResetLeverAnimationStates.DOWN;
                LeverUP.SetActive(false);
                LeverMiddle.SetActive(false);
                LeverDown.SetActive(true);
                break;
        }
    }

    private void OnShowInputEvent(GameManager.ShowNewInputEvent evt)
    {
        if (evt.inputToShow == GameManager.InputTypes.RESET_LEVER && !bVisibility)
        {
            bVisibility = true;
            gameObject.SetActive(true);
        }
        if (evt.inputToShow == GameManager.InputTypes._RESET)
        {
            bVisibility = false;
            gameObject.SetActive(false);
        }
    }

    public class ResetLeverChange
    {
        public bool reset;
        public ResetLeverChange(bool reset)
        {
            this.reset = reset;
        }
    }
}
