// The host: plays the part of Unity's player for the game's scripts. It registers the scenes, loads
// scene 0 and turns a player's commands (taps, the back key, time, contacts) into frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>Starts the program afresh: static state as at launch, saved settings from prefsFile, scene 0.</summary>
    public static unsafe void Boot(string prefsFile = "PlayerPrefs.txt")
    {
        // Static fields go back to their launch values; a type initializer that has run once does not
        // run again through reflection's Invoke, so it is called through its pointer.
        foreach (var type in new[] { typeof(HUD), typeof(GameObject) }.SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.IsGenericTypeDefinition))
        {
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
            if (type.TypeInitializer != null) ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
        }
        PlayerPrefs.file = prefsFile;
        SceneManager.builders[(int)GameContants.Scenes.MainMenu] = Scenes.MainMenu;
        SceneManager.builders[(int)GameContants.Scenes.GamePlay] = Scenes.GamePlay;
        SceneManager.builders[(int)GameContants.Scenes.Loading] = Scenes.Loading;
        SceneManager.LoadScene(0);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>Runs one command, then one frame, and returns what the game printed.</summary>
    public static string Run(string command)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case "click": Click(words[1], words.ElementAtOrDefault(2)); break;
                case "key": Input.Press(Enum.Parse<KeyCode>(words[1])); break;
                case "wait": for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime); i > 0; i--) Engine.Frame(); break;
                case "enter": case "exit": Touch(Find(words[1]), Find(words[2]), words[0] == "enter"); break;
                case "show": Show(words.Length > 1 ? new[] { Find(words[1]) } : Engine.objects.Where(g => g.transform.parent == null && g.activeSelf), ""); break;
                default: Console.WriteLine("commands: click METHOD [ARG], key Escape, wait SECONDS, enter TARGET OTHER, exit TARGET OTHER, show [NAME]"); break;
            }
            Engine.Frame();
        }
        catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>A scene object by name, active ones first; Player is the bus in play.</summary>
    public static GameObject Find(string name) => name == "Player" ? GameObject.FindGameObjectWithTag("Player")
        : Engine.objects.Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).FirstOrDefault() ?? throw new ArgumentException("no object " + name);

    /// <summary>A tap on a button: the public method of the first active script that has it.</summary>
    static void Click(string method, string arg)
    {
        var script = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>())
            .FirstOrDefault(s => s.enabled && s.GetType().GetMethod(method) != null) ?? throw new ArgumentException("no button for " + method);
        var parameter = script.GetType().GetMethod(method).GetParameters().FirstOrDefault()?.ParameterType;
        Engine.Call(script, method, parameter == null ? null : parameter == typeof(GameObject) ? Find(arg) : Convert.ChangeType(arg, parameter, CultureInfo.InvariantCulture));
    }

    /// <summary>OTHER's colliders start or stop touching TARGET's trigger; the bus moves only with its engine on.</summary>
    static void Touch(GameObject target, GameObject other, bool touching)
    {
        if (other.GetComponent<RCC_CarControllerV3>() is RCC_CarControllerV3 bus && !bus.enabled) { Console.WriteLine("The bus's engine is off"); return; }
        foreach (var collider in Tree(other).SelectMany(g => g.GetComponents<Collider>()))
            foreach (var trigger in target.GetComponents<Collider>()) Engine.Touch(collider, trigger, touching);
    }

    static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(Children(g).SelectMany(Tree));

    static IEnumerable<GameObject> Children(GameObject g) => g.transform.Cast<Transform>().Select(t => t.gameObject);

    static void Show(IEnumerable<GameObject> objects, string indent)
    {
        foreach (var g in objects)
        {
            Console.WriteLine(indent + g.name + (g.activeInHierarchy ? " " : " (inactive) ") + g.transform.position + string.Concat(g.GetComponents<Component>().Select(Describe)));
            Show(Children(g).Where(c => c.activeSelf), indent + "  ");
        }
    }

    static string Describe(Component c) => c switch
    {
        UnityEngine.UI.Image i => $" image:{i.sprite?.name} alpha:{i.color.a}" + (i.fillAmount < 1 ? $" fill:{i.fillAmount:0.##}" : ""),
        UnityEngine.UI.Text t => $" text:\"{t.text}\"",
        Light l => " light:" + (l.enabled ? "on" : "off"),
        Animator a => $" animator:{a.runtimeAnimatorController?.name} {string.Join(",", a.bools.Where(b => b.Value).Select(b => b.Key))}",
        AudioSource s => $" sound:{s.clip?.name} volume:{s.volume}" + (s.mute ? " muted" : ""),
        MonoBehaviour m when !m.enabled => $" {m.GetType().Name}:off",
        _ => ""
    };
}
