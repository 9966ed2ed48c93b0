/*
 * Stores input configuration: the controller type comes from a serialized field, and the look and
 * movement flags and three sensitivity vectors are set through public methods. Before Initialize
 * both control flags read false and the vectors are zero. Initialize turns look and movement
 * control on, and the setters change each value afterwards.
 */
using UnityEngine;

namespace Game
{
    // Keeps what the scene gives it; the reading of devices is not part of these scripts.
    public class InputController : MonoBehaviour
    {
        /// <summary>
        /// Frontend.ControllerType reads this; DemoScene writes m_Type by reflection for gamepad
        /// runs.
        /// </summary>
        public EControllerType Type { get { return m_Type; } }
        public bool IsLookControlEnabled { get; private set; }
        public bool IsMovementControlEnabled { get; private set; }
        public Vector2 LookSensitivity { get; private set; }
        public Vector2 SensitivityBoost { get; private set; }
        public Vector2 SensitivityBoostAfter { get; private set; }

        [SerializeField]
        private EControllerType m_Type;

        public void Initialize()
        {
            IsLookControlEnabled = true;
            IsMovementControlEnabled = true;
        }

        public void EnableLookControl(bool enable) { IsLookControlEnabled = enable; }
        public void EnableMovementControl(bool enable) { IsMovementControlEnabled = enable; }
        public void SetLookSensitivity(Vector2 value) { LookSensitivity = value; }
        public void SetSensitivityBoost(Vector2 value) { SensitivityBoost = value; }
        public void SetSensitivityBoostAfter(Vector2 value) { SensitivityBoostAfter = value; }
    }
}
