// The host's part: starts the game on HomeScene, then takes typed commands, one a line (see README).
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Fills SceneManager.loaders with one builder per scene name.
        Scenes.Register();
        string loaded = null;
        // ToList takes the keys first because the loop replaces the dictionary's values as it
        // goes. Each wrapper runs the original builder, then stores the scene's name in loaded,
        // which it shares with the loop below.
        foreach (var name in SceneManager.loaders.Keys.ToList())
        {
            var build = SceneManager.loaders[name];
            SceneManager.loaders[name] = () => { build(); loaded = name; };
        }
        Engine.Load("HomeScene");
        // Starting from an empty line means the first pass runs no command but still reports
        // HomeScene and gives it its first frame before any line is read.
        string line = "";
        do
        {
            // Blank lines and lines whose first word starts with # run nothing, and extra spaces
            // are dropped.
            var words = line.Trim().Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0 && !words[0].StartsWith("#"))
            {
                System.Console.WriteLine("> " + line.Trim());
                Run(words);
            }
            // A loaded scene gets its first frame (Start) before the next command.
            while (loaded != null)
            {
                System.Console.WriteLine("[scene " + loaded + " loaded]");
                // Cleared before the wait: if that frame loads another scene, its wrapper sets
                // loaded again and the loop reports that scene too.
                loaded = null;
                Scenes.Wait(0.02f);
            }
        } while ((line = System.Console.ReadLine()) != null);
    }

    static void Run(string[] w)
    {
        // The invariant culture makes "wait 0.5" mean half a second whatever the machine's locale.
        if (w[0] == "wait" && w.Length > 1) { Scenes.Wait(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); return; }
        if (w[0] == "show" && w.Length > 1) { Show(w[1]); return; }
        if ((w[0] == "touch" || w[0] == "leave") && w.Length > 2)
        {
            // If either name is missing, Find has already printed why, and nothing is sent.
            var a = Find(w[1]); var b = Find(w[2]);
            if (a == null || b == null) return;
            Contact(a, b, w[0] == "touch");
            Scenes.Wait(0.02f);
            return;
        }
        // Any other line starts with an object name. On its own, the name shows the object;
        // otherwise the next word is a method, and the third word, if any, is its one argument.
        var target = Find(w[0]);
        if (target == null) return;
        if (w.Length < 2) { Show(w[0]); return; }
        Call(target, w[1], w.Length > 2 ? w[2] : null);
        Scenes.Wait(0.02f);
    }

    // Both ways, as Unity's physics would: trigger messages when either has a trigger collider, else collision messages.
    public static void Contact(GameObject a, GameObject b, bool enter)
    {
        var ca = a.GetComponent<Collider2D>(); var cb = b.GetComponent<Collider2D>();
        if ((ca != null && ca.isTrigger) || (cb != null && cb.isTrigger))
        {
            a.SendMessage(enter ? "OnTriggerEnter2D" : "OnTriggerExit2D", cb);
            b.SendMessage(enter ? "OnTriggerEnter2D" : "OnTriggerExit2D", ca);
        }
        else
        {
            a.SendMessage(enter ? "OnCollisionEnter2D" : "OnCollisionExit2D", new Collision2D(b));
            b.SendMessage(enter ? "OnCollisionEnter2D" : "OnCollisionExit2D", new Collision2D(a));
        }
    }

    static GameObject Find(string name)
    {
        // An active object with that name comes first, and an inactive one is the fallback, so a
        // hidden panel can still be shown or called.
        var go = Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy)
            ?? Engine.objects.FirstOrDefault(o => o.name == name);
        if (go == null) System.Console.WriteLine("no object " + name);
        return go;
    }

    // Calls the public method on the object's component that has it, as a Button or an animation event would.
    static void Call(GameObject target, string method, string arg)
    {
        foreach (var b in target.GetComponents<MonoBehaviour>())
        {
            // Uses the first component, in GetComponents order, that has a public instance method
            // with this name and no parameter (without an argument) or one parameter (with one).
            var m = b.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            object value = null;
            if (arg != null)
            {
                // A GameObject parameter is looked up by name, and a Component is taken from the
                // named object. Anything else goes through Convert.ChangeType, so "3" fills an int
                // and "true" a bool.
                var type = m.GetParameters()[0].ParameterType;
                if (type == typeof(GameObject)) value = Find(arg);
                else if (typeof(Component).IsAssignableFrom(type)) value = Find(arg)?.GetComponent(type);
                else value = System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            Engine.Call(b, method, value);
            return;
        }
        System.Console.WriteLine("no method " + method + " on " + target.name);
    }

    // Prints the object's active state, position and own sprite, and the texts under it.
    static void Show(string name)
    {
        var go = Find(name);
        if (go == null) return;
        var canvas = go.GetComponent<Canvas>();
        // An object with a disabled Canvas counts as hidden even when active. A SpriteRenderer's
        // sprite is preferred over an Image's.
        bool shown = go.activeInHierarchy && (canvas == null || canvas.enabled);
        var sprite = go.GetComponent<SpriteRenderer>()?.sprite ?? go.GetComponent<Image>()?.sprite;
        System.Console.WriteLine(go.name + (shown ? " (shown)" : " (hidden)") + " at " + go.transform.position + (sprite != null ? " sprite " + sprite.name : ""));
        Texts(go, "  ");
    }

    static void Texts(GameObject go, string indent)
    {
        // Walks the whole subtree depth-first at one indent. An empty Text is skipped, but a
        // TextMesh prints even when empty.
        var t = go.GetComponent<Text>(); var m = go.GetComponent<TextMesh>();
        if (t != null && t.text != "") System.Console.WriteLine(indent + go.name + ": " + t.text);
        if (m != null) System.Console.WriteLine(indent + go.name + ": " + m.text);
        for (int i = 0; i < go.transform.childCount; i++) Texts(go.transform.GetChild(i).gameObject, indent);
    }
}
