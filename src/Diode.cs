/*
 * A lamp in the diode puzzle: onButtonStateChanged swaps its sprite and stores LIGHT or NO_LIGHT,
 * and Update tints it red while lit and white otherwise, on every frame.
 */
using UnityEngine;

public class Diode : BaseInput
{
    public Sprite on;
    public Sprite off;

    public enum DiodeStates
    {
        LIGHT,
        NO_LIGHT
    }

    public DiodeStates state = DiodeStates.NO_LIGHT;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// DiodePuzzle calls this directly rather than through the event manager; any value other than
    /// LIGHT turns the lamp off.
    /// </summary>
    public void onButtonStateChanged(DiodeStates eventValue)
    {
        if (eventValue == DiodeStates.LIGHT)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = on;
            state = DiodeStates.LIGHT;
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = off;
            state = DiodeStates.NO_LIGHT;
        }
    }

    // Update is called once per frame
    public void Update()
    {
        base.Update();

        if (state == DiodeStates.LIGHT)
        {
            gameObject.GetComponent<SpriteRenderer>().color = Color.red;
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().color = Color.white;
        }
    }
}
