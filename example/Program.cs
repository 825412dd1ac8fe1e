using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads a scene built in code, steps frames and passes typed taps,
/// one command a line: wait N, TYPE.METHOD [ARG], slide NAME VALUE, show, quit.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : Scenes.Title);
        Engine.Step();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            if (line.Trim() != "") Console.WriteLine(Command(line.Trim()));
    }

    public static string Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (words[0] == "wait")
            {
                int n = words.Length > 1 ? int.Parse(words[1]) : 1;
                for (int i = 0; i < n; i++) Engine.Step();
                return $"{n} frame(s) later";
            }
            if (words[0] == "show") return Show();
            if (words[0] == "slide" && words.Length == 3)
            {
                var slider = Engine.FindAll<Slider>().FirstOrDefault(s => s.gameObject.name == words[1]);
                if (slider == null) return $"no slider named {words[1]}";
                slider.value = float.Parse(words[2]);
                return $"{words[1]} at {slider.value}";
            }
            var tap = string.Join(" ", words);
            // A tap reaches a script only through a live button that makes it, with no other button lying over it.
            if (!Engine.FindAll<Scenes.OnClick>().Any(c => c.tap == tap && !Engine.Live().Any(g => g.transform.parent == c.transform && g.GetComponent<Button>() != null)))
                return $"no button on the screen does {tap}";
            var parts = words[0].Split('.');
            var type = typeof(scriptMenu).Assembly.GetType(parts[0]);
            var script = Engine.FindAll<MonoBehaviour>().First(s => s.GetType() == type);
            var method = type.GetMethod(parts[1]);
            var p = method.GetParameters();
            object arg = p.Length == 0 ? null : p[0].ParameterType == typeof(Button)
                ? Engine.FindAll<Button>().First(b => b.gameObject.name == words[1])
                : Convert.ChangeType(words[1], p[0].ParameterType, CultureInfo.InvariantCulture);
            int loaded = Engine.loaded;
            method.Invoke(script, p.Length == 1 ? new[] { arg } : null);
            // A scene that a tap loads comes in with its first frame, as it would after the tap's frame in Unity.
            if (Engine.loaded != loaded) Engine.Step();
            return $"tapped {tap}";
        }
        catch (Exception e)
        {
            return $"error in {words[0]}: {(e as TargetInvocationException)?.InnerException.Message ?? e.Message}";
        }
    }

    /// <summary>The screen: the scene's name, then each live object that shows something.</summary>
    public static string Show()
    {
        var lines = new System.Collections.Generic.List<string> { $"scene {Engine.sceneName}" };
        foreach (var g in Engine.Live())
        {
            var t = g.GetComponent<Text>();
            if (t != null) lines.Add($"{g.name}: \"{t.text.Replace("\n", " / ")}\"");
            var s = g.GetComponent<Slider>();
            if (s != null) lines.Add($"{g.name}: slider {s.value:0.##} of {s.maxValue}");
            var i = g.GetComponent<Image>();
            if (i != null) lines.Add($"{g.name}: image {i.sprite?.name ?? "blank"} {i.color}");
            var a = g.GetComponent<AudioSource>();
            if (a != null) lines.Add($"{g.name}: music {a.clip?.name} volume {a.volume:0.##}{(a.isPlaying ? "" : " paused")}");
            var r = g.GetComponent<Renderer>();
            if (g.GetComponent<Collider>() != null || r != null)
            {
                var e = g.transform.localEulerAngles;
                var m = r?.material;
                lines.Add($"{g.name}{(g.tag == "Untagged" ? "" : " " + g.tag)}: at {g.transform.position}{(e.x != 0 || e.y != 0 || e.z != 0 ? $" turned {e}" : "")}"
                    + (m == null ? "" : $" material {m.name}{(m.color.Equals(Color.white) ? "" : " " + m.color)}"));
            }
            if (g.GetComponent<ParticleSystem>() != null) lines.Add($"{g.name}: effect at {g.transform.position}");
        }
        return string.Join("\n", lines);
    }
}
