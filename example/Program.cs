using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the scenes, runs the play script from standard input a line a frame and prints
/// the screen as text.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
        Scenes.Register();
        Host.Load("Tutorial");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Play(line);
        }
        Console.Write(Screen());
    }

    /// <summary>
    /// Name holds a button, Name=value sets an axis, A@B makes two objects touch (P1 to P4 are the
    /// players of index 0 to 3), a last xN repeats the line N frames, show prints the screen, # comments.
    /// </summary>
    public static void Play(string line)
    {
        var tokens = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
        bool show = tokens.Remove("show");
        int frames = 1;
        if (tokens.Count > 0 && tokens[^1].StartsWith('x') && int.TryParse(tokens[^1].Substring(1), out int repeat))
        {
            frames = repeat;
            tokens.RemoveAt(tokens.Count - 1);
        }
        var axes = tokens.Where(t => t.Contains('=')).ToDictionary(t => t.Split('=')[0], t => float.Parse(t.Split('=')[1], CultureInfo.InvariantCulture));
        var pairs = tokens.Where(t => t.Contains('@')).Select(t => t.Split('@')).ToList();
        var buttons = tokens.Where(t => !t.Contains('=') && !t.Contains('@')).ToList();
        for (int i = 0; i < frames; i++)
        {
            var touching = pairs.Select(p => (Named(p[0]), Named(p[1]))).Where(p => p.Item1 != null && p.Item2 != null);
            Host.Frame(buttons, axes, touching.ToList());
        }
        if (show) Console.Write(Screen());
    }

    static GameObject Named(string name)
    {
        if (name.Length == 2 && name[0] == 'P' && char.IsDigit(name[1]))
        {
            var player = UnityEngine.Object.FindObjectsOfType<PlayerController>().FirstOrDefault(p => p.index == name[1] - '1');
            return player?.gameObject;
        }
        return GameObject.Find(name);
    }

    /// <summary>
    /// A line for each active object with a SpriteRenderer, Image or Text: name, position, scale, sprite
    /// or text, colour where not white, and its body's velocity.
    /// </summary>
    public static string Screen()
    {
        var screen = new StringBuilder("--- screen\n");
        foreach (var component in UnityEngine.Object.FindObjectsOfType<Component>())
        {
            string shown = component is SpriteRenderer renderer ? Name(renderer.sprite)
                : component is Image image ? Name(image.sprite) + (image.color.Equals(Color.white) ? "" : " colour " + Format(image.color.r, image.color.g, image.color.b, image.color.a))
                : component is Text text ? "\"" + text.text + "\"" : null;
            if (shown == null) continue;
            var position = component.transform.position;
            var scale = component.transform.localScale;
            var body = component.GetComponent<Rigidbody2D>();
            screen.Append(component.name + " at " + Format(position.x, position.y) + " scale " + Format(scale.x, scale.y) + " " + shown);
            screen.AppendLine(body == null ? "" : " velocity " + Format(body.velocity.x, body.velocity.y));
        }
        return screen.ToString();
    }

    static string Name(Sprite sprite)
    {
        return sprite == null ? "(no sprite)" : sprite.name;
    }

    static string Format(params float[] values)
    {
        return "(" + string.Join(", ", values.Select(v => v.ToString("0.###", CultureInfo.InvariantCulture))) + ")";
    }
}
