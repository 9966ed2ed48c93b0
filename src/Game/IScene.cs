/*
 * Two-phase lifecycle contracts: a scene initializes, reports when it is ready, then starts. Scene
 * objects have a readiness flag and initialize and start callbacks that receive the scene.
 */
namespace Game
{
    public interface IScene
    {
        bool IsReady { get; }
        void Initialize();
        void Start();
    }

    public interface ISceneObject
    {
        bool IsReadyForActivation { get; }
        void Initialize(IScene scene);
        void Start(IScene scene);
    }
}
