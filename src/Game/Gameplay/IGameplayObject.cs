/*
 * Contracts for director-managed objects, plus an empty marker interface for the player items that
 * SpawnManager.SpawnItem accepts.
 */
namespace Game.Gameplay
{
    public interface IGameplayObject
    {
        bool IsInitialized { get; }
        void Initialize(GameplayDirector director);
        void Reset();
    }

    public interface IPlayerItem
    {
    }
}
