using UnityEngine;

/// <summary>
/// On the hinge: falloff lets it drop; GameManager.Reset puts it back.
/// </summary>
public class hatchPhysic : MonoBehaviour
{
    public void falloff()
    {
        GetComponent<Rigidbody>().useGravity = true;
        GetComponent<Rigidbody>().drag = 0f;
    }
}
