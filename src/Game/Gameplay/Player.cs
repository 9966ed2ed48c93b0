/*
 * The player agent: it tracks the hiding place it occupies, dies by dropping its health to zero
 * and sending Player.Died. A respawn restores full health and leaves any hiding place.
 */
namespace Game.Gameplay
{
    public class Player : Agent
    {
        public bool IsHidden { get { return HidingPlace != null; } }
        public HidingPlace HidingPlace { get; private set; }

        // null leaves the hiding place.
        public void Hide(HidingPlace hidingPlace)
        {
            HidingPlace = hidingPlace;
        }

        public void Die()
        {
            // Health is zeroed before the message, so handlers already see IsAlive as false.
            Health = 0;
            Messages.Send(MessageID.Player.Died, this, null);
        }

        protected override void OnRespawn(SpawnPoint spawnPoint)
        {
            base.OnRespawn(spawnPoint);

            // Respawning restores 100, the same value a new Agent starts with.
            Health = 100.0f;
            HidingPlace = null;
        }
    }
}
