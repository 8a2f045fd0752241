/*
 * Lowers a foot object from its starting height to endPoint's height over periodEnd, using the
 * real-time delta from Singleton.TimeMachine, then plays a stomp once and stops. Setting enable to
 * true starts the move, and a _RESET input event puts the foot back where Start found it.
 */
using UnityEngine;

public class FootDeathAnimation : MonoBehaviour 
{

    #region Public Properties

    public GameObject foot;
    public Vector3 endPoint;
    public bool enable;
    /// <summary>
    /// Duration of the drop; with 0 or less, the first enabled frame goes straight to the final
    /// snap.
    /// </summary>
    public float periodEnd = 2;

    #endregion

    #region Private Properties

    private Vector3 startingPos;
    private float _fTimeCounter;

    #endregion

    #region Monobehavior Methods

    void Start () 
    {
        startingPos = foot.transform.position;
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
    }

    private void OnDestroy()
    {
        if (Singleton.IsValid)
        {
            Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
        }
    }

    #endregion

    #region Public Methods

    private void Reset()
    {
        // Restores the full position captured in Start, not just y.
        foot.transform.position = startingPos;
        enable = false;
        _fTimeCounter = 0f;
    }

    private void Update()
    {
        if (enable)
        {
            _fTimeCounter += Singleton.TimeMachine.deltaTimeReal;

            if (_fTimeCounter < periodEnd)
            {
                Vector3 p = foot.transform.position;
                // Only y is interpolated; x and z keep the foot's current values. For example,
                // with periodEnd 2 and 1 elapsed, y sits halfway between the two heights.
                p.y = Mathf.Lerp(startingPos.y, endPoint.y, _fTimeCounter/periodEnd);
                foot.transform.position = p;
            }
            else
            {
                // The final frame snaps the foot to endPoint's height; the sound plays once and the
                // timer is cleared.
                Vector3 p = foot.transform.position;
                p.y = endPoint.y;
                foot.transform.position = p;
                enable = false;
                _fTimeCounter = 0f;
				Singleton.SoundManager.PlaySound("FootStomp", 100f);
            }
        }
    }

    private void OnShowInputEvent(GameManager.ShowNewInputEvent evt)
    {
        if (evt.inputToShow == GameManager.InputTypes._RESET)
            Reset();
    }
    #endregion
}
