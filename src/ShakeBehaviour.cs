using UnityEngine;

/// <summary>
/// While shaking, its object jitters around the position it had when the shaking began, and goes
/// back there when it stops.
/// </summary>
public class ShakeBehaviour : MonoBehaviour
{
    public float amplitude = 0.05f;

    private bool _shaking;
    private Vector3 _origin;
    private float _side = 1f;

    public void EnableShaking(bool enable)
    {
        if (enable && !_shaking)
            _origin = transform.position;
        else if (!enable && _shaking)
            transform.position = _origin;
        _shaking = enable;
    }

    void Update()
    {
        if (_shaking)
        {
            _side = -_side;
            transform.position = _origin + new Vector3(amplitude * _side, amplitude * _side);
        }
    }
}
