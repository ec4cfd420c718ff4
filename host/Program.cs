// The start: does the engine's part for the game's scripts. It builds the first scene, then reads
// typed lines until `quit` or the end of input and turns them into clicks, drags, typing and time.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Engine.LoadScene(args.Length > 0 ? args[0] : "Splash");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Command(line);
    }

    /// <summary>
    /// `object method [arg]` (a click), `drag object dx`, `type object text`, `wait seconds`, `show object`.
    /// </summary>
    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string Rest(int from, int to) => string.Join(" ", words[from..to]);
        GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no object " + name);
        try
        {
            // Input lands in the next frame, after the scripts of a new scene have started.
            if (words[0] != "wait" && words[0] != "show") Engine.Advance(Engine.frame);
            switch (words[0])
            {
                case "wait":
                    Engine.Advance(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "type":
                    Find(words[1]).GetComponent<UIInput>().value = Rest(2, words.Length);
                    break;
                case "show":
                    Show(Find(Rest(1, words.Length)).transform, "");
                    break;
                case "drag":
                    var item = Find(Rest(1, words.Length - 1));
                    if (item.GetComponent<Collider>() is Collider c && !c.enabled) { Console.WriteLine(item.name.Trim() + " cannot be dragged now"); break; }
                    item.SendMessage("OnDragStart");
                    item.SendMessage("OnDrag", new Vector2(float.Parse(words[^1], CultureInfo.InvariantCulture), 0));
                    item.SendMessage("OnDragEnd");
                    break;
                default:
                    Find(words[0]).SendMessage(words[1], words.Length > 2 ? Rest(2, words.Length) : null);
                    break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine("? " + e.Message);
        }
    }

    static void Show(Transform t, string indent)
    {
        var go = t.gameObject;
        Console.WriteLine(indent + go.name.Trim() + (go.activeSelf ? "" : " (inactive)")
            + " x=" + t.localPosition.x + " scale=" + t.localScale.x
            + (t.localRotation.eulerAngles.z != 0 ? " rotation=" + t.localRotation.eulerAngles.z : "")
            + (go.GetComponent<UISprite>() is UISprite s ? " sprite=" + s.spriteName : "")
            + (go.GetComponent<UILabel>() is UILabel l ? " text=" + l.text : "")
            + (go.GetComponent<UIInput>() is UIInput i ? " value=" + i.value : ""));
        for (int k = 0; k < t.childCount; k++) Show(t.GetChild(k), indent + "  ");
    }
}
