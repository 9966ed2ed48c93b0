/*
 * Gives every test a fresh start: the constructor loads Clean, resets the time scale and sends
 * console output into a new Log. Build then creates the scene and finds its director, and Start
 * adds 0.25 s of play.
 */
using Game.Gameplay;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene from a clean start; the engine stand-in and the game's
// statics are shared.
public abstract class SceneTest
{
    protected StringWriter Log = new StringWriter();
    protected GameScene Scene;
    protected GameplayDirector Director;

    protected SceneTest()
    {
        SceneManager.LoadScene("Clean");
        // Time scale is shared between tests, so a value left by an earlier one is cleared here.
        Time.timeScale = 1.0f;
        Console.SetOut(Log);
    }

    protected void Build(bool gamepad = false, string loadingFrom = null)
    {
        Scene = DemoScene.Build(gamepad, loadingFrom);
        Director = Find<GameplayDirector>();
    }

    protected void Start(bool gamepad = false, string loadingFrom = null)
    {
        Build(gamepad, loadingFrom);
        Play(0.25f);
    }

    protected T Find<T>()
    {
        // Passing true includes inactive objects, so closed views are found too.
        return Scene.GetComponentInChildren<T>(true);
    }

    protected void Play(float seconds)
    {
        // Runs whole frames of FrameLength until their sum reaches seconds; with a frame length of
        // 0.05, Play(0.25) runs five frames.
        for (float t = 0; t < seconds; t += Program.FrameLength)
            Engine.PlayFrame(Program.FrameLength);
    }
}
