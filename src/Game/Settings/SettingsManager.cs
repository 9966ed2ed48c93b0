/*
 * Process-wide singleton, created when the class is first used, that owns one GameSettings
 * instance.
 */
namespace Game.Settings
{
    public class SettingsManager
    {
        public static SettingsManager Instance { get; } = new SettingsManager();

        public GameSettings GameSettings { get; } = new GameSettings();
    }
}
