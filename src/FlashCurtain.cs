using UnityEngine;

/// <summary>
/// Once enable is set, fades its sprite's alpha from alphaStart to alphaEnd over duration seconds,
/// then clears enable and calls OnFlashComplete.
/// </summary>
public class FlashCurtain : MonoBehaviour
{
    public delegate void FlashComplete();

    public event FlashComplete OnFlashComplete;

    public bool enable;
    public float alphaStart = 1f;
    public float alphaEnd = 0f;
    public float duration = 0.5f;

    private float _fTimeCounter;

    void Update()
    {
        if (!enable)
        {
            _fTimeCounter = 0f;
            return;
        }

        _fTimeCounter += Time.deltaTime;
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        Color color = spriteRenderer.color;
        color.a = Mathf.Lerp(alphaStart, alphaEnd, _fTimeCounter / duration);
        spriteRenderer.color = color;

        if (_fTimeCounter >= duration)
        {
            enable = false;
            _fTimeCounter = 0f;
            if (OnFlashComplete != null)
                OnFlashComplete();
        }
    }
}
