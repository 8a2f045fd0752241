/*
 * Clicking an end spot raises an endcableclicks event carrying that spot's configured number;
 * cableEnd turns it into a wire connection.
 */
using UnityEngine;

public class endClick : MonoBehaviour {

    public NumberOfEndingSpot actualEndSpot;

	public enum NumberOfEndingSpot {
		unos,
		dos,
		tres
	}

	public class endcableclicks {
		public NumberOfEndingSpot eventEndSpot;
		public endcableclicks(NumberOfEndingSpot clicked) {
			eventEndSpot = clicked;
		}
	}

	void OnMouseDown() {
		Singleton.SiEventManager.RaiseSiEvent(new endcableclicks(actualEndSpot));
	}
}
