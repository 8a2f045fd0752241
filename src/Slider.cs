/*
 * A slider that stays hidden until GameManager asks to show SLIDER. Each drag message moves the
 * handle to the mouse's height on the track and raises a SliderValue from 0 to 100. On _RESET it
 * goes back to the top, hidden, and a death disables its collider. Handlers are unregistered only
 * while Singleton.IsValid holds, because reading Singleton.SiEventManager calls Create, which
 * would otherwise make fresh managers after Singleton's OnDestroy.
 */
using UnityEngine;

/// <summary>
/// A handle dragged along its track from bottom to top; it raises its value, 0 at the bottom and
/// 100 at the top.
/// </summary>
public class Slider : BaseInput
{
    public GameObject handle;
    public GameObject top;
    public GameObject bottom;

    private void Awake()
    {
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
        Singleton.SiEventManager.RegisterEventHandler<DeathManager.CurtainEvent>(OnDeath);
    }

    private void OnDestroy()
    {
        if (Singleton.IsValid)
        {
            Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
            Singleton.SiEventManager.UnregisterEventHandler<DeathManager.CurtainEvent>(OnDeath);
        }
    }

    private void Reset()
    {
        handle.transform.position = top.transform.position;
        bVisibility = false;
        collider.enabled = true;
        // An inactive slider gets no Update, but its handlers stay registered, so a later show
        // event can switch it back on.
        gameObject.SetActive(false);
        ChangeBaseInputAnimationState(BaseInputAnimationState.OFF);
    }

    public void OnMouseDrag()
    {
        Vector3 dragPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        float bottomY = bottom.transform.position.y;
        float topY = top.transform.position.y;
        // With the bottom at y 1 and the top at y 3, a drag to y 2.5 gives 0.75, which puts the
        // handle at 2.5 and raises 75. A drag above the top is clamped to 100.
        float value = Mathf.Clamp01((dragPosition.y - bottomY) / (topY - bottomY));
        handle.transform.position = new Vector3(top.transform.position.x, Mathf.Lerp(bottomY, topY, value), 0f);
        Singleton.SiEventManager.RaiseSiEvent(new SliderValue(value * 100f));
    }

    private void OnShowInputEvent(GameManager.ShowNewInputEvent evt)
    {
        // The bVisibility check makes a second show event do nothing while the slider is already
        // shown.
        if (evt.inputToShow == GameManager.InputTypes.SLIDER && !bVisibility)
        {
            bVisibility = true;
            gameObject.transform.localScale = new Vector3(0, 0, 0);
            ChangeBaseInputAnimationState(BaseInputAnimationState.SHOWING);
            gameObject.SetActive(true);
        }
        if (evt.inputToShow == GameManager.InputTypes._RESET)
        {
            Reset();
        }
    }

    private void OnDeath(DeathManager.CurtainEvent eventValue)
    {
        collider.enabled = false;
    }

    public class SliderValue
    {
        public float value;
        public SliderValue(float value)
        {
            this.value = value;
        }
    }
}
