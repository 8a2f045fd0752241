/*
 * Groups the yellow and blue color buttons. It shows itself on the color-button input, and on
 * reset sets both buttons to NO_CLICK and hides. It listens to the states each ColorButton raises
 * and turns each CLICK into a ColorButtonPressed event that names a color, ignoring NO_CLICK.
 */
using UnityEngine;

public class ColorButtons : MonoBehaviour
{
    public enum ColorButtonColor
    {
        YELLOW,
        BLUE
    }

    public GameObject buttonYellow;
    public GameObject buttonBlue;

    public bool bVisibility = false;

    private void Awake()
    {
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
        Singleton.SiEventManager.RegisterEventHandler<ColorButton.ColorButtonStates>(OnColorButtonPressedEvent);
    }

    private void OnDestroy()
    {
        if (Singleton.IsValid)
        {
            Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
            Singleton.SiEventManager.UnregisterEventHandler<ColorButton.ColorButtonStates>(OnColorButtonPressedEvent);
        }
    }

    private void OnShowInputEvent(GameManager.ShowNewInputEvent evt)
    {
        // bVisibility keeps a repeated show request from reactivating a group that is already
        // visible.
        if (evt.inputToShow == GameManager.InputTypes.COLOR_BUTTONS && !bVisibility)
        {
            bVisibility = true;
            gameObject.SetActive(true);
        }
        if (evt.inputToShow == GameManager.InputTypes._RESET)
        {
            bVisibility = false;
            buttonYellow.GetComponent<ColorButton>().state = ColorButton.ColorButtonStates.NO_CLICK;
            buttonBlue.GetComponent<ColorButton>().state = ColorButton.ColorButtonStates.NO_CLICK;
            gameObject.SetActive(false);
        }
    }

    private void OnColorButtonPressedEvent(ColorButton.ColorButtonStates colorButton)
    {
        // The color comes from the yellow button's current state, not from the sender: if yellow
        // is in CLICK the event says YELLOW, otherwise BLUE, so a blue click while yellow stays
        // clicked still reports YELLOW.
        if (colorButton == ColorButton.ColorButtonStates.CLICK)
        {
            if (buttonYellow.GetComponent<ColorButton>().state == ColorButton.ColorButtonStates.CLICK)
            {
                Singleton.SiEventManager.RaiseSiEvent(new ColorButtonPressed(ColorButtonColor.YELLOW));
            }
            else
            {
                Singleton.SiEventManager.RaiseSiEvent(new ColorButtonPressed(ColorButtonColor.BLUE));
            }
        }
    }

    /// <summary>
    /// Event payload carrying the color chosen by OnColorButtonPressedEvent.
    /// </summary>
    public class ColorButtonPressed
    {
        public ColorButtonColor buttonPressed;

        public ColorButtonPressed(ColorButtonColor buttonPressed)
        {
            this.buttonPressed = buttonPressed;
        }
    }
}
