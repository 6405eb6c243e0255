// Stand-in for UnityEngine.GameObject, Component, Behaviour and MonoBehaviour: the component list, activation
// (Awake/OnEnable/OnDisable through the hierarchy), the GetComponent family, coroutines and Invoke by method name.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Registered;
        internal bool m_Applied; // Awake/OnEnable have been sent for the current "active in hierarchy" state
        Transform m_Transform;

        /// <summary>
        /// Any string is accepted here, unlike Unity, where setting a tag that is not defined in
        /// the project throws.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept, unlike Unity, which accepts only layers 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AttachNew(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            Engine.Register(this);
            m_Applied = true;
            foreach (var t in components) AddComponent(t);
        }
        GameObject(Type transformType, string name)
        {
            this.name = name;
            AttachNew(transformType);
        }
        // A bare object for Instantiate: not registered, no messages sent yet.
        internal static GameObject Raw(string name, Type transformType) => new GameObject(transformType, name);

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && (m_Transform.m_Parent is null || m_Transform.m_Parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            UpdateActive(this);
        }

        // Sends Awake/OnEnable or OnDisable where the "active in hierarchy" state of go or its children changed.
        internal static void UpdateActive(GameObject go)
        {
            bool now = go.m_Registered && !go.m_Destroyed && go.activeInHierarchy;
            if (now == go.m_Applied) return;
            go.m_Applied = now;
            foreach (var c in go.m_Components.ToArray())
            {
                if (go.m_Applied != now) break;
                if (c is Behaviour b) { if (now) b.Activate(); else b.Deactivate(); }
            }
            foreach (var child in go.m_Transform.m_Children.ToArray()) UpdateActive(child.gameObject);
        }

        internal Component AttachNew(Type type)
        {
            var prev = Component.s_Attaching;
            Component.s_Attaching = this;
            try
            {
                var c = (Component)NewInstance(type);
                c.m_GameObject = this;
                m_Components.Add(c);
                if (c is Transform t) m_Transform = t;
                return c;
            }
            finally { Component.s_Attaching = prev; }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_Transform is RectTransform)) return ReplaceTransform();
                return type.IsInstanceOfType(m_Transform) ? m_Transform : null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (rt != null && GetComponent(rt) is null) AddComponent(rt);
            var comp = AttachNew(type);
            if (m_Registered) Engine.RegisterComponent(comp);
            if (m_Applied && comp is Behaviour b) b.Activate();
            return comp;
        }

        Component ReplaceTransform()
        {
            var old = m_Transform;
            var rt = (RectTransform)NewInstance(typeof(RectTransform));
            rt.m_GameObject = this;
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent is not null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            foreach (var c in old.m_Children) { c.m_Parent = rt; rt.m_Children.Add(c); }
            rt.localRotation = old.localRotation; rt.localScale = old.localScale; rt.localPosition = old.localPosition;
            old.m_Destroyed = true;
            return rt;
        }

        // ---- GetComponent family ----
        public T GetComponent<T>()
        {
            foreach (var c in m_Components) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components) if (c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list, true);
            return list.Count > 0 ? list[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list, false);
            return list.ToArray();
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(this, includeInactive, list, false);
            return list.FindAll(type.IsInstanceOfType).ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> result, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.m_Components)
                if (c is T t) { result.Add(t); if (firstOnly) return; }
            foreach (var child in go.m_Transform.m_Children)
            {
                Collect(child.gameObject, includeInactive, result, firstOnly);
                if (firstOnly && result.Count > 0) return;
            }
        }
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = m_Transform; t is not null; t = t.m_Parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                foreach (var c in t.gameObject.m_Components) if (c is T r) return r;
            }
            return default;
        }

        // Finds an active GameObject by name, or by path "root/child/..." when the name contains '/'.
        public static GameObject Find(string name)
        {
            foreach (var go in Engine.FindAll(typeof(GameObject), false))
            {
                var g = (GameObject)go;
                if (name.IndexOf('/') < 0) { if (g.name == name) return g; continue; }
                var path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                if (g.m_Transform.m_Parent is not null || (slash >= 0 ? path.Substring(0, slash) : path) != g.name) continue;
                var found = slash < 0 ? g.m_Transform : g.m_Transform.Find(path.Substring(slash + 1));
                if (found is not null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [ThreadStatic] internal static GameObject s_Attaching;
        internal GameObject m_GameObject;

        public Component() { m_GameObject = s_Attaching; }

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;
        public override string name
        {
            get => m_GameObject?.name;
            set { if (m_GameObject is not null) m_GameObject.name = value; }
        }
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        /// <summary>
        /// Only compares the strings, so an undefined tag just gives false; Unity also logs an
        /// error when the tag is not defined.
        /// </summary>
        public bool CompareTag(string tag) => m_GameObject.tag == tag;

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => m_GameObject.GetComponentsInChildren(type, includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true, m_Awakened, m_EnableSent, m_Started;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Destroyed || m_GameObject is null || !m_GameObject.m_Applied || !m_Awakened) return;
                if (value && !m_EnableSent) { m_EnableSent = true; Engine.Send(this, "OnEnable"); }
                else if (!value && m_EnableSent) { m_EnableSent = false; Engine.Send(this, "OnDisable"); }
            }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject is not null && m_GameObject.activeInHierarchy;

        internal void Activate()
        {
            if (!m_Awakened) { m_Awakened = true; Engine.Send(this, "Awake"); }
            if (m_Enabled && !m_EnableSent && !m_Destroyed && m_GameObject.m_Applied) { m_EnableSent = true; Engine.Send(this, "OnEnable"); }
        }
        internal void Deactivate()
        {
            if (m_EnableSent) { m_EnableSent = false; Engine.Send(this, "OnDisable"); }
            if (this is MonoBehaviour mb) CoroutineRunner.StopAll(mb);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine is null) throw new NullReferenceException("routine is null");
            return CanStart() ? CoroutineRunner.Start(this, routine, null) : null;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            if (!CanStart()) return null;
            var m = Engine.FindMethod(GetType(), methodName, value is null ? 0 : 1) ?? Engine.FindMethod(GetType(), methodName, 1);
            if (m is null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return CoroutineRunner.Start(this, routine, methodName);
        }
        bool CanStart()
        {
            if (m_GameObject is not null && m_GameObject.activeInHierarchy && !m_Destroyed) return true;
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return false;
        }
        public void StopCoroutine(IEnumerator routine) => CoroutineRunner.Stop(this, c => ReferenceEquals(c.m_Root, routine));
        public void StopCoroutine(Coroutine routine) => CoroutineRunner.Stop(this, c => ReferenceEquals(c, routine));
        public void StopCoroutine(string methodName) => CoroutineRunner.Stop(this, c => c.m_MethodName == methodName);
        public void StopAllCoroutines() => CoroutineRunner.StopAll(this);

        public void Invoke(string methodName, float time) => CoroutineRunner.Invoke(this, methodName, time);
        public void CancelInvoke() => CoroutineRunner.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => CoroutineRunner.CancelInvoke(this, methodName);
    }
}

namespace UnityEngine
{
    // Data assets: CreateInstance runs Awake and OnEnable like Unity.
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)NewInstance(type);
            so.name = "";
            foreach (var message in new[] { "Awake", "OnEnable" })
            {
                var m = Engine.FindMethod(type, message, 0);
                if (m != null) Engine.Call(m, so, null);
            }
            return so;
        }
    }
}
