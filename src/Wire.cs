/*
 * One clickable wire of the wire puzzle. Its State is set by its own clicks, by cableEnd and by
 * WirePuzzle's reset, and Update redraws its sprite from that State every frame. Clicking makes
 * this wire the only ACTIVE one among cable1 to cable3 and turns any other ACTIVE wire back to
 * NO_CONNECTION. A following click on an end spot then knows which wire to connect.
 */
using UnityEngine;
using System.Collections.Generic;

public class Wire : MonoBehaviour {

	protected bool bVisibility;

	public GameObject cable1;
	public GameObject cable2;
	public GameObject cable3;

	public Sprite WireSprite;
	public Sprite WireSpriteActive;
	public Sprite to1;
	public Sprite to2;
	public Sprite to3;

	public WireColor Color;
	public WireState State;

	public List<GameObject> cables = new List<GameObject>();

	public enum WireColor {
		ORANGE,
		BLUE,
		GREEN
	}
	public enum WireState {
		NO_CONNECTION,
		ACTIVE,
		CONNECTION_1,
		CONNECTION_2,
		CONNECTION_3
	}


	/// <summary>
	/// Fills the list in cable1, cable2, cable3 order. OnMouseDown reads a Wire component from each
	/// entry.
	/// </summary>
	public void Start() {
		cables.Add(cable1);
		cables.Add(cable2);
		cables.Add(cable3);
	}

    public void Awake() {
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
        Singleton.SiEventManager.RegisterEventHandler<DeathManager.CurtainEvent>(OnDeath);
        gameObject.GetComponent<SpriteRenderer>().sprite = WireSprite;
    }

	void OnDestroy() {
		if (Singleton.IsValid) {
			Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
			Singleton.SiEventManager.UnregisterEventHandler<DeathManager.CurtainEvent>(OnDeath);
		}
	}

    void OnShowInputEvent(GameManager.ShowNewInputEvent evt) {
		if (evt.inputToShow == GameManager.InputTypes.WIRES) {
			if (!bVisibility) {
				bVisibility = true;
                collider.enabled = true;
				gameObject.SetActive(true);
                gameObject.GetComponent<SpriteRenderer>().sprite = WireSprite;
			}
		}

		if (evt.inputToShow == GameManager.InputTypes._RESET) {
			// A reset only clears the flag here, so the next WIRES event shows the wire again and
			// restores the plain sprite.
			bVisibility = false;
		}
	}

	void OnMouseDown() {
		for (int i = 0; i < cables.Count; i++) {
			// Only another wire left ACTIVE is cleared; connected wires keep their connections.
			if (cables[i].gameObject != gameObject && cables[i].gameObject.GetComponent<Wire>().State == WireState.ACTIVE) {
				cables[i].gameObject.GetComponent<Wire>().State = WireState.NO_CONNECTION;
			}

			if (cables[i].gameObject == gameObject) {
				// The plug sound marks unplugging: a connected wire that is clicked loses its
				// connection when it becomes ACTIVE below.
				if (cables[i].gameObject.GetComponent<Wire>().State == WireState.CONNECTION_1 ||
				    cables[i].gameObject.GetComponent<Wire>().State == WireState.CONNECTION_2 ||
				    cables[i].gameObject.GetComponent<Wire>().State == WireState.CONNECTION_3) {
                    Singleton.SoundManager.PlaySound("CablePlug", 100f);
				}
			}
		}

		State = WireState.ACTIVE;
	}

	void Update() {
		switch (State) {
			case WireState.NO_CONNECTION:
			gameObject.GetComponent<SpriteRenderer>().sprite = WireSprite;
			break;
			case WireState.ACTIVE:
			gameObject.GetComponent<SpriteRenderer>().sprite = WireSpriteActive;
			break;
			case WireState.CONNECTION_1:
			gameObject.GetComponent<SpriteRenderer>().sprite = to1;
			break;
			case WireState.CONNECTION_2:
			gameObject.GetComponent<SpriteRenderer>().sprite = to2;
			break;
			case WireState.CONNECTION_3:
			gameObject.GetComponent<SpriteRenderer>().sprite = to3;
			break;
		}
	}

    void OnDeath(DeathManager.CurtainEvent eventValue) {
        collider.enabled = false;
    }   
}
