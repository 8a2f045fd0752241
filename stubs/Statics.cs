// Stand-in for Unity's static services: Input (the mouse that Engine moves), Physics.Raycast over the
// box colliders, Debug.Log (prints the line), Application.LoadLevel, Time (a fixed frame of 1/60 s)
// and WaitForSeconds.
using System;

namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>
        /// Hits the active object whose enabled box collider holds the ray's point.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            foreach (GameObject found in Engine.Objects)
            {
                BoxCollider box = found.GetComponent<BoxCollider>();
                Vector3 offset = ray.origin - found.transform.position;
                if (box != null && box.enabled && found.activeInHierarchy
                    && Math.Abs(offset.x) * 2f <= box.size.x && Math.Abs(offset.y) * 2f <= box.size.y)
                {
                    hitInfo.transform = found.transform;
                    return true;
                }
            }
            return false;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name)
        {
            Engine.Load(name);
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return 1f / 60f; } }

        public static float unscaledDeltaTime { get { return deltaTime; } }

        public static float time { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
