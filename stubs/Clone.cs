// Stand-in for Unity's Object.Instantiate and its serialization copy: a plain implementation so the game runs without the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, bool hasPose, Vector3 position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).m_GameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(src, null, map, pairs);
            root.m_Name = src.m_Name + "(Clone)";
            root.m_Transform.localPosition = hasPose ? position : src.m_Transform.position;
            root.m_Transform.localRotation = hasPose ? rotation : src.m_Transform.rotation;
            foreach (var p in pairs) CopyFields(p.Key, p.Value, p.Key.GetType(), map);
            if (root.CanMessage)
                foreach (GameObject g in Engine.Subtree(root, true)) Engine.Wake(g);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = GameObject.Create(src.m_Name, src.m_Transform.GetType());
            if (parent != null) go.m_Transform.Link(parent);
            go.m_Active = src.m_Active;
            go.tag = src.tag;
            go.layer = src.layer;
            Transform s = src.m_Transform, t = go.m_Transform;
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            map[src] = go;
            map[s] = t;
            for (int i = 1; i < src.components.Count; i++)
            {
                Component c = src.components[i];
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in s.children) CloneTree(child.m_GameObject, t, map, pairs);
            return go;
        }

        // Copies the fields Unity would serialize: public or [SerializeField], not static/readonly/[NonSerialized],
        // of serializable types; walks base types (engine classes mark their own state with [SerializeField]).
        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    // Backing fields of auto-properties, whose names contain '<', are skipped here
                    // even when marked [field: SerializeField]. Unity serializes such a marked
                    // backing field. So in this stub the clone keeps the value its constructor
                    // gave that field.
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.Name.IndexOf('<') >= 0) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!Serializable(f.FieldType)) continue;
                    f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map));
                }
        }

        static bool IsEngineStruct(Type t) =>
            t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Rect);

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || IsEngineStruct(t) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (IsList(t)) return Element(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface
                && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        static bool Element(Type e) => !e.IsArray && !IsList(e) && Serializable(e);

        static object Copy(object v, Type declared, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || IsEngineStruct(t)) return v;
            if (v is Array a)
            {
                Type e = t.GetElementType();
                Array na = Array.CreateInstance(e, a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), e, map), i);
                return na;
            }
            if (IsList(t))
            {
                Type e = t.GetGenericArguments()[0];
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) nl.Add(Copy(x, e, map));
                return nl;
            }
            // Unity serializes a custom class as the field's declared type.
            object n = declared.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(declared, true) : RuntimeHelpers.GetUninitializedObject(declared);
            CopyFields(v, n, declared, map);
            return n;
        }
    }
}
