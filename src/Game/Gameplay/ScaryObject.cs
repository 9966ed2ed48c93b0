/*
 * A GameplayObject type with no behaviour of its own; ScaryObjectManager activates these when
 * gameplay starts.
 */
namespace Game.Gameplay
{
    public class ScaryObject : GameplayObject
    {
    }
}
