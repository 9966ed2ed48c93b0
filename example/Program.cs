/*
 * Runs the demo without a display. It builds DemoScene, then calls Engine.PlayFrame with a fixed
 * frame length until the requested time has passed or SceneManager.LoadedSceneName becomes
 * non-null. Once per simulated second it prints the director's running flag, attempt, enemy
 * position and active trap count.
 */
using Game.Gameplay;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

// Plays the scene for the seconds given: dotnet run --project example -- <seconds> [--gamepad] [--loading <StartSceneName>]
public static class Program
{
    /// <summary>
    /// 32 frames per simulated second, so frame % 32 == 0 marks each whole second.
    /// </summary>
    public const float FrameLength = 1.0f / 32.0f;

    public static void Main(string[] args)
    {
        // The default is 10 seconds, which gives 10 / (1/32) = 320 frames. The invariant culture
        // makes "2.5" parse the same in every locale.
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10.0f;
        int loading = Array.IndexOf(args, "--loading");
        // "--loading" must be followed by a value, or args[loading + 1] is out of range.
        GameScene scene = DemoScene.Build(Array.IndexOf(args, "--gamepad") >= 0, loading >= 0 ? args[loading + 1] : null);
        GameplayDirector director = scene.GetComponentInChildren<GameplayDirector>();

        for (int frame = 1; frame <= seconds / FrameLength && SceneManager.LoadedSceneName == null; frame++)
        {
            Engine.PlayFrame(FrameLength);
            // Unity's bool conversion of director is false once the object is destroyed, which
            // stops the printing.
            if (frame % 32 == 0 && director)
            {
                Vector3 enemy = director.SpawnManager.Enemy.Position;
                // The count subtracts 1 because TrapsManager's own Transform is included. Only
                // active children are returned, so one shown trap gives 2 - 1 = 1.
                int traps = director.TrapsManager.GetComponentsInChildren<Transform>().Length - 1;
                Console.WriteLine($"[{frame / 32} s] running: {director.IsGameRunning}, attempt {director.Attempt}, enemy at ({enemy.x:0.#}, {enemy.y:0.#}, {enemy.z:0.#}), traps: {traps}");
            }
        }
    }
}
