using Game.GUI;
using Xunit;

public class RoundTests : SceneTest
{
    [Fact]
    public void RoundStart_ShowsRespawnView_ThenGivesControlBack()
    {
        Start();
        RespawnView view = Find<RespawnView>();
        Assert.True(view.IsOpened);
        Assert.False(Scene.InputController.IsMovementControlEnabled);

        Play(3.0f);
        Assert.False(view.IsOpened);
        Assert.Contains("[ads] interstitial ad shown", Log.ToString());
        Assert.False(Director.IsGameRunning);

        Play(0.5f);
        Assert.True(Director.IsGameRunning);
        Assert.True(Scene.InputController.IsLookControlEnabled);
        Assert.True(Scene.InputController.IsMovementControlEnabled);
    }
}
