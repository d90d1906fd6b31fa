// Stand-in for Unity's Resources and asset types: layouts become prefabs, text files TextAssets, other assets blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes;
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            // Each requested type is cached apart, so one text file loaded as Object and again as
            // TextAsset gives two different instances, unlike Unity, which returns the same asset.
            string key = path + "|" + type.Name;
            Object o;
            if (cache.TryGetValue(key, out o)) return o;
            string dir = Path.Combine(Host.ResourcesPath, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            string ext = Path.GetExtension(file);
            if (ext == ".prefab") o = Layout.Read(file);
            else if (type == typeof(Object) || type == typeof(TextAsset)) o = new TextAsset { bytes = File.ReadAllBytes(file) };
            else o = Placeholder(path, type);
            if (o != null) o.name = Path.GetFileNameWithoutExtension(file);
            cache[key] = o;
            return type.IsInstanceOfType(o) ? o : null;
        }

        internal static Object Placeholder(string path, Type type)
        {
            string key = path + "|" + type.Name;
            Object o;
            if (!cache.TryGetValue(key, out o) && !type.IsAbstract && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                o = (Object)Activator.CreateInstance(type, true);
                o.name = Path.GetFileName(path);
                cache[key] = o;
            }
            return o;
        }
    }

    static class Layout
    {
        static Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Type TypeOf(string name)
        {
            Type t;
            if (!types.TryGetValue(name, out t))
            {
                Assembly.Load("Game");
                types[name] = t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
            }
            if (t == null) throw new Exception("layout: no component " + name);
            return t;
        }

        internal static GameObject Read(string file)
        {
            var stack = new List<GameObject>();
            GameObject root = null;
            var sets = new List<Action>();
            foreach (string raw in File.ReadAllLines(file))
            {
                if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
                int depth = (raw.Length - raw.TrimStart().Length) / 2;
                string line = raw.Trim();
                int colon = line.IndexOf(':');
                GameObject g = new GameObject(colon < 0 ? line : line.Substring(0, colon).Trim());
                if (depth == 0)
                {
                    if (root == null) { root = g; g.asset = true; stack.Clear(); }
                    else g.transform.SetParent(root.transform, false);
                    if (g != root) depth = 1;
                }
                else g.transform.SetParent(stack[depth - 1].transform, false);
                if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(g);
                if (colon < 0) continue;
                foreach (string token in Tokens(line.Substring(colon + 1)))
                {
                    int eq = token.IndexOf('=');
                    if (eq < 0) { g.Attach((Component)Activator.CreateInstance(TypeOf(token), true)); continue; }
                    string member = token.Substring(0, eq), value = token.Substring(eq + 1);
                    GameObject target = g;
                    sets.Add(() => Set(target, member, value));
                }
            }
            foreach (Action a in sets) a();
            foreach (GameObject g in root.Subtree(true).ToList())
                foreach (Component c in g.components.ToList()) Join(c);
            return root;
        }

        static IEnumerable<string> Tokens(string s)
        {
            var sb = new StringBuilder();
            bool quoted = false;
            foreach (char ch in s + " ")
            {
                if (ch == '"') quoted = !quoted;
                if (char.IsWhiteSpace(ch) && !quoted)
                {
                    if (sb.Length > 0) yield return sb.ToString();
                    sb.Clear();
                }
                else sb.Append(ch);
            }
        }

        static void Set(GameObject g, string member, string value)
        {
            if (member == "active") { g.activeSelfValue = bool.Parse(value); return; }
            if (member == "tag") { g.tag = value; return; }
            foreach (Component c in g.components)
            {
                FieldInfo f = c.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
                for (Type t = c.GetType(); f == null && t != null; t = t.BaseType)
                    f = t.GetField(member, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(c, Convert(value, f.FieldType)); return; }
                PropertyInfo p = c.GetType().GetProperty(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (p != null && p.CanWrite) { p.SetValue(c, Convert(value, p.PropertyType)); return; }
            }
            throw new Exception("layout: no member " + member + " on " + g.name);
        }

        static object Convert(string v, Type t)
        {
            if (v.StartsWith("\"")) v = v.Substring(1, v.Length - 2);
            Type e = Clone.Element(t);
            if (e != null)
            {
                var items = v.Split(',').Select(x => Convert(x, e)).ToList();
                IList list = t.IsArray ? (IList)Array.CreateInstance(e, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++) if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
                return list;
            }
            if (v.StartsWith("@")) return Resources.Load(v.Substring(1), t) ?? Resources.Placeholder(v.Substring(1), t);
            if (t == typeof(string)) return v;
            if (t.IsEnum) return Enum.Parse(t, v);
            if (t == typeof(bool)) return bool.Parse(v);
            float[] n = v.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            if (t == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            if (t == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n[2]);
            return System.Convert.ChangeType(n[0], t, CultureInfo.InvariantCulture);
        }

        static void Join(Component c)
        {
            foreach (FieldInfo f in Clone.Serialized(c.GetType()))
            {
                Type e = Clone.Element(f.FieldType) ?? f.FieldType;
                if (!typeof(Component).IsAssignableFrom(e) && e != typeof(GameObject)) continue;
                object v = f.GetValue(c);
                if (v is Object ? (Object)v != null : v is IList ? ((IList)v).Count > 0 : v != null) continue;
                // An empty reference field is filled from the nearest descendant named like the
                // field, or for arrays and lists from that descendant's children, unlike Unity,
                // which leaves references the asset did not store as null.
                GameObject node = Nearest(c.gameObject, f.Name);
                if (node == null && e != f.FieldType && v == null) f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(e, 0) : Activator.CreateInstance(f.FieldType));
                if (node == null) continue;
                if (e == f.FieldType) { f.SetValue(c, Pick(node, e)); continue; }
                var items = node.transform.children.Select(x => Pick(x.gameObject, e)).ToList();
                IList list = f.FieldType.IsArray ? (IList)Array.CreateInstance(e, items.Count) : (IList)Activator.CreateInstance(f.FieldType);
                for (int i = 0; i < items.Count; i++) if (f.FieldType.IsArray) list[i] = items[i]; else list.Add(items[i]);
                f.SetValue(c, list);
            }
        }

        static object Pick(GameObject g, Type t) { return t == typeof(GameObject) ? (object)g : g.GetComponent(t); }

        static GameObject Nearest(GameObject from, string name)
        {
            var queue = new Queue<Transform>(from.transform.children);
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                if (t.name == name) return t.gameObject;
                foreach (Transform c in t.children) queue.Enqueue(c);
            }
            return null;
        }
    }
}
