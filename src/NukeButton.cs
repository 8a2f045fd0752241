/*
 * A single nuke button. A click from NO_CLICK sets CLICK, plays the press sound and raises
 * NukeButtonClick, while a second click only clears the state. It appears on the nuke input, is
 * re-enabled, cleared and hidden on reset, and stops taking clicks after the death curtain event.
 */
using UnityEngine;

public class NukeButton : Button
{
    public enum NukeButtonStates
    {
        NO_CLICK,
        CLICK
    }

    private void Awake()
    {
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
        Singleton.SiEventManager.RegisterEventHandler<DeathManager.CurtainEvent>(OnDeath);
    }
    public void Start()
    {
        _secondBetweenAnimationState = 0.2f;
    }

    private void OnDestroy()
    {
        if (Singleton.IsValid)
        {
            Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
            Singleton.SiEventManager.UnregisterEventHandler<DeathManager.CurtainEvent>(OnDeath);
        }
    }

    void OnMouseDown()
    {
        if (state == ButtonStates.NO_CLICK)
        {
            state = ButtonStates.CLICK;
            Singleton.SoundManager.PlaySound("ButtonPress", 100);
            Singleton.SiEventManager.RaiseSiEvent(new NukeButtonClick(true));
        }
        else
        {
            state = ButtonStates.NO_CLICK;
        }
    }

    private void OnShowInputEvent(GameManager.ShowNewInputEvent evt)
    {
        // bVisibility keeps a repeated nuke request from restarting the SHOWING animation while
        // the button is visible.
        if (evt.inputToShow == GameManager.InputTypes.NUKE && !bVisibility)
        {
            bVisibility = true;
            gameObject.SetActive(true);
            gameObject.transform.localScale = new Vector3(0, 0, 0);
            ChangeBaseInputAnimationState(BaseInputAnimationState.SHOWING);
        }
        if (evt.inputToShow == GameManager.InputTypes._RESET)
        {
            bVisibility = false;
            // This undoes OnDeath by turning the collider back on, so clicks reach OnMouseDown
            // again once the button is shown.
            collider.enabled = true;
            state = ButtonStates.NO_CLICK;
            gameObject.SetActive(false);
        }
    }


    private void OnDeath(DeathManager.CurtainEvent eventValue)
    {
        collider.enabled = false;
    }

    public class NukeButtonClick
    {
        public bool click;
        public NukeButtonClick(bool click)
        {
            this.click = click;
        }
    }
}
