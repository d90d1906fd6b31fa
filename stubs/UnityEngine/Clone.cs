// Stand-in for Unity's Instantiate: copies the hierarchy and what Unity serializes, pointing inner references at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Clone
    {
        internal static Object Make(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects and components are copied, and any other object, such as a
            // Material, comes back as the very same instance, unlike Unity, which returns a new
            // copy of it.
            if (source == null) return original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Tree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.asset = false;
            if (parent != null) copy.transform.SetParent(parent, false);
            else if (copy.activeInHierarchy) Host.Activate(copy);
            return map[original];
        }

        static GameObject Tree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name);
            g.asset = true;
            g.tag = src.tag;
            g.activeSelfValue = src.activeSelfValue;
            Transform t = g.transform;
            t.localPosition = src.transform.localPosition;
            t.localScale = src.transform.localScale;
            t.localRotation = src.transform.localRotation;
            map[src] = g;
            map[src.transform] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                if (c is Behaviour) ((Behaviour)n).enabledValue = ((Behaviour)c).enabledValue;
                map[c] = n;
            }
            foreach (Transform child in src.transform.children.ToArray())
            {
                GameObject cg = Tree(child.gameObject, map);
                cg.asset = false;
                cg.transform.SetParent(t, false);
            }
            return g;
        }

        internal static IEnumerable<FieldInfo> Serialized(Type t)
        {
            for (; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Plain(f.FieldType))
                        yield return f;
        }

        internal static Type Element(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        static bool Plain(Type t)
        {
            Type e = Element(t);
            if (e != null) return Element(e) == null && Plain(e);
            // Fields of [Serializable] class types other than string and engine objects fail this
            // test, so a clone keeps its new instance's defaults for them, unlike Unity, which
            // copies them.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && !t.IsGenericType);
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            Object n;
            return o != null && map.TryGetValue(o, out n) ? n : v;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Serialized(from.GetType()))
            {
                object v = f.GetValue(from);
                IList list = v as IList;
                if (v == null && Element(f.FieldType) != null) list = Array.CreateInstance(Element(f.FieldType), 0);
                if (list != null)
                {
                    IList copy = f.FieldType.IsArray ? (IList)Array.CreateInstance(Element(f.FieldType), list.Count) : (IList)Activator.CreateInstance(f.FieldType);
                    for (int i = 0; i < list.Count; i++)
                        if (f.FieldType.IsArray) copy[i] = Remap(list[i], map); else copy.Add(Remap(list[i], map));
                    v = copy;
                }
                f.SetValue(to, Remap(v, map));
            }
        }
    }
}
