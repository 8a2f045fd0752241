/*
 * Turns a click on an end spot into a connection for the wire that is currently ACTIVE. It finds
 * that wire among start1 to start3, maps the spot to CONNECTION_1 to 3, and assigns it unless
 * another wire already holds that spot. A successful plug plays a sound and raises CableRefresh,
 * which makes WirePuzzle check the solution again. Curtain events disable the three end colliders,
 * and _RESET re-enables them.
 */
using UnityEngine;
using System.Collections.Generic;

public class cableEnd : MonoBehaviour {

    public class CableRefresh {
        public CableRefresh() { }
    }

    public GameObject end1;
    public GameObject end2;
    public GameObject end3;

    public GameObject start1;
    public GameObject start2;
    public GameObject start3;

	List<GameObject> ends = new List<GameObject>();
	List<GameObject> starts = new List<GameObject>();

	void Awake() {
		Singleton.SiEventManager.RegisterEventHandler<endClick.endcableclicks>(OnEndClicked);
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
        Singleton.SiEventManager.RegisterEventHandler<DeathManager.CurtainEvent>(OnDeath);
    }

    void OnDeath(DeathManager.CurtainEvent eventValue) {
        end1.collider.enabled = false;
        end2.collider.enabled = false;
        end3.collider.enabled = false;
    }
    

	void OnDestroy() {
		if (Singleton.IsValid) {
			Singleton.SiEventManager.UnregisterEventHandler<endClick.endcableclicks>(OnEndClicked);
            Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
            Singleton.SiEventManager.UnregisterEventHandler<DeathManager.CurtainEvent>(OnDeath);
        }
    }

    void OnShowInputEvent(GameManager.ShowNewInputEvent evt) {
        if (evt.inputToShow == GameManager.InputTypes._RESET) {
            end1.collider.enabled = true;
            end2.collider.enabled = true;
            end3.collider.enabled = true;
        }
    }

    //Para poder comparar cual es el cable que tiene que cambiar su estado
	void Start() {
		ends.Add(end1);
		ends.Add(end2);
		ends.Add(end3);

		starts.Add(start1);
		starts.Add(start2);
		starts.Add(start3);
	}

	public void OnEndClicked(endClick.endcableclicks evt) {
		GameObject activeCable = null;

		//Search for the cable that is ACTIVE to change its connection
		for (int i = 0; i < starts.Count; i++) {
			// The loop does not stop at a match, so if several wires were ACTIVE the last in start
			// order would win. Wire's click handling keeps it to one.
			if (starts[i].GetComponent<Wire>().State == Wire.WireState.ACTIVE) {
				activeCable = starts[i];
			}
		}

		//Variable to see to what I should connect to
		Wire.WireState wireStateToChange = Wire.WireState.NO_CONNECTION;

		if (evt.eventEndSpot == endClick.NumberOfEndingSpot.unos) {
			wireStateToChange = Wire.WireState.CONNECTION_1;
		} else if (evt.eventEndSpot == endClick.NumberOfEndingSpot.dos) {
			wireStateToChange = Wire.WireState.CONNECTION_2;
		} else if (evt.eventEndSpot == endClick.NumberOfEndingSpot.tres) {
			wireStateToChange = Wire.WireState.CONNECTION_3;
		}

		// With no ACTIVE wire, a click on an end spot does nothing.
		if (activeCable != null) {
			for (int j = 0; j < starts.Count; j++) { //Validate the same row
				// If any wire already holds the spot, the active wire goes back to NO_CONNECTION
				// instead, with no sound or CableRefresh. For example, clicking end 2 while green
				// holds CONNECTION_2 drops the active wire.
				if (starts[j].GetComponent<Wire>().State == wireStateToChange) {
					activeCable.GetComponent<Wire>().State = Wire.WireState.NO_CONNECTION;
					return;
				} 
			}
			activeCable.GetComponent<Wire>().State = wireStateToChange;
            Singleton.SoundManager.PlaySound("CablePlug", 100f);
            Singleton.SiEventManager.RaiseSiEvent(new CableRefresh());
        }
	}
}
