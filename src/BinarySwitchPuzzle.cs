/*
 * Switch-code puzzle. It is shown on the SWITCHES_6 input event. Whenever any singleBoolButton is
 * clicked, it compares every switch with the expected code and raises BinaryPuzzleSolved when all
 * positions match. The _RESET input hides it and sets every switch back to false.
 */
using UnityEngine;
using System.Collections.Generic;

public class BinarySwitchPuzzle : MonoBehaviour
{
    #region Enums
    public enum ButtonStates
    {
        ONE = 0,

        ZERO
    }
    #endregion

    #region Fields
    protected bool bVisibility;


	//list of switches
	public List<GameObject> switches = new List<GameObject>();
	
	//binary code representing the right position
	public List<bool> code = new List<bool>();

    #endregion

    #region Methods

    void Reset()
    {
        bVisibility = false;
		for(int i =0; i< switches.Count; i++)
			switches[i].gameObject.GetComponent<singleBoolButton>().changeState(false);
        
		gameObject.SetActive(false);
    }

    void Awake()
    {
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
        Singleton.SiEventManager.RegisterEventHandler<singleBoolButton.ClickedBool>(onButtonStateChanged);
    }
	
	void OnDestroy()
	{
		if (Singleton.IsValid)
		{
            Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
			Singleton.SiEventManager.UnregisterEventHandler<singleBoolButton.ClickedBool>(onButtonStateChanged);
		}
	}
    
	private void onButtonStateChanged(singleBoolButton.ClickedBool state)
	{
		int matchingSwitches = 0;

		// code is indexed in step with switches, so it needs at least switches.Count entries. For
		// example, with code {true,false} and switch states {true,false}, both positions match,
		// the count reaches 2 and the solved event fires.
		for(int i = 0; i<switches.Count; i++){
			if(switches[i].gameObject.GetComponent<singleBoolButton>().state == code[i])
				matchingSwitches++;
				
		}

		// The check reruns on every click, so the event is raised again for each click that leaves
		// all switches matching. An empty switches list counts as solved.
		if(matchingSwitches == switches.Count)
			Singleton.SiEventManager.RaiseSiEvent(new BinaryPuzzleSolved(true));
		
		
	}
    
	void OnShowInputEvent(GameManager.ShowNewInputEvent evt)
	{
	if (evt.inputToShow == GameManager.InputTypes.SWITCHES_6 && bVisibility == false)
	{
		bVisibility = true;
		gameObject.SetActive(true);
	}

        if (evt.inputToShow == GameManager.InputTypes._RESET)
            Reset();
	}

	public class BinaryPuzzleSolved
	{
		public bool isSolved;

		public BinaryPuzzleSolved(bool solved)
		{
			isSolved = solved;
		}
	}

    #endregion
}
