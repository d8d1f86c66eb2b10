// The host's part: starts in MainMenu, reads input lines, runs the frame loop and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Prints the first screen before reading any input, then one screen after each line read.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        Engine.Load("MainMenu");
        Console.Write(Screen());
        string line;
        // The quit flag is tested before the next read, so lines after a quitting click stay
        // unread: two lines with the quit first print only two screens.
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            Run(line);
            Console.Write(Screen());
        }
    }

    /// <summary>
    /// "FRAMES [KEY ...] [AXIS=VALUE ...]" presses the keys on the first frame and holds the axes;
    /// "click HANDLER" calls that handler of the scene's Buttons, then runs one frame.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        if (words[0] == "click")
        {
            // The handler is looked up by name among Buttons' public methods and called on the
            // Canvas object's Buttons; the frame run after it applies any scene change the handler
            // asked for.
            typeof(Buttons).GetMethod(words[1]).Invoke(GameObject.Find("Canvas").GetComponent<Buttons>(), null);
            Engine.Frame();
            return;
        }
        // Each later word is either NAME=VALUE, which sets an axis that stays until set again, or
        // a KeyCode name, which is down only during the first frame run below.
        foreach (string word in words.Skip(1))
        {
            string[] axis = word.Split('=');
            if (axis.Length == 2)
            {
                Input.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
            }
            else
            {
                Input.Press(Enum.Parse<KeyCode>(word));
            }
        }
        // The first word is the frame count, at 0.02 s a frame: "17 BlueHorizontal=1" holds the
        // axis for 0.34 s, while a count of 0 runs nothing and leaves pressed keys for the next
        // frame.
        for (int frame = int.Parse(words[0]); frame > 0; frame--)
        {
            Engine.Frame();
        }
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder($"== {Engine.activeScene} ==\n");
        if (Engine.activeScene != "GamePlay")
        {
            return screen.ToString();
        }
        foreach (string text in new[] { "BlueScore", "RedScore", "BlueCounter", "RedCounter", "TimeText" })
        {
            screen.AppendLine($"{text}: {GameObject.Find("/Canvas/" + text).GetComponent<TMP_Text>().text}");
        }
        foreach (string name in new[] { "Blue Player", "Red Player" })
        {
            GameObject player = GameObject.Find(name);
            SpriteRenderer look = player.GetComponent<SpriteRenderer>();
            string inventory = string.Join(", ", player.GetComponent<PlayerMovement>().inventory);
            screen.AppendLine($"{name} at {player.transform.position}, sprite {look.sprite}, {look.color}, holds [{inventory}]");
        }
        GameObject bear = GameObject.Find("Bear");
        Bear bearScript = bear.GetComponent<Bear>();
        screen.AppendLine($"Bear {bearScript.currentBearState} at {bear.transform.position}, {bear.GetComponent<SpriteRenderer>().color}, sounds played: charge {bearScript.bearChargeSound.timesPlayed}, sniff {bearScript.bearSniffSound.timesPlayed}");
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("Trash"))
        {
            Trash trash = item.GetComponent<Trash>();
            BearMace mace = item.GetComponent<BearMace>();
            // An item tagged Trash carries either a Trash or a BearMace; when Trash is missing,
            // the flags come from the mace, and held is reported before thrown.
            string state = (trash?.beingHeld ?? mace.beingHeld) ? "held" : (trash?.beingThrown ?? mace.beingThrown) ? "thrown" : "resting";
            screen.AppendLine($"{item.name} at {item.transform.position}, {state}");
        }
        return screen.ToString();
    }
}
