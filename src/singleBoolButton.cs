/*
 * One of the SWITCHES_6 toggle buttons. It starts in the OFF animation state. On a SWITCHES_6
 * event it is shrunk to zero scale and set to SHOWING. A click flips its bool, moves its dot
 * between Top and Bottom and plays a sound.
 */
using UnityEngine;

public class singleBoolButton : BaseInput {
    public class ClickedBool {
        public bool clicked;
        public ClickedBool(bool _clicked) {
            clicked = _clicked;
        }
    }

    public bool state;
    public GameObject dot;
    public GameObject Top;
    public GameObject Bottom;
    

    /// <summary>
    /// Calls from outside the click path also move the dot and raise ClickedBool through Refresh.
    /// </summary>
    public void changeState(bool bvalue) {
        state = bvalue;
        Refresh();
    }

    void Awake() {
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
        Singleton.SiEventManager.RegisterEventHandler<DeathManager.CurtainEvent>(OnDeath);
        ChangeBaseInputAnimationState(BaseInput.BaseInputAnimationState.OFF);
    }

    
    void OnDeath(DeathManager.CurtainEvent evt) {
        collider.enabled = false;
    }

    void OnShowInputEvent(GameManager.ShowNewInputEvent evt) {
        if (evt.inputToShow == GameManager.InputTypes.SWITCHES_6) {
            gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
            ChangeBaseInputAnimationState(BaseInput.BaseInputAnimationState.SHOWING);            
        }

        // Curtain events disable the collider; _RESET re-enables it without changing state.
        if (evt.inputToShow == GameManager.InputTypes._RESET) {
            collider.enabled = true;
        }
    }

    void OnDestroy() {
		if (Singleton.IsValid) {
			Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
            Singleton.SiEventManager.UnregisterEventHandler<DeathManager.CurtainEvent>(OnDeath);
        }
    }

    void OnMouseDown() {
        changeState(!state);
        Singleton.SoundManager.PlaySound("Switch", 100f);
    }

    void Refresh() {
        if (state)
            dot.gameObject.transform.position = Top.transform.position;
        else
            dot.gameObject.transform.position = Bottom.transform.position;
        
        // The event always carries true, whatever the new state, so listeners learn that a change
        // happened, not which way.
        Singleton.SiEventManager.RaiseSiEvent(new ClickedBool(true));
    }

}
