/*
 * Drives the game's scripts from a console. Setup registers one builder per scene name with
 * PlayerLoop. Main loads the scene named by the first argument, or "Start", then turns each typed
 * line into input state, frames, an activation or a contact, and prints every active object after
 * it. Setup must run before any load, since a name without a builder gives an empty scene.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Plays the engine's part: builds each scene as its scene file would, with the Inspector values,
// runs the player loop and takes the player's input as typed commands.
public static class Program
{
    public static void Main(string[] args)
    {
        Setup();
        PlayerLoop.Load(args.Length > 0 ? args[0] : "Start");
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Repeated spaces are dropped. A blank line gives an empty array, so FirstOrDefault
            // yields null and falls to the default case.
            var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (word.FirstOrDefault())
            {
                case "wait":
                    // Run rounds the seconds to whole frames, so wait 0.5 runs 30 frames of 1/60
                    // s.
                    PlayerLoop.Run(float.Parse(word[1]));
                    break;
                case "touch":
                    // Touches and keys are cleared at the end of every frame, so one frame runs
                    // here while the touch exists. Only x is given and y stays 0.
                    Input.touches.Add(new Touch { position = new Vector2(float.Parse(word[1]), 0), phase = TouchPhase.Began });
                    PlayerLoop.Frame();
                    break;
                case "axis":
                    // No frame runs here; the value stays until changed and is read by every later
                    // frame.
                    Input.axes[word[1]] = float.Parse(word[2]);
                    break;
                case "key":
                    Input.keys.Add(word[1]);
                    PlayerLoop.Frame();
                    break;
                case "click":
                    // Only activates the object; no frame runs, so scripts see it on the next
                    // wait, touch or key.
                    Find(word[1]).SetActive(true);
                    break;
                case "enter":
                case "exit":
                    // The contact is queued both ways and delivered in the next frame, and only if
                    // timeScale is above 0.
                    PlayerLoop.Contact(Find(word[1]), Find(word[2]), word[0] == "enter");
                    break;
                default:
                    Console.WriteLine("commands: wait S, touch X, axis NAME V, key NAME, click NAME, enter A B, exit A B");
                    continue;
            }
            Print();
        }
    }

    public static void Setup()
    {
        Screen.width = 1080;
        PlayerLoop.builders["Start"] = BuildStart;
        PlayerLoop.builders["Training"] = () => new GameObject("Menu").AddComponent<TrainingScript>();
        PlayerLoop.builders["Scene 001"] = BuildTraining;
    }

    public static GameObject Find(string name)
    {
        // First throws when no object has the name; with duplicate names the earliest created
        // wins.
        return PlayerLoop.objects.First(o => o.name == name);
    }

    static void BuildStart()
    {
        var logo = new GameObject("Logo");
        logo.AddComponent<Rigidbody2D>().isKinematic = true;
        logo.AddComponent<Animator>();
        logo.AddComponent<StartScript>();
    }

    static void BuildTraining()
    {
        var ball = new GameObject("Ball");
        ball.AddComponent<Rigidbody2D>().isKinematic = true;
        ball.AddComponent<Collider2D>();
        var player = ball.AddComponent<PlayerMovement_Training>();
        player.thrustUp = 5;
        player.thrustSide = 4;
        player.thrustTouchSide = 300;
        player.thrustTouchUp = 600;
        // Every public GameObject field gets a new object named after the field, so Find and the
        // click command reach it by field name. Only trainingLevel1 starts active.
        foreach (var field in typeof(PlayerMovement_Training).GetFields().Where(f => f.FieldType == typeof(GameObject)))
        {
            var target = new GameObject(field.Name);
            target.SetActive(field.Name == "trainingLevel1");
            field.SetValue(player, target);
        }
        player.countdownText = new GameObject("countdownText").AddComponent<Text>();
        new GameObject("Goal") { tag = "Ziel" }.AddComponent<Collider2D>();
        new GameObject("Wall").AddComponent<Collider2D>();
        new GameObject("Propeller").AddComponent<Propeller>().drehzahl = 90;
        var pulse = new GameObject("Pulse");
        pulse.AddComponent<Rigidbody2D>().isKinematic = true;
        pulse.AddComponent<Collider2D>();
        pulse.AddComponent<SizeSinus>();
    }

    static void Print()
    {
        Console.WriteLine($"t={Time.realtimeSinceStartup:F2} scene=\"{PlayerLoop.scene}\" timeScale={Time.timeScale}");
        foreach (var o in PlayerLoop.objects.Where(o => o.activeSelf))
        {
            var text = o.GetComponent<Text>();
            var body = o.GetComponent<Rigidbody2D>();
            var animator = o.GetComponent<Animator>();
            Console.WriteLine($"  {o.name}"
                + (text != null ? $" text=\"{text.text}\"" : "")
                + (body != null ? $" position={body.position} velocity={body.velocity} kinematic={body.isKinematic}" : "")
                + $" rotation={o.transform.eulerAngles} scale={o.transform.localScale}"
                + string.Concat(animator?.bools.Select(b => $" {b.Key}={b.Value}") ?? new string[0]));
        }
    }
}
