/*
 * A draggable knob. While the mouse drags, the pointer is projected onto the circle the dot icon
 * travels and the angle of that point is measured. If the angle lies outside the blocked sector,
 * the dot moves there and a KnobRotationAngleChange event carries the angle. Reset puts the dot
 * back where it was at Awake, and the death curtain event disables dragging.
 */
using UnityEngine;
public class Knob : BaseInput
{
    /// <summary>
    /// Angles strictly between MAX_ANGLE and MIN_ANGLE are refused; with 225 and 315, this blocks
    /// the quarter turn centered on straight down, which is 270.
    /// </summary>
    public float MAX_ANGLE = 225f;
    public float MIN_ANGLE = 315f;

    private Vector3 posOnCircle;

    public GameObject dotIcon;
    public GameObject centerPosition;

    private Vector2 centerPoint = new Vector2(-0.03f, 0.25f);

    private Vector3 _startPosition;
    private Vector3 _dragPosition;

    private float angle;

    private void Awake()
    {
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
        Singleton.SiEventManager.RegisterEventHandler<DeathManager.CurtainEvent>(OnDeath);
        _startPosition = dotIcon.transform.position;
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
        dotIcon.transform.position = _startPosition;
        angle = 0;
        bVisibility = false;
        collider.enabled = true;
        gameObject.SetActive(false);
        ChangeBaseInputAnimationState(BaseInputAnimationState.OFF);
    }

    public void OnMouseDrag()
    {
        _dragPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        posOnCircle = calculatePositionOnCircle(centerPosition.transform.position, dotIcon.transform.position, _dragPosition);
        float angletmp = CalculateAngle(posOnCircle);
        // A refused angle leaves the dot, the stored angle and the listeners untouched.
        if (angletmp > MAX_ANGLE && angletmp < MIN_ANGLE)
            return;
        angle = angletmp;
        Singleton.SiEventManager.RaiseSiEvent(new KnobRotationAngleChange(angle));
        dotIcon.transform.position = new Vector3(posOnCircle.x, posOnCircle.y, 0f);
    }

    public Vector3 calculatePositionOnCircle(Vector3 center, Vector3 currentPos, Vector3 line)
    {
        // The radius is the dot's current distance from the center in x and y, so the circle keeps
        // whatever radius the dot started at.
        Vector3 v = center - currentPos;
        float R = Mathf.Sqrt(v.x * v.x + v.y * v.y);

        float c = -1 * R * R;

        float a = (line.x - center.x) * (line.x - center.x) + (line.y - center.y) * (line.y - center.y);

        // b works out to R divided by the pointer's distance from the center, so the result lies
        // on the circle along the line from the center to the pointer. With R = 1 and the pointer
        // 2 away, b = 0.5 and the point lands halfway.
        float b = Mathf.Sqrt(-4 * a * c) / (2 * a);

        float x = (line.x - center.x) * b + center.x;
        float y = (line.y - center.y) * b + center.y;

        return new Vector3(x, y, 0);
    }

    public float CalculateAngle(Vector3 posOnCircle)
    {
        Vector3 v = new Vector3(posOnCircle.x - centerPosition.transform.position.x, posOnCircle.y - centerPosition.transform.position.y, 0);
        // Angles run from 0 to 360 counterclockwise from the right. Below the center, the angle to
        // the left axis plus 180 is used, so straight down gives 90 + 180 = 270.
        if (v.y < 0)
        {
            Vector3 v2 = new Vector3(-0.5f, 0, 0);
            return Vector3.Angle(v2, v) + 180;
        }
        else
        {
            Vector3 v2 = new Vector3(0.5f, 0, 0);
            return Vector3.Angle(v2, v);
        }

    }

    private void OnShowInputEvent(GameManager.ShowNewInputEvent evt)
    {
        if (evt.inputToShow == GameManager.InputTypes.KNOB && !bVisibility)
        {
            bVisibility = true;
            gameObject.transform.localScale = new Vector3(0,0,0);
            ChangeBaseInputAnimationState(BaseInput.BaseInputAnimationState.SHOWING);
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

    public class KnobRotationAngleChange
    {
        public float angle;
        public KnobRotationAngleChange(float angle)
        {
            this.angle = angle;
        }
    }
}
