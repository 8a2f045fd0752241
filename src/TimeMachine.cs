using UnityEngine;

/// <summary>
/// The game's clock; deltaTimeReal is the real, unscaled length of the last frame in seconds.
/// </summary>
public class TimeMachine
{
    public float deltaTimeReal
    {
        get { return Time.unscaledDeltaTime; }
    }
}
