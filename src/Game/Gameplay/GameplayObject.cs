/*
 * Base for objects owned by the GameplayDirector. Initialize stores the director, runs the
 * OnInitialized hook, then marks the object initialized. Reset is a hook that subclasses extend.
 */
namespace Game.Gameplay
{
    public class GameplayObject : BaseBehaviour, IGameplayObject
    {
        public GameplayDirector GameplayDirector { get; private set; }
        public bool IsInitialized { get; private set; }

        public void Initialize(GameplayDirector director)
        {
            GameplayDirector = director;
            // IsInitialized is set after the hook, so inside a first OnInitialized it still reads
            // false.
            OnInitialized();
            IsInitialized = true;
        }

        public virtual void Reset()
        {
        }

        protected virtual void OnInitialized()
        {
        }
    }
}
