// Stand-in for Unity's player loop and UnityEngine.Time. Engine.RunFrame runs one frame in Unity's order with a fixed
// simulated step (Time.deltaTime = 1/60 s), so waits are deterministic and cost no real time. Unity messages are found
// by name via reflection (public or private, most derived first); an exception in one is logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameStep = 1f / 60f;
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        static readonly List<(Object obj, float due)> s_PendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static float s_FixedAccum;
        static bool s_Quit;

        // Where dialogs read their answers (the player's input).
        public static TextReader In { get; set; } = Console.In;

        // Prints the prompt to stdout and reads the next input line (null at the end of input).
        public static string ReadLine(string prompt)
        {
            if (prompt != null) Console.WriteLine(prompt);
            return In.ReadLine();
        }

        // Set by Application.Quit; the first time it becomes true, OnApplicationQuit is sent to active behaviours.
        public static bool QuitRequested
        {
            get => s_Quit;
            set
            {
                bool first = value && !s_Quit;
                s_Quit = value;
                if (first)
                    for (int i = 0; i < s_Behaviours.Count; i++)
                        if (s_Behaviours[i].m_EnableSent && !s_Behaviours[i].m_Destroyed) Send(s_Behaviours[i], "OnApplicationQuit");
            }
        }

        // True while a coroutine runs (one paused on WaitForSeconds aside), an Invoke or a deferred Destroy is pending.
        public static bool Busy => CoroutineRunner.Busy || s_PendingDestroy.Count > 0;

        public static void RunFrame()
        {
            BeginFrame();
            EndFrame();
        }

        // A frame up to its FixedUpdate; the player handles an input command between this and EndFrame.
        public static void BeginFrame()
        {
            StartPending();
            s_FixedAccum += Time.deltaTime;
            // Runs at least one FixedUpdate every frame, unlike Unity, where a frame shorter than
            // fixedDeltaTime gets none. With the defaults, deltaTime is 1/60 ≈ 0.0167 and
            // fixedDeltaTime is 0.02, so the sum never reaches 0.02. Steps is therefore always 1
            // and the leftover clamps to 0. That gives 60 fixed steps per simulated second where
            // Unity would run 50.
            int steps = Math.Max(1, (int)(s_FixedAccum / Time.fixedDeltaTime));
            s_FixedAccum = Math.Max(0f, s_FixedAccum - steps * Time.fixedDeltaTime);
            for (int i = 0; i < steps; i++) Broadcast("FixedUpdate");
        }

        // The rest of the frame: Update, invokes and coroutines, LateUpdate, then what was destroyed in it goes.
        public static void EndFrame()
        {
            Broadcast("Update");
            CoroutineRunner.RunInvokes();
            CoroutineRunner.Resume(false);
            Broadcast("LateUpdate");
            CoroutineRunner.Resume(true);
            ProcessDestroys();
            Input.NextFrame();
            Time.Advance(FrameStep);
        }

        // Disables (OnDisable, so static event handlers are let go) and forgets every object (they compare equal to null
        // afterwards), coroutine, invoke and the clock.
        public static void Reset()
        {
            foreach (var b in s_Behaviours.ToArray()) if (!b.m_Destroyed) b.Deactivate();
            foreach (var go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (var c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear(); s_Behaviours.Clear(); s_PendingDestroy.Clear();
            CoroutineRunner.Clear();
            Time.Reset();
            Screen.Reset();
            s_FixedAccum = 0f; s_Quit = false;
        }

        static void StartPending()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                for (int i = 0; i < s_Behaviours.Count; i++)
                {
                    var b = s_Behaviours[i];
                    if (b.m_Started || !b.m_EnableSent || b.m_Destroyed) continue;
                    b.m_Started = true; any = true;
                    if (Send(b, "Start") is IEnumerator e && b is MonoBehaviour mb && mb.isActiveAndEnabled) mb.StartCoroutine(e);
                }
                if (!any) break;
            }
        }

        static void Broadcast(string message)
        {
            for (int i = 0; i < s_Behaviours.Count; i++)
            {
                var b = s_Behaviours[i];
                if (b.m_Started && b.m_EnableSent && !b.m_Destroyed) Send(b, message);
            }
        }

        internal static void Register(GameObject go)
        {
            if (go.m_Registered) return;
            go.m_Registered = true;
            s_Objects.Add(go);
            foreach (var c in go.m_Components) RegisterComponent(c);
        }
        internal static void RegisterComponent(Component c)
        {
            if (c is Behaviour b) s_Behaviours.Add(b);
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (var go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.m_Components.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (s_Methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && !m.IsAbstract && m.GetParameters().Length == parameterCount) { found = m; break; }
                if (found != null) break;
            }
            return s_Methods[key] = found;
        }

        internal static object Send(Behaviour b, string message)
        {
            var m = FindMethod(b.GetType(), message, 0);
            return m == null ? null : Call(m, b, null);
        }
        internal static object Call(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float due) => s_PendingDestroy.Add((obj, due));

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                var due = s_PendingDestroy.FindAll(p => p.due <= Time.time + 1e-5f);
                if (due.Count == 0) break;
                s_PendingDestroy.RemoveAll(p => p.due <= Time.time + 1e-5f);
                foreach (var p in due) if (Object.IsAlive(p.obj)) DestroyNow(p.obj);
            }
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Objects.RemoveAll(g => g.m_Destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                {
                    var all = new List<GameObject>();
                    Subtree(go, all);
                    foreach (var g in all)
                    {
                        if (!g.m_Applied) continue;
                        g.m_Applied = false;
                        foreach (var c in g.m_Components.ToArray()) (c as Behaviour)?.Deactivate();
                    }
                    foreach (var g in all)
                        foreach (var c in g.m_Components.ToArray())
                            if (c is Behaviour b && b.m_Awakened) Send(b, "OnDestroy");
                    go.transform.m_Parent?.m_Children.Remove(go.transform);
                    foreach (var g in all)
                    {
                        g.m_Destroyed = true;
                        foreach (var c in g.m_Components) { c.m_Destroyed = true; if (c is MonoBehaviour mb) CoroutineRunner.Forget(mb); }
                    }
                    break;
                }
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                {
                    if (c is Behaviour b)
                    {
                        b.Deactivate();
                        if (b.m_Awakened) Send(b, "OnDestroy");
                    }
                    c.gameObject.m_Components.Remove(c);
                    c.m_Destroyed = true;
                    if (c is MonoBehaviour mb) CoroutineRunner.Forget(mb);
                    break;
                }
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void Subtree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var c in go.transform.m_Children) Subtree(c.gameObject, all);
        }
    }

    public static class Time
    {
        public static int frameCount { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// This is a fixed 1/60 s scaled by timeScale, unlike Unity, which measures the time since
        /// the last frame; timeScale 0.5 gives 1/120 s on every frame.
        /// </summary>
        public static float deltaTime => Engine.FrameStep * timeScale;

        internal static void Advance(float dt)
        {
            frameCount++;
            time += dt * timeScale;
            unscaledTime += dt;
            // realtimeSinceStartup advances by the simulated step rather than the wall clock as in
            // Unity, so it reads about 1 after 60 frames however long they really took.
            realtimeSinceStartup += dt;
        }
        internal static void Reset()
        {
            frameCount = 0; time = 0f; unscaledTime = 0f; realtimeSinceStartup = 0f; timeScale = 1f; fixedDeltaTime = 0.02f;
        }
    }
}
