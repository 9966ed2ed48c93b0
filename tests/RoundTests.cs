/*
 * Plays whole rounds of the built scene frame by frame and checks what the director, input
 * controller, views and captured console log show: round start, the story message, deaths across
 * attempts, winning, pausing, stored options and the tutorial wait. Each test starts the scene,
 * advances time with Play, then asserts, and every time adds up from Start's own 0.25 s.
 */
using Game;
using Game.GUI;
using Game.Gameplay;
using Game.Settings;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RoundTests : SceneTest
{
    /// <summary>
    /// Matched as a substring of the whole log, so it only proves the line appeared at some point
    /// in the test.
    /// </summary>
    private const string ShowLose = "[host] com.unity3d.player.UnityPlayer.currentActivity.ShowLose()";

    [Fact]
    public void RoundStart_ShowsRespawnView_ThenGivesControlBack()
    {
        Start();
        RespawnView view = Find<RespawnView>();
        Assert.True(view.IsOpened);
        Assert.False(Scene.InputController.IsMovementControlEnabled);

        // By 3.25 s the view has closed and an ad has been logged, but the game is not yet
        // running; by 3.75 s it runs with look and movement input restored.
        Play(3.0f);
        Assert.False(view.IsOpened);
        Assert.Contains("[ads] interstitial ad shown", Log.ToString());
        Assert.False(Director.IsGameRunning);

        Play(0.5f);
        Assert.True(Director.IsGameRunning);
        Assert.True(Scene.InputController.IsLookControlEnabled);
        Assert.True(Scene.InputController.IsMovementControlEnabled);
    }

    [Fact]
    public void StoryMessage_GoesOutItsDelayAfterTheRoundStart_OneARound()
    {
        Start();
        List<object> sent = new List<object>();
        Messages.Subscribe(MessageID.Game.Message, this, (sender, data) => sent.Add(data));

        // With Start's 0.25 s, nothing is sent by 8.45 s and exactly the first configured message
        // is sent by 8.75 s; a further 30 s must not add a second one.
        Play(3.5f + 4.7f);
        Assert.Empty(sent);
        Play(0.3f);
        Assert.Equal(new object[] { SettingsManager.Instance.GameSettings.Messages[0] }, sent);

        Play(30.0f);
        Assert.Single(sent);
    }

    [Fact]
    public void PlayerDeath_BeforeTheLastAttempt_StartsANewRound()
    {
        // The 4 s of play gets the round running, and each change made below must be undone by the
        // new round.
        Start();
        Play(4.0f);
        Enemy enemy = Director.SpawnManager.Enemy;
        enemy.TeleportTo(new Vector3(5, 0, 5));
        Director.TrapsManager.SpawnTrap(new Vector3(1, 0, 1));
        InteractiveObject door = Find<OpenableInteractiveObject>();
        door.Interact(Director.Player);
        Director.Player.transform.position = new Vector3(9, 0, 9);

        Director.Player.Die();

        // One death before the last attempt raises the attempt to 2 and puts the scene back in its
        // opening state.
        Assert.Contains(ShowLose, Log.ToString());
        Assert.Equal(2, Director.Attempt);
        Assert.Equal(new Vector3(20, 0, 0), enemy.Position);
        Assert.True(Director.TrapsManager.IsPositionValid(new Vector3(1, 0, 1)));
        Assert.False(door.IsFinished);
        Assert.True(Director.Player.IsAlive);
        Assert.Equal(Vector3.zero, Director.Player.Position);
        Assert.True(Find<RespawnView>().IsOpened);
        Assert.False(Director.IsGameRunning);

        // A trap placed while the respawn view is up leaves the spot free; 2.1 s later the same
        // call takes it.
        Director.TrapsManager.SpawnTrap(new Vector3(1, 0, 1));
        Assert.True(Director.TrapsManager.IsPositionValid(new Vector3(1, 0, 1)));
        Play(2.1f);
        Director.TrapsManager.SpawnTrap(new Vector3(1, 0, 1));
        Assert.False(Director.TrapsManager.IsPositionValid(new Vector3(1, 0, 1)));
    }

    [Fact]
    public void PlayerDeath_OnTheLastAttempt_FailsTheGame()
    {
        Start();
        // Deaths raise the attempt to 3 and stop there; only the third opens the failed view, and
        // the player then stays dead.
        Director.Player.Die();
        Director.Player.Die();
        Assert.Equal(3, Director.Attempt);
        Assert.False(Find<GameFailedView>().IsOpened);

        Director.Player.Die();
        Assert.Equal(3, Director.Attempt);
        Assert.True(Find<GameFailedView>().IsOpened);
        Assert.False(Director.Player.IsAlive);

        // The menu loads late: the scene is still Clean at 5.9 s and is StartScreen by 6.1 s.
        Play(5.9f);
        Assert.Equal("Clean", SceneManager.LoadedSceneName);
        Play(0.2f);
        Assert.Equal("StartScreen", SceneManager.LoadedSceneName);
    }

    [Theory]
    [InlineData(false, "StartScreen")]
    [InlineData(true, "NintendoStartScene")]
    public void FinalObject_OnceFinished_WinsAndLoadsTheMenuOfTheController(bool gamepad, string menu)
    {
        Start(gamepad);
        Play(4.0f);
        // Activating the first InteractiveObject found and using the door must not end the game;
        // only using that object itself does.
        InteractiveObject final = Find<InteractiveObject>();
        Messages.Send(MessageID.InteractiveObject.Activated, final, null);
        Find<OpenableInteractiveObject>().Interact(Director.Player);
        Assert.False(Find<GameFinishedView>().IsOpened);
        Assert.True(Director.IsGameRunning);

        final.Interact(Director.Player);
        Assert.True(Find<GameFinishedView>().IsOpened);
        Assert.False(Director.IsGameRunning);
        Play(2.1f);
        // An ad entry must follow the last GameFinishedView log entry within 2.1 s.
        Assert.Contains("[ads]", Log.ToString().Substring(Log.ToString().LastIndexOf("GameFinishedView")));
        Assert.Equal("Clean", SceneManager.LoadedSceneName);
        Play(4.0f);
        Assert.Equal(menu, SceneManager.LoadedSceneName);
    }

    [Fact]
    public void Pause_FreezesTimeAndTellsTheHost_UntilResumed()
    {
        Start();
        // Pausing right after Start freezes level time at 0.25 s through 5 s of frames while the
        // respawn view stays open; after resuming, 3.5 s is enough for the game to run.
        Director.Pause(true);
        Play(5.0f);

        Assert.Contains("[host] com.unity3d.player.UnityPlayer.currentActivity.ShowPause()", Log.ToString());
        Assert.True(Find<RespawnView>().IsOpened);
        Assert.Equal(0.25f, Time.timeSinceLevelLoad);

        Director.Pause(false);
        Play(3.5f);
        Assert.True(Director.IsGameRunning);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void StoredOptions_AreApplied_WithGamepadDefaultsForNegativeBoosts(bool gamepad)
    {
        // Values are stored before Start so that initialization reads them. A zero look
        // sensitivity comes back as (1, 1). A negative boost component becomes a default only on
        // gamepad: (0, -1) gives (0, 1.5) and (-1, 0) gives (0.5, 0). Without a gamepad, both
        // boosts read zero.
        UserSettings.SetLookSensitivity(Vector2.zero);
        UserSettings.SetSensitivityBoost(new Vector2(0, -1));
        UserSettings.SetSensitivityBoostAfter(new Vector2(-1, 0));
        UserSettings.SetMusicVolume(0.7f);
        Start(gamepad);

        InputController input = Scene.InputController;
        Assert.Equal(new Vector2(1, 1), input.LookSensitivity);
        Assert.Equal(gamepad ? new Vector2(0, 1.5f) : Vector2.zero, input.SensitivityBoost);
        Assert.Equal(gamepad ? new Vector2(0.5f, 0) : Vector2.zero, input.SensitivityBoostAfter);
        Assert.Equal(0.7f, Director.MusicVolume);
        Assert.True(Director.AudioManager.Music.isPlaying);
    }

    [Fact]
    public void Options_AreStoredAndApplied_AndResetToDefault()
    {
        Start();
        InputController input = Scene.InputController;
        // Music is stopped first, so the assert below shows that setting the volume starts it
        // again.
        Director.ActivateMusic(false);
        Assert.False(Director.AudioManager.Music.isPlaying);
        Director.MusicVolume = 0.2f;
        Director.SetLookSensitivity(new Vector2(2, 3));
        Director.SetSensitivityBoost(new Vector2(4, 5));
        Director.SetSensitivityBoostAfter(new Vector2(6, 7));

        // The setters both store to UserSettings and apply to the input controller; the asserts
        // sample both sides.
        Assert.True(Director.AudioManager.Music.isPlaying);
        Assert.Equal(0.2f, UserSettings.GetMusicVolume());
        Assert.Equal(new Vector2(2, 3), UserSettings.GetLookSensitivity());
        Assert.Equal(new Vector2(4, 5), input.SensitivityBoost);
        Assert.Equal(new Vector2(6, 7), UserSettings.GetSensitivityBoostAfter());

        Director.ResetOptionsToDefault();
        Assert.Equal(0.5f, Director.MusicVolume);
        Assert.Equal(new Vector2(1, 1), input.LookSensitivity);
        Assert.Equal(new Vector2(2, 1.5f), UserSettings.GetSensitivityBoost());
        Assert.Equal(new Vector2(0.5f, 0.25f), input.SensitivityBoostAfter);
    }

    [Fact]
    public void Tutorial_StartsInactive_AndAZoneExitEndsTheWait()
    {
        // Build runs without Play so the tutorial is marked unfinished before the first frame; the
        // 0.25 s after it then matches Start.
        Build();
        DemoScene.Set(Find<TutorialManager>(), "m_IsTutorialFinished", false);
        Play(0.25f);
        Assert.True(Director.IsTutorial);
        Assert.False(Find<TutorialManager>().gameObject.activeSelf);
        Assert.True(WaitingForTutorial());

        Messages.Send(MessageID.Tutorial.ZoneExit, this, null);
        Assert.False(WaitingForTutorial());
    }

    /// <summary>
    /// Reads the director's private waiting flag by reflection; a renamed field makes GetField
    /// return null and the cast throw.
    /// </summary>
    private bool WaitingForTutorial()
    {
        return (bool)typeof(GameplayDirector).GetField("m_IsWaitingForTutorial", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Director);
    }
}
