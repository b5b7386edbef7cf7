// Stand-in for the Unity engine, not the engine: the host's part, which the engine does and a scene
// or a test drives. It holds the running scene, runs the frames and delivers the contacts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static int frameCount;
        internal static float time;

        public static readonly List<string> ScenesInBuild = new List<string>();
        public static readonly List<string> Labels = new List<string>();
        public static string LoadedScene { get; internal set; }
        public static bool QuitAsked { get; internal set; }

        // Keys pressed in the next frame; axes keep their value until set again.
        public static void Press(KeyCode key) => keys.Add(key);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        // Each object gets its own call with the other's Collider.
        public static void Trigger(GameObject a, GameObject b)
        {
            // This is delivered whatever the colliders are; Unity sends OnTriggerEnter only when a
            // Rigidbody is involved and one collider is a trigger.
            a.SendMessage("OnTriggerEnter", b.GetComponent<Collider>());
            b.SendMessage("OnTriggerEnter", a.GetComponent<Collider>());
        }

        public static void Collide(GameObject a, GameObject b)
        {
            // Again there is no Rigidbody check here, although Unity needs one for
            // OnCollisionEnter.
            a.SendMessage("OnCollisionEnter", new Collision(b));
            b.SendMessage("OnCollisionEnter", new Collision(a));
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            frameCount++;
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            foreach (MonoBehaviour script in Scripts())
            {
                Send(script, "Update");
            }
            foreach (Coroutine coroutine in coroutines.Where(c => c.due).ToList())
            {
                if (coroutines.Contains(coroutine)) coroutine.Resume();
            }
            Labels.Clear();
            foreach (MonoBehaviour script in Scripts())
            {
                // OnGUI runs once a frame here; Unity can call it several times a frame, once for
                // each GUI event.
                Send(script, "OnGUI");
            }
            foreach (GameObject o in objects)
            {
                o.destroyed = o.destroyRequested;
                foreach (Component c in o.components) c.destroyed = c.destroyRequested || o.destroyed;
                o.components.RemoveAll(c => c.destroyed);
            }
            objects.RemoveAll(o => o.destroyed);
            keys.Clear();
        }

        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            keys.Clear();
            axes.Clear();
            ScenesInBuild.Clear();
            Labels.Clear();
            frameCount = 0;
            time = 0f;
            Time.deltaTime = 0f;
            LoadedScene = null;
            QuitAsked = false;
        }

        private static List<MonoBehaviour> Scripts() => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(s => s.enabled).ToList();

        // Messages are found by name whatever their access; what they throw is logged and the frame goes on.
        internal static void Send(Component target, string message, params object[] args)
        {
            MethodInfo method = target is MonoBehaviour ? target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        internal static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message);
    }
}
