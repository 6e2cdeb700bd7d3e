// The start: does the engine's part for one small level on the engine stand-in, and plays it with a
// short fixed run of a player's input. What the game logs is printed as it goes.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    static void Say(string line) { Console.WriteLine("> " + line); }

    public static void Main()
    {
        Host.NewScene();
        // Registers Level.Build as level index 0, the one LoadLevel(0) asks for.
        Host.Level("level", Level.Build);
        Application.LoadLevel(0);
        Host.Run(0.1f);

        Say("Return to Game");
        // Clicks last one frame only, since Frame clears them after OnGUI.
        Host.Click("Return to Game");
        Host.Run(0.1f);

        var flash = UnityEngine.Object.FindObjectOfType<Flash>();
        // Each try presses LeftShift for one frame, then waits 0.5 s (25 frames of 0.02 s).
        while (!flash.light.enabled)
        {
            Say("strike the flint");
            Host.Press(KeyCode.LeftShift);
            Host.Run(0.5f);
        }

        var player = GameObject.FindWithTag("Player").transform;
        foreach (KeyPickup key in UnityEngine.Object.FindObjectsOfType(typeof(KeyPickup)))
        {
            Say("face " + key.name + " and click it");
            // Puts the player 2 units short of the key in z and 0.8 lower, so the camera, 0.8
            // above the player, is level with it.
            player.position = key.transform.position + new Vector3(0, -0.8f, -2);
            Transform cam = Camera.main.transform;
            cam.rotation = Quaternion.LookRotation(key.transform.position - cam.position);
            Host.Press(KeyCode.Mouse0);
            Host.Run(0.5f);
        }

        Say("walk into the lock");
        var lockAt = UnityEngine.Object.FindObjectOfType<LockConsumeKeys>().transform.position;
        while (Vector3.Distance(player.position, lockAt) > 0.5f)
        {
            // Steps 0.1 units a frame straight at the lock until within 0.5 of it.
            player.position += (lockAt - player.position).normalized * 0.1f;
            Host.Frame();
        }
        Say("wait for the door");
        Host.Run(5);

        // Flags with a value above zero are listed as held.
        var held = Inventory.flags.Where(f => f.Value > 0).Select(f => f.Key);
        Console.WriteLine("Keys held: {0}; lighter lit: {1}; door at {2}",
            string.Join(", ", held), flash.light.enabled, UnityEngine.Object.FindObjectOfType<Mover>().transform.position);
    }
}
