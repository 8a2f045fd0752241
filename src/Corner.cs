/*
 * One of four corner buttons. A click that moves it from NO_CLICK to CLICK raises a CornerClick
 * carrying this corner's ID, and the button grows into view from zero scale when the corner input
 * is shown.
 */
using UnityEngine;
public class Corner : Button
{
    public enum NukeButtonStates
    {
        NO_CLICK,
        CLICK
    }

    public enum CornerID
    {
        TL,
        TR,
        BL,
        BR
    }
    public CornerID thisID;

    /// <summary>
    /// These new Awake and OnDestroy methods hide the Button versions, so they call the base
    /// methods explicitly before handling their own registration.
    /// </summary>
    private new void Awake()
    {
        base.Awake();
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
    }
    public void Start()
    {
        _secondBetweenAnimationState = 0.2f;
    }

    private new void OnDestroy()
    {
        base.OnDestroy();
        if (Singleton.IsValid)
        {
            Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
        }
    }

    void OnMouseDown()
    {
        if (state == ButtonStates.NO_CLICK)
        {
            state = ButtonStates.CLICK;
            Singleton.SiEventManager.RaiseSiEvent(new CornerClick(thisID));
        }
        else
        {
            // Clicking a corner that is already clicked only clears its state and raises no event,
            // though the press sound still plays.
            state = ButtonStates.NO_CLICK;
        }
        Singleton.SoundManager.PlaySound("ButtonPress", 100);
    }

    private void OnShowInputEvent(GameManager.ShowNewInputEvent evt)
    {
        if (evt.inputToShow == GameManager.InputTypes.CORNER)
        {
            gameObject.transform.localScale = new Vector3(0, 0, 0);
            ChangeBaseInputAnimationState(BaseInputAnimationState.SHOWING);
        }
    }

    public class CornerClick
    {
        public CornerID click;
        public CornerClick(CornerID click)
        {
            this.click = click;
        }
    }
}
