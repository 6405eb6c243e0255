// Stand-in for UnityEngine.Object: identity, the "fake null" of destroyed objects, Instantiate (deep copy of a
// GameObject hierarchy with field values; references into the template are remapped to the copy), Destroy (deferred
// to the end of the frame), DestroyImmediate and the FindObject(s)OfType lookups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        readonly int m_InstanceID = Interlocked.Increment(ref s_NextId);
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get => m_Name; set => m_Name = value; }
        public int GetInstanceID() => m_InstanceID;
        public override int GetHashCode() => m_InstanceID;
        public override string ToString() => IsAlive(this) ? name + " (" + GetType().FullName + ")" : "null";

        internal static bool IsAlive(Object o) => o is not null && !o.m_Destroyed;

        public override bool Equals(object other)
        {
            if (other is null || other is Object) return Same(this, (Object)other);
            return false;
        }
        static bool Same(Object a, Object b)
        {
            bool aNull = !IsAlive(a), bNull = !IsAlive(b);
            if (aNull && bNull) return true;
            if (aNull || bNull) return false;
            return ReferenceEquals(a, b);
        }
        public static bool operator ==(Object a, Object b) => Same(a, b);
        public static bool operator !=(Object a, Object b) => !Same(a, b);
        public static implicit operator bool(Object o) => IsAlive(o);

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            Engine.ScheduleDestroy(obj, Time.time + Math.Max(0f, t));
        }
        public static void DestroyImmediate(Object obj)
        {
            if (IsAlive(obj)) Engine.DestroyNow(obj);
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var list = new List<T>();
            foreach (var o in Engine.FindAll(typeof(T), includeInactive)) list.Add((T)o);
            return list.ToArray();
        }
        public static Object FindObjectOfType(Type type, bool includeInactive = false)
        {
            foreach (var o in Engine.FindAll(type, includeInactive)) return o;
            return null;
        }
        public static Object[] FindObjectsOfType(Type type, bool includeInactive = false) => new List<Object>(Engine.FindAll(type, includeInactive)).ToArray();

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, true, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
            => (T)Clone(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Clone(original, parent, true, position, rotation);

        static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot is null)
            {
                // Assets (textures, materials, ...): a field-by-field copy.
                var copy = (Object)NewInstance(original.GetType());
                new Cloner(new Dictionary<object, object>(ReferenceEqualityComparer.Instance)).CopyFields(original, copy, typeof(object));
                copy.m_Destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            var created = new List<GameObject>();
            GameObject root = CopyTree(srcRoot, map, pairs, created);
            root.name = srcRoot.name + "(Clone)";
            var cloner = new Cloner(map);
            foreach (var (src, dst) in pairs)
            {
                (src as ISerializationCallbackReceiver)?.OnBeforeSerialize();
                cloner.CopyFields(src, dst, typeof(Behaviour));
                if (src is Behaviour sb) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
                (dst as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            }
            Transform t = root.transform, st = srcRoot.transform;
            Vector3 worldPos = st.position; Quaternion worldRot = st.rotation;
            t.SetParentRaw(parent);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            else if (worldSpace) { t.position = worldPos; t.rotation = worldRot; }
            foreach (var go in created) Engine.Register(go);
            GameObject.UpdateActive(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs, List<GameObject> created)
        {
            var go = GameObject.Raw(src.name, src.transform.GetType());
            created.Add(go);
            go.m_ActiveSelf = src.m_ActiveSelf; go.tag = src.tag; go.layer = src.layer;
            map[src] = go; map[src.transform] = go.transform;
            go.transform.CopyLocalFrom(src.transform);
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = go.AttachNew(c.GetType());
                map[c] = nc; pairs.Add((c, nc));
            }
            foreach (var child in src.transform.m_Children)
            {
                var cc = CopyTree(child.gameObject, map, pairs, created);
                cc.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(cc.transform);
            }
            return go;
        }

        internal static object NewInstance(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        // Copies field values the way Unity's serializer clones a prefab: UnityEngine.Object references inside the copied
        // hierarchy are remapped, outside ones kept; lists, arrays, dictionaries and [Serializable] data are cloned.
        sealed class Cloner
        {
            readonly Dictionary<object, object> map;
            public Cloner(Dictionary<object, object> map) { this.map = map; }

            public void CopyFields(object src, object dst, Type stopAt)
            {
                for (Type t = src.GetType(); t != null && t != typeof(object) && t != stopAt && t != typeof(Behaviour)
                     && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    // Copies every instance field at each level, private and [NonSerialized] ones
                    // included, unlike Unity's Instantiate, which copies only serialized fields.
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (t == typeof(Object) && f.Name == nameof(m_InstanceID)) continue;
                        f.SetValue(dst, Value(f.GetValue(src)));
                    }
                }
            }

            object Value(object v)
            {
                if (v is null || v is string || v is Type || v.GetType().IsValueType) return v;
                if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
                if (map.TryGetValue(v, out var done)) return done;
                switch (v)
                {
                    // Plain C# delegates are copied here with their targets remapped, whereas
                    // Unity's serializer does not copy plain delegate fields into a clone.
                    case Delegate d: return RemapDelegate(d);
                    case Array a when a.GetType().GetElementType().IsValueType:
                        return map[v] = a.Clone();
                    case Array a:
                    {
                        var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                        map[v] = na;
                        for (int i = 0; i < a.Length; i++) na.SetValue(Value(a.GetValue(i)), i);
                        return na;
                    }
                }
                Type type = v.GetType();
                bool system = type.Namespace != null && type.Namespace.StartsWith("System");
                if (system && v is IList list && type.IsGenericType && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    var nl = (IList)Activator.CreateInstance(type);
                    map[v] = nl;
                    foreach (var e in list) nl.Add(Value(e));
                    return nl;
                }
                // Dictionaries are copied with their entries here, whereas Unity's serializer does
                // not serialize Dictionary fields.
                if (system && v is IDictionary dict && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    var nd = (IDictionary)Activator.CreateInstance(type);
                    map[v] = nd;
                    foreach (DictionaryEntry e in dict) nd[Value(e.Key)] = Value(e.Value);
                    return nd;
                }
                if (system || v is YieldInstruction || !Serializable(type)) return v;
                object copy = NewInstance(type);
                map[v] = copy;
                (v as ISerializationCallbackReceiver)?.OnBeforeSerialize();
                CopyFields(v, copy, typeof(object));
                (copy as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                return copy;
            }

            // [Serializable] on the type or a base type, or a Unity/TMP data class.
            static bool Serializable(Type type)
            {
                if (type.Namespace != null && (type.Namespace.StartsWith("UnityEngine") || type.Namespace.StartsWith("TMPro"))) return true;
                for (var t = type; t != null && t != typeof(object); t = t.BaseType) if (t.IsSerializable) return true;
                return false;
            }

            // A listener on a template part calls the copy's part, as a persistent call does; so does a lambda that
            // captured template parts (its closure is copied with them remapped).
            Delegate RemapDelegate(Delegate d)
            {
                Delegate result = null;
                foreach (var part in d.GetInvocationList())
                {
                    var p = part;
                    if (part.Target is Object o && map.TryGetValue(o, out var nt))
                        p = Delegate.CreateDelegate(part.GetType(), nt, part.Method);
                    else if (part.Target != null && part.Target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
                    {
                        if (!map.TryGetValue(part.Target, out var closure))
                        {
                            map[part.Target] = closure = RuntimeHelpers.GetUninitializedObject(part.Target.GetType());
                            foreach (var f in closure.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                                f.SetValue(closure, Value(f.GetValue(part.Target)));
                        }
                        p = Delegate.CreateDelegate(part.GetType(), closure, part.Method);
                    }
                    result = Delegate.Combine(result, p);
                }
                return result;
            }
        }
    }
}
