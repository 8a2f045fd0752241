/*
 * Dims the console when the game finishes and restores it when a new input is shown. Both handlers
 * walk every SpriteRenderer under this object and recolor it, skipping the five objects whose
 * names belong to the reset group so those keep their own color.
 */
using UnityEngine;
public class Console : MonoBehaviour
{
    public void Awake()
    {
        Singleton.SiEventManager.RegisterEventHandler<GameManager.FinishTypes>(OnFinish);
        Singleton.SiEventManager.RegisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
    }
    public void OnDestroy()
    {
        if (Singleton.IsValid)
        {
            Singleton.SiEventManager.UnregisterEventHandler<GameManager.FinishTypes>(OnFinish);
            Singleton.SiEventManager.UnregisterEventHandler<GameManager.ShowNewInputEvent>(OnShowInputEvent);
        }
    }

    private void OnFinish(GameManager.FinishTypes eventValue)
    {
        SpriteRenderer[] sprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
        for(int i =0; i<sprites.Length;i++)
        {
            // A half-gray tint multiplies each sprite's colors and darkens them; the reset-named
            // objects are left untouched.
            if (sprites[i].gameObject.name != "reset" && sprites[i].gameObject.name != "resetBack" && sprites[i].gameObject.name != "resetUp" && sprites[i].gameObject.name != "resetMiddle" && sprites[i].gameObject.name != "resetDown")
            {
                sprites[i].color = new Color(0.5f, 0.5f, 0.5f);
            }
        }
    }

    private void OnShowInputEvent(GameManager.ShowNewInputEvent evt)
    {
        SpriteRenderer[] sprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
        for(int i =0; i<sprites.Length;i++)
        {
            if (sprites[i].gameObject.name != "reset" && sprites[i].gameObject.name != "resetBack" && sprites[i].gameObject.name != "resetUp" && sprites[i].gameObject.name != "resetMiddle" && sprites[i].gameObject.name != "resetDown")
            {
                // A white tint restores each sprite's own colors, undoing the gray set by
                // OnFinish.
                sprites[i].color = new Color(1, 1, 1);
            }
        }
    }
}
