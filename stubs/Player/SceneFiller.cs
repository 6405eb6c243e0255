// Stand-in for the serialized part of a Unity scene: the project's scene (src/Scene.cs) creates its objects and
// joins what its jobs need on purpose; this fills every serialized reference field that is still empty, as an
// editor-made scene would: a field of a project component type gets the scene's component of that type (one is
// created when none exists), a widget or GameObject field gets a plain new child object of its own, and a
// serializable event, class, array or list that is still null gets an empty one. [HideInInspector] fields and
// asset fields (textures, sprites) stay as the scene left them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class SceneFiller
{
    const BindingFlags Fields = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    public static void Fill(GameObject root)
    {
        var done = new HashSet<Component>();
        bool more = true;
        while (more)
        {
            more = false;
            foreach (MonoBehaviour component in root.GetComponentsInChildren<MonoBehaviour>(true))
                if (IsProjectType(component.GetType()) && done.Add(component)) { FillFields(root, component); more = true; }
        }
    }

    static bool IsProjectType(Type type)
    {
        string space = type.Namespace ?? "";
        return !space.StartsWith("UnityEngine") && !space.StartsWith("TMPro");
    }

    static void FillFields(GameObject root, MonoBehaviour owner)
    {
        for (Type type = owner.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (FieldInfo field in type.GetFields(Fields | BindingFlags.DeclaredOnly))
            {
                if (field.IsInitOnly || field.IsNotSerialized || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    || field.IsDefined(typeof(HideInInspector)))
                    continue;
                if (!typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
                {
                    if (field.GetValue(owner) == null && Empty(field.FieldType) is object empty) field.SetValue(owner, empty);
                    continue;
                }
                if (field.GetValue(owner) is UnityEngine.Object current && current != null) continue;
                UnityEngine.Object value = Make(root, owner, field.Name, field.FieldType);
                if (value != null) field.SetValue(owner, value);
            }
    }

    static UnityEngine.Object Make(GameObject root, MonoBehaviour owner, string name, Type type)
    {
        if (type == typeof(GameObject)) return Child(owner, name).gameObject;
        if (type == typeof(Transform) || type == typeof(RectTransform)) return Child(owner, name);
        if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
        if (IsProjectType(type))
        {
            Component existing = root.GetComponentsInChildren(type, true).FirstOrDefault();
            if (existing != null) return existing;
            return new GameObject(type.Name, typeof(RectTransform)) { transform = { parent = root.transform } }.AddComponent(type);
        }
        if (type == typeof(Canvas)) return root.GetComponentInParent<Canvas>() ?? root.GetComponent<Canvas>();
        return Child(owner, name).gameObject.AddComponent(type);
    }

    // What Unity's serializer leaves in a null serialized field of a plain type: an empty string, array, list or object.
    static object Empty(Type type)
    {
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (type == typeof(string)) return "";
        if ( !type.IsClass || type.IsAbstract || !type.IsSerializable && !type.IsGenericType) return null;
        if (type.IsGenericType && type.GetGenericTypeDefinition() != typeof(List<>)) return null;
        return type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null;
    }

    static Transform Child(MonoBehaviour owner, string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(owner.transform, false);
        return go.transform;
    }
}
