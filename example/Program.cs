/*
 * Plays the Unity player's part for the game: opens the first scene at the chosen frame rate,
 * then takes one command a line from standard input until it ends (see README.md).
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string firstScene = "startGame";
        // Each "--fps" takes the next argument as the frame rate, and any other argument names the
        // first scene, so with "--fps 30 MainMenu" the game runs at 30 frames a second and opens
        // MainMenu; if several scene names are given, the last one wins.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--fps")
            {
                // The ++i makes the loop skip the rate it has just read. InvariantCulture makes
                // "29.5" parse the same on every locale.
                Host.framesPerSecond = float.Parse(args[++i], CultureInfo.InvariantCulture);
            }
            else
            {
                firstScene = args[i];
            }
        }
        Scenes.Register();
        Host.Open(firstScene);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Only the first space splits the line, so an argument that holds spaces stays whole:
            // "click Game/btn x" gives "click" and "Game/btn x".
            string[] command = line.Trim().Split(' ', 2);
            string argument = command.Length > 1 ? command[1].Trim() : "";
            switch (command[0])
            {
                // Blank lines and lines of spaces do nothing.
                case "":
                    break;
                case "wait":
                    Scenes.Wait(float.Parse(argument, CultureInfo.InvariantCulture));
                    break;
                case "click":
                    // Host.Click only records the target, and the Step after it plays the frame in
                    // which the mouse events fire. That frame is played even when nothing could be
                    // clicked.
                    if (!Host.Click(argument))
                    {
                        Console.WriteLine("nothing to click at " + argument);
                    }
                    Scenes.Step();
                    break;
                case "key":
                    // The name must match a KeyCode member exactly. The key is held only during
                    // the frame that Step plays.
                    Host.Press((KeyCode)Enum.Parse(typeof(KeyCode), argument));
                    Scenes.Step();
                    break;
                case "list":
                    // Listing plays no frame, so game time does not move.
                    List(Host.Find(argument), argument);
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
    }

    /// <summary>
    /// Prints the object, then each descendant depth first, with paths built from the names, such
    /// as "Board/Checkers". The renderer state is printed only for objects that have a renderer.
    /// </summary>
    static void List(GameObject gameObject, string path)
    {
        if (gameObject == null)
        {
            Console.WriteLine("nothing at " + path);
            return;
        }
        Renderer renderer = gameObject.renderer;
        Console.WriteLine(path + (Host.IsActive(gameObject) ? " active" : " inactive") + (renderer == null ? "" : renderer.enabled ? ", renderer on" : ", renderer off"));
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            Transform child = gameObject.transform.GetChild(i);
            List(child.gameObject, path + "/" + child.gameObject.name);
        }
    }
}
