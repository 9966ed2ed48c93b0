/*
 * A GameplayObject type with no behaviour of its own.
 */
namespace Game.Gameplay
{
    public class DifficultyControlledItem : GameplayObject
    {
    }
}
