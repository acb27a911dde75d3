/*
 * Runs the game headless from standard input. It resets the engine, keeps PlayerPrefs in a file,
 * builds the scene and lets five frames pass, then reads one command per line. Do splits each
 * command into words and either acts on a found object or component, or prints state, and then
 * usually advances one frame. A failed command only prints its error, and the loop keeps reading.
 * Find and Call locate targets by name or type through reflection, while Show, Tree, ShowObject
 * and Fmt turn the live hierarchy into text.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using _Scripts.UI._UIBase;
using UnityEngine;
using UnityEngine.UI;

// The host: builds the scene, runs 30 frames a second, and reads one command a line (see README).
Engine.Reset();
// Saved preferences go to a file beside the executable, so a later run from the same directory
// sees them.
PlayerPrefs.FilePath = Path.Combine(AppContext.BaseDirectory, "player.prefs");
// Any argument exactly equal to "Time" starts the mode manager in Time mode; without it the
// default is Five.
SceneBuilder.Build(args.Contains("Time"));
// These five frames of 1/30 s let Awake, Start and the first updates run before the first command
// is read.
Run(5);
string line;
// The loop stops when the game requests quit, when input ends (ReadLine returns null) or on a quit
// command.
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    // Runs of spaces give no empty words, so a blank or all-space line yields an empty array and
    // is skipped.
    string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (a.Length == 0)
    {
        continue;
    }
    if (a[0] == "quit")
    {
        break;
    }
    try
    {
        Do(a);
    }
    catch (Exception e)
    {
        // Methods run through MethodInfo.Invoke throw TargetInvocationException around the real
        // one, so the inner message is printed instead.
        Console.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message);
    }
}

void Do(string[] a)
{
    // Parsing uses the invariant culture, so "0.5" parses the same under any locale; a missing
    // word throws and is reported as an error.
    float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
    // Only click, press and drag need a target, and only active objects qualify, so a hidden
    // widget gives "no object NAME".
    GameObject go = a[0] == "click" || a[0] == "press" || a[0] == "drag" ? Find(a[1], true) : null;
    switch (a[0])
    {
        case "wait":
            // Seconds become frames at 30 per second: "wait 1.5" runs 45 frames, while "wait 0.01"
            // rounds 0.3 to 0 frames.
            Run((int)Math.Round(F(1) * 30));
            return;
        case "stick":
            // No frame is run here, so the new axes first act in frames run by a later command.
            Input.SetAxis("Horizontal", F(1));
            Input.SetAxis("Vertical", F(2));
            return;
        case "show" when a.Length == 1:
            Show();
            return;
        // With a name, the object may be inactive, because Find is called with activeOnly false.
        case "show":
            ShowObject(Find(a[1], false));
            return;
        case "call":
            Call(a[1], a[2], a.Skip(3).ToArray());
            // Call and the input commands break rather than return, so the Run(1) at the end lets
            // one frame show their effect.
            break;
        case "click":
            UIEventListener l = go.GetComponent<UIEventListener>();
            Button b = go.GetComponent<Button>();
            // A UIEventListener onClick wins over a Button, and a Button is only clicked while
            // interactable.
            if (l != null && l.onClick != null)
            {
                l.onClick(go);
            }
            else if (b != null && b.interactable)
            {
                b.onClick.Invoke();
            }
            else
            {
                throw new Exception(a[1] + " does not take a click");
            }
            break;
        case "press":
            (go.GetComponent<UIEventListener>()?.onPress ?? throw new Exception(a[1] + " takes no press"))(go, a[2] == "1");
            break;
        // A scroll view takes the drag delta itself; any other object must have a listener with
        // onDrag.
        case "drag" when go.GetComponent<UIScrollView>() != null:
            go.GetComponent<UIScrollView>().Drag(new Vector2(F(2), F(3)));
            break;
        case "drag":
            (go.GetComponent<UIEventListener>()?.onDrag ?? throw new Exception(a[1] + " takes no drag"))(go, new Vector2(F(2), F(3)));
            break;
        case "key":
            // The key word must be a KeyCode member name, matched case-sensitively by Enum.Parse.
            Input.PressKey(Enum.Parse<KeyCode>(a[1]));
            break;
        default:
            throw new Exception("unknown command " + a[0]);
    }
    Run(1);
}

void Run(int frames)
{
    // Stops early if a frame requests quit, so a long wait does not keep stepping a closing game.
    for (int i = 0; i < frames && !Application.quitRequested; i++)
    {
        Engine.Frame(1 / 30f);
    }
}

GameObject Find(string name, bool activeOnly)
{
    // OrderBy puts active matches first (false sorts before true) and is stable, so an inactive
    // object is returned only when no active one has the name.
    return Engine.Objects.Where(o => o.name == name && (o.activeInHierarchy || !activeOnly)).OrderBy(o => !o.activeInHierarchy).FirstOrDefault()
        ?? throw new Exception("no object " + name);
}

// A public method of the active component named type (the last one; TYPE#N the Nth from 0, in the order
// show lists them), with the words converted to its parameters.
void Call(string type, string method, string[] words)
{
    // "GameMenu#1" splits into type name "GameMenu" and index "1"; a plain name gives one part.
    string[] t = type.Split('#');
    // Only components on active objects count, and a Behaviour only while enabled; other
    // components such as Transform always count.
    var all = Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>())
        .Where(x => x.GetType().Name == t[0] && (!(x is Behaviour be) || be.enabled));
    // Without an index the last match is used, and with one the 0-based match; out of range gives
    // "no active TYPE".
    Component c = (t.Length > 1 ? all.ElementAtOrDefault(int.Parse(t[1])) : all.LastOrDefault()) ?? throw new Exception("no active " + type);
    // Takes the first overload by name whose required parameter count is at most the word count
    // and whose total is at least it; Foo(int a, int b = 2) accepts one or two words.
    MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Count(p => !p.HasDefaultValue) <= words.Length
        && words.Length <= x.GetParameters().Length) ?? throw new Exception("no method " + type + "." + method + " taking " + words.Length);
    // Parameters past the words take their defaults, enums parse by member name, and the rest go
    // through Convert.ChangeType, so "true", "3" and "0.5" become bool, int and float.
    m.Invoke(c, m.GetParameters().Select((p, i) => i >= words.Length ? p.DefaultValue : p.ParameterType.IsEnum
        ? Enum.Parse(p.ParameterType, words[i]) : Convert.ChangeType(words[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
}

// The open menus (active controllers) and dialogs, with their active labels and sprites.
void Show()
{
    foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
    {
        if (o.GetComponent<ControlStateController>() != null || o.GetComponent<UIDialog>() != null)
        {
            // A dialog is listed by its own name; a controller is listed by its parent's name,
            // which is the menu object.
            Console.WriteLine(o.GetComponent<UIDialog>() != null ? o.name : o.transform.parent.name);
            Tree(o.transform, "  ");
        }
    }
}

void Tree(Transform t, string indent)
{
    for (int i = 0; i < t.childCount; i++)
    {
        GameObject o = t.GetChild(i).gameObject;
        // The parent is always active here, so activeSelf is enough to mean the child is active in
        // the hierarchy.
        if (o.activeSelf)
        {
            UILabel l = o.GetComponent<UILabel>();
            UISprite s = o.GetComponent<UISprite>();
            Text x = o.GetComponent<Text>();
            // A label or Text shows its text in quotes, and a sprite shows its sprite name in
            // brackets when it has one.
            Console.WriteLine(indent + o.name + (l != null ? " \"" + l.text + "\"" : "") + (x != null ? " \"" + x.text + "\"" : "")
                + (s != null && !string.IsNullOrEmpty(s.spriteName) ? " [" + s.spriteName + "]" : ""));
            Tree(o.transform, indent + "  ");
        }
    }
}

// One object: its world position and its components' public fields and properties.
void ShowObject(GameObject go)
{
    Console.WriteLine(go.name + " " + Fmt(go.transform.position) + (go.activeInHierarchy ? "" : " inactive"));
    foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
    {
        Console.WriteLine("  " + c.GetType().Name);
        BindingFlags pub = BindingFlags.Public | BindingFlags.Instance;
        // Collects public instance fields and readable non-indexed properties, dropping properties
        // declared on MonoBehaviour or its base types, so inherited engine members are left out.
        // Getters are closures, so a throwing getter fails inside the try below.
        var values = c.GetType().GetFields(pub).Select(f => (f.Name, f.FieldType, Get: (Func<object>)(() => f.GetValue(c))))
            .Concat(c.GetType().GetProperties(pub).Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && !p.DeclaringType.IsAssignableFrom(typeof(MonoBehaviour)))
                .Select(p => (p.Name, p.PropertyType, Get: (Func<object>)(() => p.GetValue(c)))));
        // Members of delegate type, such as callbacks, are not printed.
        foreach (var (name, type, get) in values.Where(v => !typeof(Delegate).IsAssignableFrom(v.Item2)))
        {
            try
            {
                // A member whose getter throws is left out silently.
                Console.WriteLine("    " + name + " = " + Fmt(get()));
            }
            catch (Exception)
            {
            }
        }
    }
}

string Fmt(object v)
{
    switch (v)
    {
        case null:
            return "null";
        case UnityEngine.Object o:
            // The comparison goes through UnityEngine.Object's equality, so an object that
            // compares equal to null prints "null" instead of its name.
            return o == null ? "null" : o.name;
        case Vector3 p:
            // At most two decimals with trailing zeros dropped: (1.5, 0, -2.256) prints as "(1.5,
            // 0, -2.26)".
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z);
        case Vector2 p:
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", p.x, p.y);
        case float f:
            // At most three decimals: 0.33333 prints "0.333" and 2 prints "2".
            return f.ToString("0.###", CultureInfo.InvariantCulture);
        case string s:
            return "\"" + s + "\"";
        // Strings are matched first, so they are not printed letter by letter; other collections
        // are formatted item by item, so an array of objects lists their names.
        case IEnumerable e:
            return "[" + string.Join(", ", e.Cast<object>().Select(Fmt)) + "]";
        default:
            return Convert.ToString(v, CultureInfo.InvariantCulture);
    }
}
