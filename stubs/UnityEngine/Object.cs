// Stand-in for the Unity engine, not the engine: objects, components and scripts, as the scripts in
// src/ call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// This stub does not overload == as Unity does, so a destroyed object never compares equal to
    /// null.
    /// </summary>
    public class Object
    {
        internal bool destroyRequested;
        internal bool destroyed;

        public virtual string name { get; set; }

        public override string ToString() => name;

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => obj.destroyRequested = true;

        public static T FindObjectOfType<T>() where T : Object => Host.objects.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public string tag { get; set; } = "Untagged";

        public Transform transform { get; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Host.Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // The host delivers contacts through this, to every script on the object.
        public void SendMessage(string methodName, object value)
        {
            // A method that no script has is skipped silently here; Unity's SendMessage logs an
            // error when nothing receives the message.
            if (destroyed) return;
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
            {
                Host.Send(script, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            coroutine.Resume();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => Host.coroutines.Remove(routine);
    }

    public sealed class Coroutine
    {
        private readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private int frame;
        private float wakeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool due => Host.frameCount > frame && Host.time >= wakeTime;

        // Runs the routine to its next yield, then waits for the next frame or the game time asked.
        internal void Resume()
        {
            Host.coroutines.Remove(this);
            if (owner.destroyed) return;
            try
            {
                if (!routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Host.LogException(e);
                return;
            }
            frame = Host.frameCount;
            // Any other yielded value, a nested IEnumerator or Coroutine included, waits one frame
            // here; Unity waits for such a routine to finish.
            wakeTime = Host.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
            Host.coroutines.Add(this);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Collision
    {
        internal Collision(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; }
    }
}
