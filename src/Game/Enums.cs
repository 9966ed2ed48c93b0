/*
 * Enumerations for difficulty, game mode and controller type; a field left unset holds the first
 * member.
 */
namespace Game
{
    public enum EDifficulty
    {
        DEBUG,
        CHICKEN,
        NORMAL
    }

    public enum EGameMode
    {
        UNKNOWN,
        NORMAL
    }

    public enum EControllerType
    {
        Unknown,
        Gamepad
    }
}
