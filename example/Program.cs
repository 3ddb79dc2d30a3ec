// The start: does Unity's part. It registers MainScene and the resources, loads MainScene, and
// takes a user's input from typed lines until the input ends.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The show command prints only the names GameObject.Find resolves, and Find skips inactive
    /// objects, so the list tells which of these are active.
    /// </summary>
    static readonly string[] panels = { "StartPanel", "SettingPanel", "GameOverPanel", "EscPanel", "PlayerMsgPanel", "Timer", "Joystick", "AdButton", "PlayerChlids" };

    /// <summary>
    /// Register comes before LoadScene, because Build needs the registered resources. The loop ends
    /// when ReadLine gives null at the end of input.
    /// </summary>
    static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        MainScene.Register();
        SceneManager.LoadScene("MainScene");
        Console.WriteLine("commands: send OBJECT METHOD [ARG], type OBJECT TEXT, key Escape, turn DEGREES, run SECONDS, show [OBJECT]");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    /// <summary>
    /// Carries out one typed line.
    /// </summary>
    public static void Execute(string line)
    {
        // A line splits into at most three parts: command, object name and the rest. The rest
        // keeps its inner spaces, so "type NameInput two words" sets the text "two words".
        string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // The object is looked up before the command is known. Find skips inactive objects, so a
        // command naming one falls through to "not understood".
        GameObject g = w.Length > 1 ? GameObject.Find(w[1]) : null;
        if (w.Length == 0)
        {
            return;
        }
        else if (w[0] == "send" && g != null && w.Length > 2)
        {
            string[] m = w[2].Split(' ', 2);
            object arg = null;
            if (m.Length > 1)
            {
                // The parameter type comes from the first script on the object with a public
                // method of that name. The invariant culture makes "2.5" convert the same way on
                // any machine.
                MethodInfo method = g.GetComponents<MonoBehaviour>().Select(b => b.GetType().GetMethod(m[0])).First(x => x != null);
                arg = Convert.ChangeType(m[1], method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture);
            }
            // Without an argument, null is sent; Engine.Call passes it only to a method that takes
            // a parameter.
            g.SendMessage(m[0], arg);
        }
        else if (w[0] == "type" && g != null)
        {
            g.GetComponent<InputField>().text = w.Length > 2 ? w[2] : "";
        }
        else if (w[0] == "key" && w.Length > 1)
        {
            // The key counts as down during the next frame only, so it has no effect until a run
            // command follows.
            Engine.PressKey(Enum.Parse<KeyCode>(w[1]));
        }
        else if (w[0] == "turn" && w.Length > 1)
        {
            GameObject.Find("Player").transform.Rotate(new Vector3(0, float.Parse(w[1], CultureInfo.InvariantCulture), 0));
        }
        else if (w[0] == "run" && w.Length > 1)
        {
            // The frame count is the seconds divided by 0.05, rounded: run 1 gives 20 frames, run
            // 0.01 gives none.
            Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
        }
        else if (w[0] == "show" && w.Length == 1)
        {
            foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
            {
                // Text wins over InputField, and InputField over Toggle; an object with none of
                // the three is not printed.
                string text = o.GetComponent<Text>()?.text ?? o.GetComponent<InputField>()?.text ?? o.GetComponent<Toggle>()?.isOn.ToString();
                if (text != null)
                {
                    Console.WriteLine(Path(o.transform) + ": " + text);
                }
            }
            Console.WriteLine("panels: " + string.Join(", ", panels.Where(p => GameObject.Find(p) != null)));
            Console.WriteLine("music: " + (GameObject.Find("AudioManager").GetComponent<AudioSource>().isPlaying ? "playing" : "paused"));
            Console.WriteLine("sounds: " + string.Join(", ", Engine.Objects.Where(o => o.name.EndsWith("Music(Clone)")).Select(o => o.name)));
            Console.WriteLine(string.Join(", ", new[] { "PedestrianList", "InfectedPersonList", "EnemyList" }.Select(l => l + " " + GameObject.Find(l).transform.childCount)));
        }
        else if (w[0] == "show")
        {
            // The name is taken from the whole line, so it may hold spaces, as in "show Main
            // Camera". Engine.Objects includes inactive objects, unlike GameObject.Find.
            string name = line.Trim().Substring(4).Trim();
            GameObject o = Engine.Objects.FirstOrDefault(x => x.name == name);
            Material m = o?.GetComponent<Renderer>()?.sharedMaterial;
            Console.WriteLine(o == null ? "no object " + name : $"{o.name} at {o.transform.position}, tag {o.tag}, layer {o.layer}, {(o.activeInHierarchy ? "active" : "inactive")}"
                + (m == null ? "" : $", material {m.name} {m.color}") + "; children: "
                + string.Join(", ", Enumerable.Range(0, o.transform.childCount).Select(i => o.transform.GetChild(i).name)));
        }
        else
        {
            Console.WriteLine("not understood (or no active object named so): " + line);
        }
    }

    /// <summary>
    /// Builds the path root first, as in "StartPanel/TopScore".
    /// </summary>
    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
