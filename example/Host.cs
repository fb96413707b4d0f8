// The start: plays Unity's part for the game's scripts. It builds the scenes (Scenes.cs), runs the
// frames on the engine stand-in, takes typed commands one a line and prints the scene after each.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    const float frameTime = 0.125f;

    public static void Main()
    {
        Start();
        Console.Write(Print());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.Write("> " + line + "\n" + (Run(line) ?? Print()));
        }
    }

    public static void Start()
    {
        Application.sceneBuilder = Scenes.Build;
        Application.LoadLevel("GameplayHand");
        Application.RunFrame(frameTime);
    }

    // Carries out a click ("<object path> <Method> [number]"), "mouse <x> <y>" or "wait <seconds>"; says why it can't.
    public static string Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (words[0] == "mouse")
            {
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
            }
            else if (words[0] == "wait")
            {
                for (float t = 0; t < float.Parse(words[1]); t += frameTime)
                {
                    Application.RunFrame(frameTime);
                }
            }
            else
            {
                Component target = GameObject.Find(words[0]).components.First(c => c.GetType().GetMethod(words[1]) != null);
                MethodInfo method = target.GetType().GetMethod(words[1]);
                Input.mouseButtonDown = true;
                method.Invoke(target, words.Skip(2).Zip(method.GetParameters(), (w, p) => Convert.ChangeType(w, p.ParameterType)).ToArray());
                Application.RunFrame(frameTime);
            }
            return null;
        }
        catch (Exception e)
        {
            return "can't do: " + command + " (" + (e.InnerException ?? e).Message + ")\n";
        }
        finally
        {
            Input.mouseButtonDown = false;
        }
    }

    // The scene as a player sees it: each active object under its parent, with what it shows.
    public static string Print() => string.Concat(Application.roots.Select(root => Print(root, "")));

    static string Print(Transform t, string indent)
    {
        if (!t.gameObject.activeSelf)
        {
            return "";
        }
        string line = indent + t.name;
        foreach (Component c in t.gameObject.components)
        {
            line += c is Image image ? " image=" + image.sprite?.name + (image.enabled ? "" : "(off)") : "";
            line += c is RawImage raw ? " texture=" + raw.texture?.name : "";
            line += c is Animator animator ? " state=" + animator.state : "";
        }
        Vector2 size = t.GetComponent<RectTransform>().sizeDelta;
        line += t.localPosition.Equals(new Vector3()) ? "" : $" at ({t.localPosition.x}, {t.localPosition.y})";
        line += size.Equals(new Vector2()) ? "" : $" size {size.x}x{size.y}";
        line += t.localRotation.angle == 0 ? "" : $" turn {t.localRotation.angle}";
        return line + "\n" + string.Concat(t.children.Select(child => Print(child, indent + "  ")));
    }
}
