/*
 * Checks how the scene starts: which difficulty applies on a direct start or one from a loading
 * screen, and where the player, enemy and item appear. It also checks that the start waits until
 * every gameplay object reports itself initialized, and that leaving the scene stops message
 * delivery.
 */
using Game;
using Game.GUI;
using Game.Gameplay;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : SceneTest
{
    // A gameplay object that reports itself initialized only when the test says so.
    private class LateObject : MonoBehaviour, IGameplayObject
    {
        public bool IsInitialized { get; set; }
        public void Initialize(GameplayDirector director) { }
        public void Reset() { }
    }

    [Fact]
    public void DirectStart_UsesInspectorDifficulty_AndSpawnsPlayerEnemyAndItems()
    {
        // The stored CHICKEN is ignored on a direct start: storage ends up as DEBUG and the
        // director uses NORMAL.
        UserSettings.SetDifficulty(EDifficulty.CHICKEN);
        Start();

        Assert.Equal(EDifficulty.DEBUG, UserSettings.GetDifficulty());
        Assert.Equal(EDifficulty.NORMAL, Director.Difficulty.Type);
        Assert.Equal(new Vector3(0, 0, 0), Director.Player.Position);
        Assert.Equal(new Vector3(20, 0, 0), Director.SpawnManager.Enemy.Position);
        Assert.True(Director.SpawnManager.Enemy.gameObject.activeSelf);
        Assert.Equal(new Vector3(3, 0, 3), Find<PlayerItem>().transform.position);
    }

    [Fact]
    public void DirectStart_OnChicken_DeactivatesTheEnemy()
    {
        Build();
        // Set between Build and the first frame, so the director starts with this difficulty.
        DemoScene.Set(Director, "m_InitialDifficulty", EDifficulty.CHICKEN);
        Play(0.25f);

        Assert.False(Director.SpawnManager.Enemy.gameObject.activeSelf);
    }

    [Fact]
    public void LoadingScreenStart_TakesDifficultyFromUserSettings_AndKeepsTheMenu()
    {
        UserSettings.SetDifficulty(EDifficulty.CHICKEN);
        Start(loadingFrom: "Menu");

        Assert.True(Find<RespawnView>().IsOpened);
        Assert.Equal(EDifficulty.CHICKEN, Director.Difficulty.Type);

        // Finishing immediately loads the scene passed as loadingFrom.
        Scene.FinishGame(true, immediately: true);
        Assert.Equal("Menu", SceneManager.LoadedSceneName);
    }

    [Fact]
    public void Scene_StartsOnlyOnceEveryGameplayObjectIsInitialized()
    {
        Build();
        LateObject late = new GameObject("Late").AddComponent<LateObject>();
        late.transform.parent = Director.transform;
        // The uninitialized late object holds the start back for a full second; once it is
        // flagged, 0.1 s is enough.
        Play(1.0f);
        Assert.False(Find<RespawnView>().IsOpened);

        late.IsInitialized = true;
        Play(0.1f);
        Assert.True(Find<RespawnView>().IsOpened);
    }

    [Fact]
    public void LeavingTheScene_ShutsTheMessageBusDown()
    {
        Start();
        int deaths = 0;
        Messages.Subscribe(MessageID.Player.Died, this, (sender, data) => deaths++);

        // After finishing, a Died message reaches no subscriber added before.
        Scene.FinishGame(false, immediately: true);
        Messages.Send(MessageID.Player.Died, null, null);

        Assert.Equal("StartScreen", SceneManager.LoadedSceneName);
        Assert.Equal(0, deaths);
    }
}
