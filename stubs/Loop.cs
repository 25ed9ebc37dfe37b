// Stand-in for Unity's player loop (not the engine): messages, frame order, destroys and scene loads.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Loop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Exception> errors = new List<Exception>();
        internal static int suspended;
        static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingScene;
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        static float fixedTime;

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            errors.Add(e);
            Console.Error.WriteLine(e);
        }

        static MethodInfo Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length > found.GetParameters().Length)) found = m;
                if (found != null) break;
            }
            messages[(type, name)] = found;
            return found;
        }

        internal static bool Has(Behaviour b, string name) { return Message(b.GetType(), name) != null; }

        // Calls a message by name on one behaviour, whatever its access level.
        internal static void Call(Behaviour b, string name, object arg = null)
        {
            MethodInfo m = Message(b.GetType(), name);
            if (m == null) return;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is System.Collections.IEnumerator routine && b is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (Exception e) { Report(e); }
        }

        // Sends a message to the running behaviours of one object.
        internal static void Send(GameObject go, string name, object arg = null)
        {
            if (!go || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b && b.running && !b.destroyed) Call(b, name, arg);
        }

        // Brings each behaviour of the subtree in line with its object's activity: Awake the first
        // time the object is active, then OnEnable or OnDisable.
        internal static void Refresh(GameObject go)
        {
            if (suspended > 0 || go.destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is Behaviour b) || b.destroyed) continue;
                if (active && !b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                bool run = active && b.enabledValue && !b.destroyed;
                if (run && !b.running)
                {
                    b.running = true;
                    Call(b, "OnEnable");
                }
                else if (!run && b.running)
                {
                    b.running = false;
                    if (c is MonoBehaviour mb && !go.activeInHierarchy) mb.coroutines.Clear();
                    Call(b, "OnDisable");
                }
            }
            for (int i = 0; i < go.transform.childCount; i++) Refresh(go.transform.GetChild(i).gameObject);
        }

        internal static void Activate(GameObject root)
        {
            if (suspended > 0) return;
            Refresh(root);
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            destroys.Add((target, delay <= 0 ? float.NegativeInfinity : Time.time + delay));
        }

        internal static void DestroyNow(Object target)
        {
            if (target is null || target.destroyed) return;
            if (target is GameObject go)
            {
                for (int i = go.transform.childCount - 1; i >= 0; i--) DestroyNow(go.transform.GetChild(i).gameObject);
                foreach (Component c in go.components.ToArray()) RemoveComponent(c);
                go.transform.Detach();
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (target is Component c && !(c is Transform)) RemoveComponent(c);
            else if (!(target is Component)) target.destroyed = true;
        }

        static void RemoveComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.running)
                {
                    b.running = false;
                    Call(b, "OnDisable");
                }
                if (b.awoken) Call(b, "OnDestroy");
                behaviours.Remove(b);
                if (b is MonoBehaviour mb) mb.coroutines.Clear();
            }
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }

        static Behaviour[] Running()
        {
            var list = new List<Behaviour>();
            foreach (Behaviour b in behaviours) if (b.running) list.Add(b);
            return list.ToArray();
        }

        internal static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = Time.frameStep;
            Time.unscaledTime += Time.frameStep;
            Time.frameDeltaTime = Time.frameStep * Time.timeScale;
            Time.time += Time.frameDeltaTime;
            Input.BeginFrame();

            foreach (Behaviour b in Running())
                if (!b.started && b.running)
                {
                    b.started = true;
                    Call(b, "Start");
                }

            fixedTime += Time.frameDeltaTime;
            while (Time.timeScale > 0 && fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                foreach (Behaviour b in Running()) if (b.started && b.running) Call(b, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }

            foreach (Behaviour b in Running()) if (b.started && b.running) Call(b, "Update");

            foreach (Behaviour b in Running())
                if (b is MonoBehaviour mb && b.running)
                    foreach (Coroutine c in mb.coroutines.ToArray())
                        if (!c.done && mb.coroutines.Contains(c) && c.Ready()) c.Step();

            foreach (Behaviour b in Running()) if (b is NavMeshAgent agent && b.running) agent.Step(Time.deltaTime);

            foreach (Event e in Input.Events())
            {
                Event.current = e;
                foreach (Behaviour b in Running()) if (b.started && b.running && Has(b, "OnGUI")) Call(b, "OnGUI");
            }
            Event.current = null;

            foreach (var d in destroys.ToArray())
                if (d.due <= Time.time)
                {
                    destroys.Remove(d);
                    DestroyNow(d.target);
                }
            foreach (AsyncOperation op in operations.ToArray()) op.Tick();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadNow(scene);
            }
        }

        internal static void LoadNow(string scene)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keptOnLoad && !go.isAsset) DestroyNow(go);
            foreach (AsyncOperation op in operations) op.done = op.done || op.scene == scene;
            operations.RemoveAll(op => op.done);
            SceneManager.active = new Scene(scene);
            Build(Host.Builder(scene));
        }

        // Runs a scene builder the way a scene file loads: every object exists and holds its
        // fields before any Awake.
        internal static void Build(Action builder)
        {
            int before = objects.Count;
            suspended++;
            try { builder?.Invoke(); }
            catch (Exception e) { Report(e); }
            finally { suspended--; }
            foreach (GameObject go in objects.GetRange(before, objects.Count - before).ToArray()) Refresh(go);
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            destroys.Clear();
            operations.Clear();
            errors.Clear();
            pendingScene = null;
            fixedTime = 0;
            suspended = 0;
            Physics.Reset();
            Input.Reset();
            Time.Reset();
            Camera.current = null;
            SceneManager.active = new Scene("");
        }
    }
}
