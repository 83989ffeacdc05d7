// Stand-in only (not engine API): the frame loop the host drives, and the engine state it resets.
// Loop.Frame(dt) advances one frame by dt seconds of real time: fixed steps (FixedUpdate, then physics)
// of scaled time, Start for new scripts, Update, coroutines, LateUpdate, end-of-frame coroutines, then
// pending destroys and a pending scene load. Loop.Reset() starts a fresh run: no objects, time at 0,
// input released, prefs read back from their file (as a new start of the game would).
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;

namespace UnityStandIn
{
    public static class Loop
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static float fixedAccumulator;

        /// <summary>Exceptions thrown by scripts during engine calls; the engine logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Raised by Reset, so that other stand-ins (services) can clear their own state.</summary>
        public static event Action OnReset;

        /// <summary>A prefab (an asset, not a scene object): no messages, not found by searches;
        /// Instantiate makes live copies. Its children are made the same way and parented to it.</summary>
        public static GameObject Prefab(string name) { return new GameObject(name, true); }

        internal static void Register(GameObject go) { scene.Add(go); }
        internal static GameObject[] SceneObjects() { scene.RemoveAll(g => g.destroyed); return scene.ToArray(); }

        internal static void ReportException(Exception ex, Component c, string message)
        {
            Errors.Add(ex);
            Console.Error.WriteLine("Exception in " + c.GetType().Name + "." + message + " on '" + c.name + "': " + ex);
        }

        public static void Reset()
        {
            foreach (GameObject go in SceneObjects())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;   // stale static instances compare null
            }
            scene.Clear();
            destroys.Clear();
            Coroutines.Clear();
            Physics.Clear();
            Errors.Clear();
            fixedAccumulator = 0f;
            Time.Reset();
            Input.ResetState();
            Screen.ResetState();
            Application.quitRequested = false;
            PlayerPrefs.Reload();
            SceneManager.Reset();
            OnReset?.Invoke();
        }

        /// <summary>Runs frames of dt seconds each until `seconds` of real time have passed.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            int n = Mathf.Max(1, Mathf.RoundToInt(seconds / dt));
            for (int i = 0; i < n; i++) Frame(dt);
        }

        public static void Frames(int count, float dt = 1f / 60f)
        {
            for (int i = 0; i < count; i++) Frame(dt);
        }

        public static void Frame(float dt = 1f / 60f)
        {
            Input.BeginFrame();
            Time.frameCount++;
            Time.unscaledDelta = dt;
            Time.realtimeSinceStartup += dt;
            Time.unscaledTime += dt;
            float scaled = dt * Time.timeScale;
            Time.frameDelta = scaled;
            Time.smoothDelta = Time.smoothDelta == 0f ? scaled : Mathf.Lerp(Time.smoothDelta, scaled, 0.2f);

            RunStarts();
            if (Time.timeScale > 0f)
            {
                fixedAccumulator += scaled;
                while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    Time.fixedTime += Time.fixedDeltaTime;
                    Broadcast("FixedUpdate");
                    Physics.Step(Time.fixedDeltaTime);
                    Time.inFixedStep = false;
                }
            }
            Time.time += scaled;

            RunStarts();
            Broadcast("Update");
            Coroutines.Tick(false);
            Broadcast("LateUpdate");
            Coroutines.Tick(true);
            ProcessDestroys();
            SceneManager.ProcessPending();
        }

        static void RunStarts()
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour b && !b.started && b.enabledState && !b.destroyed)
                    {
                        b.started = true;
                        Messages.Send(b, "Start");
                    }
            }
        }

        static void Broadcast(string message)
        {
            foreach (GameObject go in SceneObjects())
            {
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.started && b.enabledState && !b.destroyed && go.activeInHierarchy)
                        Messages.Send(b, message);
            }
        }

        /// <summary>Brings the components of go and its children up to date with their activation:
        /// Awake once when first active, OnEnable/OnDisable as they become enabled or not.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (active && !c.awoken)
                {
                    c.awoken = true;
                    if (c is MonoBehaviour) Messages.Send(c, "Awake");
                    if (!go.activeInHierarchy) { active = false; }
                }
                bool shouldEnable = active && (!(c is Behaviour b) || b.enabled) && go.activeInHierarchy;
                if (shouldEnable != c.enabledState)
                {
                    c.enabledState = shouldEnable;
                    if (c is MonoBehaviour)
                    {
                        if (!shouldEnable) Coroutines.StopInactive(c as MonoBehaviour);
                        Messages.Send(c, shouldEnable ? "OnEnable" : "OnDisable");
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj.destroyPending && delay > 0f) return;
            if (delay <= 0f) obj.destroyPending = true;
            destroys.Add((obj, Time.time + delay));
        }

        static void ProcessDestroys()
        {
            var due = destroys.FindAll(d => d.at <= Time.time + 1e-6f);
            destroys.RemoveAll(d => d.at <= Time.time + 1e-6f);
            foreach (var d in due) if (!d.obj.destroyed) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go) DestroyTree(go, true);
            else if (obj is Component c)
            {
                if (c is Transform t) { DestroyTree(t.gameObject, true); return; }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go, bool detach)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject, false);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            go.destroyed = true;
            if (detach) go.transform.DetachFromParent();
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                if (c.enabledState) { c.enabledState = false; Messages.Send(c, "OnDisable"); }
                if (c.awoken) Messages.Send(c, "OnDestroy");
            }
            c.enabledState = false;
            c.destroyed = true;
        }

        /// <summary>Scene change: destroys every object not kept by DontDestroyOnLoad.</summary>
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in SceneObjects())
                if (go.transform.parent == null && !go.keptOnLoad) DestroyTree(go, true);
            destroys.RemoveAll(d => d.obj.destroyed);
        }
    }
}
