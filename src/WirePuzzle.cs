/*
 * Checks the three wires against a fixed solution whenever the puzzle is clicked or a CableRefresh
 * event reports a new connection, then raises WirePuzzleSolved with the result. It shows itself on
 * a WIRES event. On _RESET it clears all wire states and hides.
 */
using UnityEngine;

public class WirePuzzle : MonoBehaviour {

	protected bool bVisibility;

	public Wire WireOrange;
	public Wire WireBlue;
	public Wire WireGreen;

	public WirePuzzleStates State;
	public enum WirePuzzleStates {
		CONNECTION_WRONG,
		CONNECTION_RIGHT
	}

	public class WirePuzzleSolved {
		public bool isSolved;
		public WirePuzzleSolved(bool solved) {
			isSolved = solved;
		}
	}

	void OnMouseDown() {
		CheckIfWirePuzzleSolved();
	}

	public void Awake() {
		Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
        Singleton.SiEventManager.RegisterEventHandler<cableEnd.CableRefresh>(OnWireStateChange);
    }

	void OnDestroy() {
		if (Singleton.IsValid) {
			Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
            Singleton.SiEventManager.UnregisterEventHandler<cableEnd.CableRefresh>(OnWireStateChange);
        }
	}

	void Reset() {
		WireOrange.State = Wire.WireState.NO_CONNECTION;
		WireBlue.State = Wire.WireState.NO_CONNECTION;
		WireGreen.State = Wire.WireState.NO_CONNECTION;
		bVisibility = false;
        gameObject.SetActive(false);
	}

	void Start() {
		State = WirePuzzleStates.CONNECTION_WRONG;
	}

	void OnShowInputEvent(GameManager.ShowNewInputEvent evt) {
		if (evt.inputToShow == GameManager.InputTypes.WIRES) {
			if (!bVisibility) {
				bVisibility = true;
				gameObject.SetActive(true);
			}
		}

		if (evt.inputToShow == GameManager.InputTypes._RESET) {
			Reset();
		}
	}

	public void CheckIfWirePuzzleSolved() {
		// Nothing is raised while any wire is unconnected. An ACTIVE wire passes this check and
		// then counts as wrong below.
		if (WireOrange.State == Wire.WireState.NO_CONNECTION || WireBlue.State == Wire.WireState.NO_CONNECTION ||
		    WireGreen.State == Wire.WireState.NO_CONNECTION) {
			return;
		}

		// Only orange to 1, blue to 3 and green to 2 solves it. For example, orange 1, blue 2,
		// green 3 raises false.
		if (WireOrange.State != Wire.WireState.CONNECTION_1 ||
		    WireBlue.State != Wire.WireState.CONNECTION_3 ||
		    WireGreen.State != Wire.WireState.CONNECTION_2) {
			Singleton.SiEventManager.RaiseSiEvent(new WirePuzzleSolved(false));
		} else {
			Singleton.SiEventManager.RaiseSiEvent(new WirePuzzleSolved(true));
		}
	}

	/// <summary>
	/// cableEnd raises CableRefresh after every accepted connection, so the result is raised again
	/// each time a wire is plugged in.
	/// </summary>
	public void OnWireStateChange(cableEnd.CableRefresh evt) {
        CheckIfWirePuzzleSolved();
    }
}
