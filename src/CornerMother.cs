using UnityEngine;

/// <summary>
/// Tracks the corner order TL, BL, TR, BR and raises CornerDone when the last one arrives.
/// </summary>
public class CornerMother : MonoBehaviour
{
    protected bool bVisibility = false;
    public int progress = 0;


    // Use this for initialization
    void Start()
    {

    }

    private void Awake()
    {
        Singleton.SiEventManager.RegisterEventHandler<Corner.CornerClick>(CornerClicked);
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
    }
    private void OnDestroy()
    {
        if (Singleton.IsValid)
        {
            Singleton.SiEventManager.UnregisterEventHandler<Corner.CornerClick>(CornerClicked);
            Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
        }
    }

    private void CornerClicked(Corner.CornerClick evt)
    {
        // Progress 3 plus BR finishes; the reset sets progress back to 0. A wrong corner drops
        // progress to 0, except TL, which always restarts at 1; for example TL, BL, TL gives 1.
        if (progress == 3 && evt.click == Corner.CornerID.BR)
            Singleton.SiEventManager.RaiseSiEvent(new CornerDone(true));
        else if (progress == 2 && evt.click == Corner.CornerID.TR)
            progress++;
        else if (progress == 1 && evt.click == Corner.CornerID.BL)
            progress++;
        else if (evt.click == Corner.CornerID.TL)
            progress = 1;
        else
            progress = 0;
    }
    /// <summary>
    /// Hides the whole group and clears progress.
    /// </summary>
    private void Reset()
    {
        bVisibility = false;
        progress = 0;
        gameObject.SetActive(false);
    }

    private void OnShowInputEvent(GameManager.ShowNewInputEvent evt)
    {
        if (evt.inputToShow == GameManager.InputTypes.CORNER && !bVisibility)
        {
            bVisibility = true;
            gameObject.SetActive(true);
        }

        if (evt.inputToShow == GameManager.InputTypes._RESET)
        {
            Reset();
        }
    }


    public class CornerDone
    {
        public bool cornerDone;
        public CornerDone(bool _corner)
        {
            cornerDone = _corner;
        }
    }


}
