// Stand-in for Unity's built-in components: sprites, colliders, the rigidbody, the camera and audio.
// Nothing is drawn and no sound is heard: a sprite is only a name, and playing a clip prints its name
// and volume.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>Holds the points within half its size of its object's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    /// <summary>Gravity and drag move its object each frame.</summary>
    public class Rigidbody : Component
    {
        public float drag;
        public bool useGravity = true;
        public Vector3 velocity;
    }

    /// <summary>An orthographic camera on which a screen point is the same world point.</summary>
    public class Camera : Component
    {
        public static Camera main { get { return FindObjectOfType<Camera>(); } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(position);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;

        public void Play()
        {
            System.Console.WriteLine("Sound: " + clip.name + " at volume 1" + (loop ? ", looping" : ""));
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            System.Console.WriteLine("Sound: " + clip.name + " at volume " + volumeScale);
        }
    }
}
