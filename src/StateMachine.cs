using UnityEngine;

/// <summary>
/// Holds one int state and hands it to the handlers once per Update: the START pass once on entry,
/// then PROGRESS passes with the seconds spent in the state.
/// </summary>
public class StateMachine
{
    #region Enums
    public enum StateMachinePhase
    {
        START = 0,

        PROGRESS
    }
    #endregion

    public class StatePhaseDesc
    {
        public int state;
        public StateMachinePhase phase;
        public float timeInPhase;
    }

    public delegate void ProcessStateAndPhase(StatePhaseDesc statePhaseDesc);

    public event ProcessStateAndPhase OnProcessStateAndPhase;

    #region Fields
    private int _state;
    private StateMachinePhase _phase;
    private float _timeInPhase;
    #endregion

    #region Methods
    public StateMachine(int state, StateMachinePhase phase)
    {
        _state = state;
        _phase = phase;
    }

    /// <summary>
    /// Takes effect at once; a change made during a pass is what the next Update hands on.
    /// </summary>
    public void ChangeState(int state)
    {
        _state = state;
        _phase = StateMachinePhase.START;
        _timeInPhase = 0f;
    }

    public int GetCurrentState()
    {
        return _state;
    }

    public void Update()
    {
        StatePhaseDesc statePhaseDesc = new StatePhaseDesc();
        statePhaseDesc.state = _state;
        statePhaseDesc.phase = _phase;
        if (_phase == StateMachinePhase.PROGRESS)
            _timeInPhase += Time.deltaTime;
        statePhaseDesc.timeInPhase = _timeInPhase;
        _phase = StateMachinePhase.PROGRESS;

        if (OnProcessStateAndPhase != null)
            OnProcessStateAndPhase(statePhaseDesc);
    }
    #endregion
}
