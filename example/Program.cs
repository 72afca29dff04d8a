using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Console host: loads Splash, then runs one typed command a line, each followed by one frame.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && Execute(line))
        {
        }
    }

    public static void Start()
    {
        Host.Reset();
        Scenes.Register();
        SceneManager.LoadScene("Splash");
        // Splash loads the main menu at the end of its first frame; the second runs the menu's Starts.
        Host.Step();
        Host.Step();
    }

    /// <summary>
    /// Runs one command, then one frame (or a wait's frames); false once the game should end.
    /// </summary>
    public static bool Execute(string line)
    {
        line = line.Trim();
        if (line == "")
        {
            return true;
        }
        string[] words = Split(line);
        string cmd = words[0], rest = words[1];
        string[] args = Split(rest);
        int frames = 1;
        try
        {
            switch (cmd)
            {
                case "click": Click(rest); break;
                case "set": SetControl(args[0], args[1]); break;
                case "wait": frames = Mathf.RoundToInt(Num(rest) * 60); break;
                case "axis": Host.SetAxis(args[0], Num(args[1])); break;
                case "tap": Host.Tap(Num(args[0]), Num(args[1])); break;
                case "drag": Host.Drag(Num(args[0]), Num(args[1])); break;
                case "back": Host.Back(); break;
                case "pause": Host.Pause(true); break;
                case "resume": Host.Pause(false); break;
                case "scene": SceneManager.LoadScene(rest); break;
                case "show": Show(); break;
                case "send": Send(args[0], Split(args[1])[0], Split(args[1])[1]); break;
                case "quit": return false;
                default: Console.WriteLine("unknown command: " + line); return true;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(cmd + " failed: " + Inner(e).Message);
            return !Host.QuitRequested;
        }
        for (int i = 0; i < frames && !Host.QuitRequested; i++)
        {
            Host.Step();
        }
        return !Host.QuitRequested;
    }

    /// <summary>
    /// The first word and the rest of the line (empty when there is none).
    /// </summary>
    static string[] Split(string s)
    {
        string[] parts = s.Split(new[] { ' ' }, 2);
        return new[] { parts[0], parts.Length > 1 ? parts[1].Trim() : "" };
    }

    static Exception Inner(Exception e)
    {
        return e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
    }

    static float Num(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static string F(float f, string format = "0.##")
    {
        return f.ToString(format, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The newest active object of that name holding a T: the one on top, as a finger finds it.
    /// </summary>
    static T Find<T>(string name) where T : Component
    {
        GameObject go = Host.SceneObjects.LastOrDefault(o => o.name == name && o.activeInHierarchy && o.GetComponent<T>() != null);
        return go == null ? null : go.GetComponent<T>();
    }

    static void Click(string name)
    {
        Button button = Find<Button>(name);
        if (button == null)
        {
            Console.WriteLine("no button " + name);
        }
        else if (!button.interactable)
        {
            Console.WriteLine(name + " is not interactable");
        }
        else
        {
            button.onClick.Invoke();
        }
    }

    static void SetControl(string name, string value)
    {
        Slider slider = Find<Slider>(name);
        Toggle toggle = Find<Toggle>(name);
        Dropdown dropdown = Find<Dropdown>(name);
        InputField input = Find<InputField>(name);
        if (slider != null)
        {
            slider.value = Num(value);
        }
        else if (toggle != null)
        {
            toggle.isOn = value == "true" || value == "1";
        }
        else if (dropdown != null)
        {
            dropdown.value = int.Parse(value);
        }
        else if (input != null)
        {
            input.text = value;
        }
        else
        {
            Console.WriteLine("no control " + name);
        }
    }

    /// <summary>
    /// What the phone's native side does (UnitySendMessage): METHOD(ARG) on each behaviour, private too.
    /// </summary>
    static void Send(string name, string method, string arg)
    {
        GameObject go = Host.SceneObjects.LastOrDefault(o => o.name == name && o.activeInHierarchy);
        bool sent = false;
        foreach (MonoBehaviour b in go == null ? new MonoBehaviour[0] : go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsAssignableFrom(typeof(string)));
            if (m != null)
            {
                m.Invoke(b, new object[] { arg });
                sent = true;
            }
        }
        if (!sent)
        {
            Console.WriteLine("no receiver " + method + " on " + name);
        }
    }

    /// <summary>
    /// Each active object in creation order, one line per control, text, animator or mesh effect.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("scene: " + Host.ActiveScene);
        foreach (GameObject go in Host.SceneObjects.Where(o => o.activeInHierarchy).ToList())
        {
            string n = go.name;
            Text text = go.GetComponent<Text>();
            Button button = go.GetComponent<Button>();
            Slider slider = go.GetComponent<Slider>();
            Toggle toggle = go.GetComponent<Toggle>();
            Dropdown dropdown = go.GetComponent<Dropdown>();
            InputField input = go.GetComponent<InputField>();
            Animator animator = go.GetComponent<Animator>();
            Graphic graphic = go.GetComponent<Graphic>();
            if (text != null)
            {
                Console.WriteLine("text " + n + ": \"" + text.text + "\"");
            }
            if (button != null)
            {
                Console.WriteLine("button " + n + (button.interactable ? "" : " (disabled)"));
            }
            if (slider != null)
            {
                Console.WriteLine("slider " + n + ": " + F(slider.value) + " [" + F(slider.minValue) + ".." + F(slider.maxValue) + "]");
            }
            if (toggle != null)
            {
                Console.WriteLine("toggle " + n + ": " + (toggle.isOn ? "on" : "off"));
            }
            if (dropdown != null)
            {
                List<string> options = dropdown.options.Select(o => o.text).ToList();
                Console.WriteLine("dropdown " + n + ": " + dropdown.value + " " + options.ElementAtOrDefault(dropdown.value) + " (options: " + string.Join(", ", options) + ")");
            }
            if (input != null)
            {
                Console.WriteLine("input " + n + ": \"" + input.text + "\"");
            }
            if (animator != null)
            {
                Vector3 p = go.transform.position;
                Console.WriteLine("animator " + n + " at (" + F(p.x) + ", " + F(p.y) + ", " + F(p.z) + ")" + string.Concat(animator.parameters
                    .Where(a => a.type == AnimatorControllerParameterType.Bool && animator.GetBool(a.name)).Select(a => " " + a.name)));
            }
            if (graphic != null && go.GetComponent<BaseMeshEffect>() != null)
            {
                Console.WriteLine("vertices " + n + ": " + string.Join(";", Host.BuildMesh(graphic).Select(v =>
                {
                    Color c = v.color;
                    return F(c.r, "0.00") + "," + F(c.g, "0.00") + "," + F(c.b, "0.00");
                })));
            }
        }
    }
}
