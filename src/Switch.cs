/*
 * Two-position switch that shows and hides itself on SWITCH show-input events. Each click flips
 * it, sends the new position in a SwitchToggleEvent and plays a click sound. Its handlers are
 * registered in Awake and removed in OnDestroy only while the Singleton is still valid. A curtain
 * event disables clicking, and _RESET re-enables the collider and returns the switch to off and
 * hidden.
 */
using UnityEngine;

public class Switch : BaseInput {

    public GameObject switchSprite;
    public class SwitchToggleEvent {
		public bool bToggled;
		public SwitchToggleEvent(bool bToggled) {
			this.bToggled = bToggled;
		}
	}

    /// <summary>
    /// Local positions of the switch sprite for off and on; only x differs.
    /// </summary>
    Vector3 positionOff = new Vector3(-0.15f, 0.3f);
    Vector3 positionOn = new Vector3(0.25f, 0.3f);
    
    bool bToggled;

    void Awake() {
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
        Singleton.SiEventManager.RegisterEventHandler<DeathManager.CurtainEvent>(OnDeath);
        switchSprite.transform.localPosition = positionOff;
    }

    // Use this for initialization
    void Start() {
		State = BaseInput.BaseInputAnimationState.ON;
	}
    
    void OnDestroy() {
		if (Singleton.IsValid) {
			Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
			Singleton.SiEventManager.UnregisterEventHandler<DeathManager.CurtainEvent>(OnDeath);
		}
    }

    void Reset() {
		bVisibility = false;
        collider.enabled = true;
        bToggled = false;
        switchSprite.transform.localPosition = positionOff;
        gameObject.SetActive(false); 
	}

    void OnMouseDown() {
        if(bToggled) {
            bToggled = false;
            switchSprite.transform.localPosition = positionOff;
        } else { 
            bToggled = true; 
            switchSprite.transform.localPosition = positionOn;
        }

        // The event carries the state after the flip, e.g. clicking while off sends true.
        Singleton.SiEventManager.RaiseSiEvent(new SwitchToggleEvent(bToggled));
        Singleton.SoundManager.PlaySound("Switch", 100f);
    }

    public bool IsToggled() { return bToggled; }

    void OnShowInputEvent(GameManager.ShowNewInputEvent evt) {
        // Each SWITCH event toggles visibility: the first shows the switch, the next hides it.
        if (evt.inputToShow  == GameManager.InputTypes.SWITCH) {
            if (!bVisibility) {
                bVisibility = true;
                gameObject.SetActive(true); 
            }
            else {
                bVisibility = false;
                gameObject.SetActive(false);
            }            
        }

        if (evt.inputToShow == GameManager.InputTypes._RESET) {
            Reset();
		}
    }

    void OnDeath(DeathManager.CurtainEvent eventValue) {
        collider.enabled = false;
    }    
}
