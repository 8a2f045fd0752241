/*
 * Runs a sequence puzzle. Buttons are numbered from 1 in list order, and each press is appended to
 * an attempt that must match combination from its start. Each matching entry lights the diode at
 * the same position. A complete match locks every button and raises DiodePuzzleSolved, while a
 * wrong press plays an error sound and clears the attempt and the diodes half a second later. The
 * group grows into view on the diode-puzzle input, and on reset it restores everything and hides.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DiodePuzzle : MonoBehaviour
{
    protected bool bVisibility = false;
    public List<GameObject> buttons = new List<GameObject>();
    public List<GameObject> diodes = new List<GameObject>();
    /// <summary>
    /// Button numbers, counted from 1, in the order they must be pressed; diodes needs at least
    /// this many entries, since match i lights diodes[i].
    /// </summary>
    public List<int> combination = new List<int>();
    /// <summary>
    /// The presses made so far in this attempt, stored as button numbers counted from 1.
    /// </summary>
    private List<int> trying = new List<int>();
    public bool Solved = false;

    private void Reset()
    {
        // Colliders are turned off when the puzzle is solved, so they are turned back on here
        // before the buttons are reset.
        for(int i = 0; i<buttons.Count; i++)
        {
            if (buttons[i].gameObject.GetComponent<BoxCollider>().enabled == false)
            {
                buttons[i].gameObject.GetComponent<BoxCollider>().enabled = true;
            }
        }
        resetButtons();
        bVisibility = false;
        Solved = false;
        foreach (GameObject diode in diodes)
        {
            diode.GetComponent<Diode>().ChangeBaseInputAnimationState(BaseInput.BaseInputAnimationState.OFF);
        }
        foreach (GameObject button in buttons)
        {
            button.GetComponent<Button>().ChangeBaseInputAnimationState(BaseInput.BaseInputAnimationState.OFF);
        }
        gameObject.SetActive(false);
    }

    private void Awake()
    {
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
        Singleton.SiEventManager.RegisterEventHandler<Button.ButtonStates>(onButtonStateChanged);
    }

    private void OnDestroy()
    {
        if (Singleton.IsValid)
        {
            Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
            Singleton.SiEventManager.UnregisterEventHandler<Button.ButtonStates>(onButtonStateChanged);
        }
    }

    private void onButtonStateChanged(Button.ButtonStates state)
    {
        // The event value is not used: the pressed button is found by casting a ray from the
        // current mouse position and comparing the hit object with each button.
        if (!Solved)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            Physics.Raycast(ray, out hit);
            for (int i = 0; i < buttons.Count; i++)
            {
                if (hit.transform.gameObject == buttons[i].gameObject)
                {
                    trying.Add(i + 1);
                }
            }
            // The whole attempt is rechecked from its start on each press. With combination 2,1,3:
            // pressing 2 lights diode 0, pressing 1 lights diodes 0 and 1, and pressing 3 reaches
            // i + 1 == 3 and solves. Pressing 3 second instead mismatches at i = 1.
            for (int i = 0; i < trying.Count; i++)
            {
                // Presses beyond the length of the combination are not compared.
                if (combination.Count <= i)
                    break;
                if (trying[i] == combination[i])
                {
                    diodes[i].GetComponent<Diode>().onButtonStateChanged(Diode.DiodeStates.LIGHT);
                    // Reaching the last combination entry means every earlier entry has matched as
                    // well.
                    if (i + 1 == combination.Count)
                    {
                        for (int j = 0; j < buttons.Count; j++)
                        {
                            buttons[j].gameObject.GetComponent<BoxCollider>().enabled = false;
                        }
                        trying.Clear();
                        Singleton.SiEventManager.RaiseSiEvent(new DiodePuzzleSolved(true));
                        Solved = true;
                    }
                }
                else
                {
                    // A mismatch ends the check. The press that made it plays the error sound and
                    // clears the attempt 0.5 s later; presses made during that delay add to trying
                    // and are wiped with it.
                    if (i + 1 == trying.Count)
                        StartCoroutine(Wait(0.5f));
                    break;
                }
            }
        }
    }

    private void resetButtons()
    {
        for (int i = 0; i < diodes.Count; i++)
        {
            diodes[i].GetComponent<Diode>().onButtonStateChanged(Diode.DiodeStates.NO_LIGHT);
        }
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].gameObject.GetComponent<Button>().state = Button.ButtonStates.NO_CLICK;
        }
        trying.Clear();
    }


    IEnumerator<WaitForSeconds> Wait(float duration)
    {
        Singleton.SoundManager.PlaySound("LEDError", 100);
        yield return new WaitForSeconds(duration);
        resetButtons();
    }

    private void OnShowInputEvent(GameManager.ShowNewInputEvent evt)
    {
        if (evt.inputToShow == GameManager.InputTypes.DIODEPUZZLE && !bVisibility)
        {
            bVisibility = true;
            foreach (GameObject diode in diodes)
            {
                // Each diode and button is collapsed to zero scale before its SHOWING state
                // begins.
                diode.transform.localScale = new Vector3(0, 0, 0);
                diode.GetComponent<Diode>().ChangeBaseInputAnimationState(BaseInput.BaseInputAnimationState.SHOWING);
            }
            foreach (GameObject button in buttons)
            {
                button.transform.localScale = new Vector3(0, 0, 0);
                button.GetComponent<Button>().ChangeBaseInputAnimationState(BaseInput.BaseInputAnimationState.SHOWING);
            }
            gameObject.SetActive(true);
        }
        if (evt.inputToShow == GameManager.InputTypes._RESET)
        {
            Reset();
        }

    }

    public class DiodePuzzleSolved
    {
        public bool isSolved;

        public DiodePuzzleSolved(bool solved)
        {
            isSolved = solved;
        }
    }

}
