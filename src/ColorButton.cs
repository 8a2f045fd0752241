/*
 * Runs one clickable color button. A click toggles its state between NO_CLICK and CLICK and raises
 * the new state through the event manager, and Update picks the on or off sprite from that state
 * each frame. In jumping mode the button lights only briefly before a coroutine drops it back to
 * NO_CLICK. It grows into view on the color-button input, resets on the reset input, and stops
 * taking clicks once the death curtain event arrives.
 */
using UnityEngine;
using System.Collections;
public class ColorButton : BaseInput
{
    public Sprite on;
    public Sprite off;
    public bool isJumping;


    public enum ColorButtonStates
    {
        NO_CLICK,
        CLICK
    }

    public ColorButtonStates state;

    /// <summary>
    /// Delay in seconds before a jumping button returns to NO_CLICK and the off sprite.
    /// </summary>
    protected float _secondBetweenAnimationState = 0.5f;

    private void Awake()
    {
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
        Singleton.SiEventManager.RegisterEventHandler<DeathManager.CurtainEvent>(OnDeath);
        ChangeBaseInputAnimationState(BaseInputAnimationState.OFF);
    }

    private void OnDestroy()
    {
        if (Singleton.IsValid)
        {
            Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
            Singleton.SiEventManager.UnregisterEventHandler<DeathManager.CurtainEvent>(OnDeath);
        }
    }

    protected void Reset()
    {
        bVisibility = false;
        collider.enabled = true;
        ChangeBaseInputAnimationState(BaseInputAnimationState.OFF);
    }

    void OnMouseDown()
    {
        // The raised value is the new state enum itself, so listeners learn CLICK or NO_CLICK but
        // not which button sent it.
        if (state == ColorButtonStates.NO_CLICK)
        {
            state = ColorButtonStates.CLICK;
            Singleton.SiEventManager.RaiseSiEvent(ColorButtonStates.CLICK);
        }
        else
        {
            state = ColorButtonStates.NO_CLICK;
            Singleton.SiEventManager.RaiseSiEvent(ColorButtonStates.NO_CLICK);
        }
        Singleton.SoundManager.PlaySound("ButtonPress", 100);
    }

    void Update()
    {
        base.Update();

        if (!isJumping)
        {
            if (state == ColorButtonStates.CLICK)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = on;
            }
            else
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = off;
            }
        } 
        else
        {
            // While jumping, only CLICK changes the sprite here; Wait later sets NO_CLICK and the
            // off sprite.
            if (state == ColorButtonStates.CLICK)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = on;
                StartCoroutine(Wait(_secondBetweenAnimationState));
            }
        }

    }

    IEnumerator Wait(float duration)
    {
        yield return new WaitForSeconds(duration);
        state = ColorButtonStates.NO_CLICK;
        gameObject.GetComponent<SpriteRenderer>().sprite = off;
    }

    private void OnDeath(DeathManager.CurtainEvent eventValue)
    {
        // Only Reset, on the reset input, turns the collider back on.
        collider.enabled = false;
    }

    private void OnShowInputEvent(GameManager.ShowNewInputEvent evt)
    {
        if (evt.inputToShow == GameManager.InputTypes.COLOR_BUTTONS)
        {
            // The button is collapsed to zero scale before the SHOWING state begins.
            gameObject.transform.localScale = new Vector3(0, 0, 0);
            ChangeBaseInputAnimationState(BaseInputAnimationState.SHOWING);
        }

        if (evt.inputToShow == GameManager.InputTypes._RESET)
        {
            Reset();
        }
    }

}
