// Stand-in for Unity's Component, Behaviour and MonoBehaviour (not the engine), with coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public bool CompareTag(string tag) { return gameObject.tag == tag; }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        // Lifecycle as the player loop sees it.
        internal bool awoken, started, running;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (gameObject != null) Loop.Refresh(gameObject);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine, this);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
        public void StopCoroutine(IEnumerator routine) { coroutines.RemoveAll(c => c.routine == routine); }
        public void StopCoroutine(Coroutine coroutine) { coroutines.Remove(coroutine); }
        public void StopAllCoroutines() { coroutines.Clear(); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly IEnumerator routine;
        readonly MonoBehaviour owner;
        internal bool done;
        object waitingOn;
        float resumeTime;
        int yieldFrame;

        internal Coroutine(IEnumerator routine, MonoBehaviour owner)
        {
            this.routine = routine;
            this.owner = owner;
        }

        internal bool Ready()
        {
            if (waitingOn is WaitForSeconds) return Time.time >= resumeTime;
            if (waitingOn is Coroutine inner) return inner.done;
            if (waitingOn is AsyncOperation operation) return operation.isDone;
            return Time.frameCount > yieldFrame;
        }

        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (System.Exception e) { Loop.Report(e); more = false; }
            if (!more)
            {
                done = true;
                owner.coroutines.Remove(this);
                return;
            }
            waitingOn = routine.Current;
            yieldFrame = Time.frameCount;
            if (waitingOn is WaitForSeconds wait) resumeTime = Time.time + wait.seconds;
        }
    }
}
