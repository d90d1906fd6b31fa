// Stand-in for the Unity player loop: the host API that stubs/Player and the tests share (start, frames, input, find).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 30f;
        internal static List<GameObject> all = new List<GameObject>();
        internal static HashSet<Object> pendingDestroy = new HashSet<Object>();
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static bool QuitRequested;
        public static List<string> Log = new List<string>();
        public static List<string> Errors = new List<string>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static void Start(int width, int height, string prefsPath)
        {
            foreach (GameObject g in all.ToList()) DestroyNow(g);
            all.Clear();
            pendingDestroy.Clear();
            Resources.cache.Clear();
            Screen.width = width;
            Screen.height = height;
            Time.time = 0;
            QuitRequested = false;
            Log.Clear();
            Errors.Clear();
            PlayerPrefs.Open(prefsPath);
        }

        public static GameObject LoadMain()
        {
            return (GameObject)Object.Instantiate(Resources.Load("Main"));
        }

        public static List<GameObject> Roots
        {
            get { return all.Where(g => !g.destroyed && !g.asset && g.transform.parent == null).ToList(); }
        }

        static List<Behaviour> Live()
        {
            return Roots.SelectMany(r => r.GetComponentsInChildren<Behaviour>()).ToList();
        }

        public static void Step()
        {
            // Every frame advances game time by exactly FrameTime, whatever the real time, unlike
            // Unity, where deltaTime follows the measured length of each frame.
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            for (int pass = 0; pass < 10; pass++)
            {
                List<Behaviour> toStart = Live().Where(b => b.awoken && !b.started && b.enabledValue).ToList();
                if (toStart.Count == 0) break;
                foreach (Behaviour b in toStart)
                {
                    if (b.started || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    Invoke(b, "Start", null);
                }
            }
            foreach (Behaviour b in Live())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Invoke(b, "Update", null);
            Input.escape = false;
            foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
        }

        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f; t += FrameTime) Step();
        }

        public static void Back()
        {
            Input.escape = true;
            Step();
        }

        static string PathOf(GameObject g)
        {
            return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;
        }

        public static GameObject Find(string nameOrTail)
        {
            for (int i = all.Count - 1; i >= 0; i--)
            {
                GameObject g = all[i];
                if (!g.destroyed && g.activeInHierarchy && ("/" + PathOf(g)).EndsWith("/" + nameOrTail)) return g;
            }
            return null;
        }

        static GameObject Target(object nameOrGo)
        {
            GameObject g = nameOrGo as GameObject ?? Find((string)nameOrGo);
            if (g == null) throw new ArgumentException("no active object " + nameOrGo);
            return g;
        }

        public static bool Tap(object nameOrGo)
        {
            GameObject g = Target(nameOrGo);
            Collider2D col = g.GetComponent<Collider2D>();
            if (col != null && !col.enabled) return false;
            g.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            g.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            g.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
            return true;
        }
        public static void Press(object nameOrGo) { Target(nameOrGo).SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver); }
        public static void Release(object nameOrGo) { Target(nameOrGo).SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver); }

        internal static void Invoke(Component c, string method, object arg)
        {
            Type t = c.GetType();
            string key = t.FullName + ":" + method;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type s = t; s != null && m == null; s = s.BaseType)
                    m = s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                // A Start or message handler that returns IEnumerator is only called, and its
                // enumerator is dropped, so none of its body runs, unlike Unity, which runs such a
                // Start as a coroutine.
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException.ToString());
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Activate(GameObject root)
        {
            foreach (GameObject g in root.Subtree(false).ToList())
                foreach (Component c in g.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b == null || b.destroyed || b.awoken || !g.activeInHierarchy) continue;
                    b.awoken = true;
                    Invoke(b, "Awake", null);
                    if (b.enabledValue && !b.destroyed) Invoke(b, "OnEnable", null);
                }
            foreach (GameObject g in root.Subtree(false).ToList())
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
                    if (b.awoken && b.wasDisabled && b.enabledValue) { b.wasDisabled = false; Invoke(b, "OnEnable", null); }
        }

        internal static void Deactivate(GameObject root, bool wasActive)
        {
            if (!wasActive) return;
            foreach (GameObject g in root.Subtree(false).ToList())
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
                    if (b.awoken && b.enabledValue) { b.wasDisabled = true; Invoke(b, "OnDisable", null); }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            GameObject g = o as GameObject;
            if (g != null)
            {
                foreach (Transform c in g.transform.children.ToArray()) DestroyNow(c.gameObject);
                foreach (Component c in g.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    // OnDestroy is sent without an OnDisable first, unlike Unity, which disables
                    // active, enabled behaviours before destroying them.
                    if (b != null && b.awoken) Invoke(b, "OnDestroy", null);
                    c.destroyed = true;
                }
                g.destroyed = true;
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                all.Remove(g);
                return;
            }
            Component comp = o as Component;
            if (comp != null)
            {
                if (comp is Behaviour && ((Behaviour)comp).awoken) Invoke(comp, "OnDestroy", null);
                comp.gameObject.components.Remove(comp);
            }
            o.destroyed = true;
        }
    }
}
