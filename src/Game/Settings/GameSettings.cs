/*
 * Fixed configuration reached through SettingsManager.Instance.GameSettings: three attempts, three
 * message delays of 5, 10 and 20, an entry per difficulty, a default sensitivity of (1, 1) and
 * gamepad look-assistant values. Each value is built once and the properties are get-only, but the
 * Messages list itself can still be changed by callers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Settings
{
    // The game's settings, with their values in the initializers.
    public class GameSettings
    {
        public int Attempts { get; } = 3;

        public List<MessageSettings> Messages { get; } = new List<MessageSettings>
        {
            new MessageSettings(5.0f),
            new MessageSettings(10.0f),
            new MessageSettings(20.0f)
        };

        public PlayerSettings Player { get; } = new PlayerSettings();

        private List<DificultySettings> m_Difficulties = new List<DificultySettings>
        {
            new DificultySettings(EDifficulty.DEBUG),
            new DificultySettings(EDifficulty.CHICKEN),
            new DificultySettings(EDifficulty.NORMAL)
        };

        private SensitivitySettings m_Sensitivity = new SensitivitySettings();

        /// <summary>
        /// Find returns null when no entry has the type. Each of the three EDifficulty values has
        /// an entry here, so those lookups succeed.
        /// </summary>
        public DificultySettings GetDificultySettings(EDifficulty type)
        {
            return m_Difficulties.Find(settings => settings.Type == type);
        }

        /// <summary>
        /// Each call returns the same shared instance.
        /// </summary>
        public SensitivitySettings GetSensitivity()
        {
            return m_Sensitivity;
        }
    }

    /// <summary>
    /// Carries only the difficulty it belongs to; GetDificultySettings matches on it.
    /// </summary>
    public class DificultySettings
    {
        public EDifficulty Type { get; private set; }

        public DificultySettings(EDifficulty type)
        {
            Type = type;
        }
    }

    public class MessageSettings
    {
        public float Delay { get; private set; }

        public MessageSettings(float delay)
        {
            Delay = delay;
        }
    }

    public class SensitivitySettings
    {
        public Vector2 Default { get; } = new Vector2(1.0f, 1.0f);
    }

    public class PlayerSettings
    {
        public GamepadSettings GamepadSettings { get; } = new GamepadSettings();
    }

    public class GamepadSettings
    {
        /// <summary>
        /// Arguments are (boost, boost-after): horizontal uses 2.0 and 0.5, vertical 1.5 and 0.25.
        /// </summary>
        public SensitivityAssistantSettings HorizontalLookAssistant { get; } = new SensitivityAssistantSettings(2.0f, 0.5f);
        public SensitivityAssistantSettings VerticalLookAssistant { get; } = new SensitivityAssistantSettings(1.5f, 0.25f);
    }

    public class SensitivityAssistantSettings
    {
        public float DefaultSpeedBoost { get; private set; }
        public float DefaultSpeedBoostAfter { get; private set; }

        public SensitivityAssistantSettings(float defaultSpeedBoost, float defaultSpeedBoostAfter)
        {
            DefaultSpeedBoost = defaultSpeedBoost;
            DefaultSpeedBoostAfter = defaultSpeedBoostAfter;
        }
    }
}
