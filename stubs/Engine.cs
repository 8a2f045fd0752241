// Stand-in for the Unity engine itself, which is not on this machine: the scene it has loaded, the
// loading of a registered scene, the frame loop that sends the scripts their messages, coroutines,
// the rigidbody physics and the mouse. player/ drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The scenes that Application.LoadLevel can load, each built by its action.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>The loaded scene's objects, in the order they were made.</summary>
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();

        private static readonly List<(float resume, IEnumerator body)> _routines = new List<(float, IEnumerator)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static GameObject _pressed;

        /// <summary>
        /// Destroys the loaded scene's objects, then builds the named scene and wakes its active objects.
        /// </summary>
        internal static void Load(string scene)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.awoken)
                    Send(behaviour, "OnDestroy");
            Objects.Clear();
            Components.Clear();
            _routines.Clear();
            _pressed = null;

            Scenes[scene]();
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.gameObject.activeInHierarchy)
                    Wake(behaviour);
        }

        /// <summary>
        /// One frame of fixed length: Start for the active scripts that have not started, Update on every
        /// active script, the rigidbodies, then the coroutines whose wait is over.
        /// </summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.gameObject.activeInHierarchy && !behaviour.started)
                {
                    Wake(behaviour);
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                    Send(behaviour, "Update");

            foreach (Rigidbody body in Components.OfType<Rigidbody>().ToArray())
            {
                if (!body.gameObject.activeInHierarchy)
                    continue;
                if (body.useGravity)
                    body.velocity.y -= 9.81f * Time.deltaTime;
                body.velocity = body.velocity * Math.Max(0f, 1f - body.drag * Time.deltaTime);
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
            }

            foreach ((float resume, IEnumerator body) routine in _routines.ToArray())
            {
                if (routine.resume <= Time.time + 0.0001f)
                {
                    _routines.Remove(routine);
                    Run(routine.body);
                }
            }
        }

        /// <summary>A press at a point: OnMouseDown goes to the object that the ray hits there.</summary>
        public static void MouseDown(Vector3 position)
        {
            Input.mousePosition = position;
            RaycastHit hit;
            _pressed = Physics.Raycast(Camera.main.ScreenPointToRay(position), out hit) ? hit.transform.gameObject : null;
            SendToObject(_pressed, "OnMouseDown");
        }

        /// <summary>Moving the pressed mouse sends OnMouseDrag to the object it was pressed on.</summary>
        public static void MouseMove(Vector3 position)
        {
            Input.mousePosition = position;
            SendToObject(_pressed, "OnMouseDrag");
        }

        public static void MouseUp()
        {
            _pressed = null;
        }

        /// <summary>Runs a coroutine to its first yield now, and on from there once its wait is over.</summary>
        internal static void Run(IEnumerator body)
        {
            if (body.MoveNext())
            {
                WaitForSeconds wait = body.Current as WaitForSeconds;
                _routines.Add((Time.time + (wait == null ? 0f : wait.seconds), body));
            }
        }

        private static MonoBehaviour[] Behaviours()
        {
            return Components.OfType<MonoBehaviour>().ToArray();
        }

        private static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        private static void SendToObject(GameObject target, string message)
        {
            if (target != null)
                foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToArray())
                    Send(behaviour, message);
        }

        /// <summary>
        /// Calls the message on the most derived class that declares it, private ones included.
        /// </summary>
        private static void Send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method;
            if (!_messages.TryGetValue((behaviour.GetType(), message), out method))
            {
                for (Type type = behaviour.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                _messages[(behaviour.GetType(), message)] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
