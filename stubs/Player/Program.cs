// Stand-in for the Unity player: loads the main layout at a screen size, runs frames and feeds typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        int width = args.Length > 1 ? int.Parse(args[0]) : 640, height = args.Length > 1 ? int.Parse(args[1]) : 1136;
        string prefs = args.Length > 2 ? args[2] : args.Length == 1 ? args[0] : "player-prefs.txt";
        Host.Start(width, height, prefs);
        Host.LoadMain();
        Host.Wait(1);
        Console.WriteLine("ready " + width + "x" + height + "; commands: tap|press|release NAME, wait SECONDS, back, show [NAME], call Type.Method args, quit");
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string arg = words.Length > 1 ? words[1].Trim() : null;
            try
            {
                switch (words[0])
                {
                    case "tap": if (!Host.Tap(arg)) Console.WriteLine("no tap: collider off"); break;
                    case "press": Host.Press(arg); break;
                    case "release": Host.Release(arg); break;
                    case "wait": Host.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                    case "back": Host.Back(); break;
                    case "show": Show(arg); break;
                    case "call": Call(arg); break;
                    case "quit": return 0;
                    case "": break;
                    default: Console.WriteLine("unknown command " + words[0]); break;
                }
                Host.Step();
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        Console.WriteLine(Host.QuitRequested ? "the game quit" : "end of input");
        return 0;
    }

    static void Show(string name)
    {
        var roots = name == null ? Host.Roots : new[] { Host.Find(name) }.ToList();
        if (roots[0] == null) throw new ArgumentException("no active object " + name);
        foreach (GameObject r in roots) Show(r, 0);
    }

    static void Show(GameObject g, int depth)
    {
        if (!g.activeInHierarchy) return;
        var sb = new StringBuilder(new string(' ', depth * 2) + g.name);
        UILabel label = g.GetComponent<UILabel>();
        UISprite sprite = g.GetComponent<UISprite>();
        UIWidget widget = g.GetComponent<UIWidget>();
        if (label != null) sb.Append(" text=\"" + label.text + "\"");
        if (sprite != null) sb.Append(" sprite=" + sprite.spriteName);
        if (widget != null)
        {
            if (widget.color != Color.white) sb.Append(" color=" + widget.color);
            if (widget.alpha != 1) sb.Append(" alpha=" + widget.alpha.ToString("0.##", CultureInfo.InvariantCulture));
        }
        Console.WriteLine(sb);
        foreach (Transform c in g.transform) Show(c.gameObject, depth + 1);
    }

    static void Call(string text)
    {
        string[] parts = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int dot = parts[0].LastIndexOf('.');
        Type type = typeof(uiRoot).Assembly.GetTypes().First(t => t.Name == parts[0].Substring(0, dot));
        MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
            .First(x => x.Name == parts[0].Substring(dot + 1) && x.GetParameters().Length == parts.Length - 1);
        object[] values = m.GetParameters().Select((p, i) => Convert.ChangeType(parts[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        object result = m.Invoke(null, values);
        if (m.ReturnType != typeof(void)) Console.WriteLine("-> " + result);
    }
}
