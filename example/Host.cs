// The example host: does the part that Unity would, on the engine stand-in. It builds the scenes
// (Scenes.cs), loads Splash first, runs frames and carries out typed commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Numbers are parsed with the invariant culture, so "0.5" means one half on any machine,
    /// whatever its local decimal separator.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>Starts the game afresh from Splash, with the prefs file as it stands.</summary>
    public static void Boot()
    {
        Engine.Reset();
        // Scenes must be registered before the next call, because LoadScene looks the name
        // "Splash" up in the table that Register fills.
        Scenes.Register();
        Application.identifier = "com.example.truckdriver";
        Application.productName = "Truck Driver";
        Engine.LoadScene("Splash");
        Engine.Step();
    }

    /// <summary>Carries out one command line; false after quit.</summary>
    public static bool Execute(string line)
    {
        // Empty entries are dropped, so "wait   2" still gives the two words "wait" and "2".
        // Quotes are not grouped here, which is why the axis case below joins its words back
        // together.
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines that start with # do nothing and keep the command loop going.
        if (w.Length == 0 || w[0].StartsWith("#"))
            return true;
        try
        {
            switch (w[0])
            {
                case "wait": Engine.Run(double.Parse(w[1], Inv)); break;
                case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
                // Every word between the command and the last word is joined with single spaces
                // and stripped of quotes. For example, axis "Mouse X" 0.5 gives the words "Mouse
                // and X" in the middle, which join to "Mouse X" and trim to Mouse X, with the
                // value 0.5.
                case "axis": Engine.SetAxis(string.Join(" ", w.Skip(1).Take(w.Length - 2)).Trim('"'), float.Parse(w[w.Length - 1], Inv)); break;
                // A position is used only when both coordinates are given. With one coordinate or
                // none, the event is sent at (0, 0).
                case "pointer": Pointer(Find(w[1]), w[2], w.Length > 4 ? new Vector2(float.Parse(w[3], Inv), float.Parse(w[4], Inv)) : Vector2.zero); break;
                case "call": Call(w); break;
                case "set": Set(w); break;
                case "show": Show(w.Length > 1 ? Find(w[1]) : null); break;
                case "prefs": PlayerPrefs.Lines().ToList().ForEach(Console.WriteLine); break;
                case "gizmos": Engine.DrawGizmos().ForEach(Console.WriteLine); break;
                // Returning false is the only way this method stops Program's read loop.
                case "quit": return false;
                default: Console.WriteLine("Unknown command: " + w[0]); break;
            }
        }
        catch (Exception e)
        {
            // Any failure, including a missing word, is printed and the session goes on. Methods
            // called through reflection wrap their own exceptions in TargetInvocationException, so
            // the inner message is shown instead.
            Console.WriteLine("Error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
        }
        return true;
    }

    /// <summary>A scene object by name, active or not.</summary>
    public static GameObject Find(string name)
    {
        // Unlike GameObject.Find, this also matches inactive objects. The ArgumentException
        // reaches Execute and is printed as "Error: no object NAME".
        return Engine.SceneObjects().FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object " + name);
    }

    /// <summary>[OBJECT] TYPE.MEMBER: the component of that type on OBJECT, else the first in the scene; then the member's name.</summary>
    static (Component target, string member, string[] args) Target(string[] w)
    {
        // If the second word holds a dot, no object is named: "call HomeSceneManager.X" gives 1.
        // Otherwise w[1] is the object and w[2] is TYPE.MEMBER: "set Truck0
        // RCCCarCameraConfig.distance 12" gives 2.
        int at = w[1].Contains('.') ? 1 : 2;
        string[] parts = w[at].Split('.');
        // The type is matched by its simple name across every loaded assembly, and only Component
        // types count. If none matches, First throws and the error is printed.
        Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).First(t => t.Name == parts[0] && typeof(Component).IsAssignableFrom(t));
        // The predicate uses Object's bool conversion, so null and destroyed components are
        // skipped. Without an object name, the first scene object in SceneObjects order that has
        // the component wins.
        Component target = (at == 2 ? new[] { Find(w[1]) } : Engine.SceneObjects()).Select(g => g.GetComponent(type)).FirstOrDefault(c => c)
            ?? throw new ArgumentException("no " + parts[0]);
        return (target, parts[1], w.Skip(at + 1).ToArray());
    }

    static void Call(string[] w)
    {
        var (target, member, args) = Target(w);
        // The method is chosen by name and parameter count alone, taking the first public method
        // that fits. Overloads with the same count cannot be told apart.
        MethodInfo method = target.GetType().GetMethods().First(m => m.Name == member && m.GetParameters().Length == args.Length);
        // Parameter i is parsed from only the i-th argument word, given as a one-word array.
        object[] values = method.GetParameters().Select((p, i) => Parse(p.ParameterType, args.Skip(i).Take(1).ToArray())).ToArray();
        object result = method.Invoke(target, values);
        // Invoking an iterator method only builds the iterator, so it is handed to StartCoroutine
        // on the target to actually run.
        if (result is System.Collections.IEnumerator routine)
            ((MonoBehaviour)target).StartCoroutine(routine);
    }

    static void Set(string[] w)
    {
        var (target, member, args) = Target(w);
        // NonPublic is included so private serialized fields can be set too. A property is looked
        // up only when no field matches.
        FieldInfo field = target.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (field != null)
            field.SetValue(target, Parse(field.FieldType, args));
        else
        {
            PropertyInfo property = target.GetType().GetProperty(member);
            // GetProperty returns null when no public property has this name. The SetValue call
            // then throws, and the error is printed.
            property.SetValue(target, Parse(property.PropertyType, args));
        }
    }

    /// <summary>A number, true/false, x y z, a word, or a scene object's name, as the type wants.</summary>
    static object Parse(Type type, string[] args)
    {
        if (type == typeof(Vector3))
            return new Vector3(float.Parse(args[0], Inv), float.Parse(args[1], Inv), float.Parse(args[2], Inv));
        if (type == typeof(GameObject))
            return Find(args[0]);
        if (typeof(Component).IsAssignableFrom(type))
            return Find(args[0]).GetComponent(type);
        if (type.IsEnum)
            return Enum.Parse(type, args[0]);
        // Other types (numbers, bool from "true" or "false", and strings) are converted from the
        // first word with the invariant culture.
        return Convert.ChangeType(args[0], type, Inv);
    }

    static void Pointer(GameObject target, string action, Vector2 position)
    {
        var data = new PointerEventData(EventSystem.current) { position = position };
        // The event goes to every component on the object that implements the matching handler. An
        // action other than down, drag or up does nothing and prints nothing.
        foreach (Component c in target.GetComponents<Component>())
        {
            if (action == "down" && c is IPointerDownHandler down) down.OnPointerDown(data);
            if (action == "drag" && c is IDragHandler drag) drag.OnDrag(data);
            if (action == "up" && c is IPointerUpHandler up) up.OnPointerUp(data);
        }
    }

    /// <summary>The active objects with their texts; with an object, its place and its children.</summary>
    static void Show(GameObject target)
    {
        if (target == null)
        {
            Console.WriteLine("Scene " + Engine.ActiveScene);
            // Only roots whose own flag is active are listed. ShowTree prunes inactive children
            // the same way, so an inactive object's whole subtree is hidden.
            foreach (GameObject root in Engine.SceneObjects().Where(g => g.transform.parent == null && g.activeSelf))
                ShowTree(root.transform, 1);
            return;
        }
        Transform t = target.transform;
        // activeInHierarchy is used here, so an object that is switched on but sits under an
        // inactive parent is still marked inactive.
        Console.WriteLine(target.name + (target.activeInHierarchy ? "" : " (inactive)") + " position " + t.position + " angles " + t.eulerAngles + " scale " + t.localScale);
        for (int i = 0; i < t.childCount; i++)
            Console.WriteLine("  " + i + " " + t.GetChild(i).name + (t.GetChild(i).gameObject.activeSelf ? "" : " (inactive)"));
    }

    static void ShowTree(Transform t, int depth)
    {
        Text text = t.GetComponent<Text>();
        // Each level indents by two spaces; the roots start at depth 1, which is two spaces.
        Console.WriteLine(new string(' ', depth * 2) + t.name + (text != null ? ": \"" + text.text + "\"" : ""));
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf)
                ShowTree(t.GetChild(i), depth + 1);
    }
}
