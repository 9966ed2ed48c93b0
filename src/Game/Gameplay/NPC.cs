/*
 * An Agent type with no behaviour of its own; SpawnManager collects these under the director.
 */
namespace Game.Gameplay
{
    public class NPC : Agent
    {
    }
}
