/*
 * Static store of the user's choices, with a getter and setter for each. Defaults: difficulty
 * NORMAL, look sensitivity zero, both sensitivity boost vectors (-1, -1), music volume 0.5 and
 * extra locks off.
 */
using UnityEngine;

namespace Game
{
    // Kept in memory for the session.
    public static class UserSettings
    {
        private static EDifficulty s_Difficulty = EDifficulty.NORMAL;
        private static Vector2 s_LookSensitivity = Vector2.zero;
        private static Vector2 s_SensitivityBoost = new Vector2(-1, -1);
        private static Vector2 s_SensitivityBoostAfter = new Vector2(-1, -1);
        private static float s_MusicVolume = 0.5f;
        private static bool s_ExtraLocks = false;
        private static int s_Attempts;

        /// <summary>
        /// GameMode starts as UNKNOWN, the enum's zero value, until set.
        /// </summary>
        public static EGameMode GameMode { get; set; }

        public static EDifficulty GetDifficulty() { return s_Difficulty; }
        public static void SetDifficulty(EDifficulty value) { s_Difficulty = value; }

        public static Vector2 GetLookSensitivity() { return s_LookSensitivity; }
        public static void SetLookSensitivity(Vector2 value) { s_LookSensitivity = value; }

        public static Vector2 GetSensitivityBoost() { return s_SensitivityBoost; }
        public static void SetSensitivityBoost(Vector2 value) { s_SensitivityBoost = value; }

        public static Vector2 GetSensitivityBoostAfter() { return s_SensitivityBoostAfter; }
        public static void SetSensitivityBoostAfter(Vector2 value) { s_SensitivityBoostAfter = value; }

        public static float GetMusicVolume() { return s_MusicVolume; }
        public static void SetMusicVolume(float value) { s_MusicVolume = value; }

        public static bool GetExtraLocks() { return s_ExtraLocks; }

        public static void SetAttempts(int value) { s_Attempts = value; }
    }
}
