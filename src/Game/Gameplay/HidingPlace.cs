using Game.Gameplay.AI;

namespace Game.Gameplay
{
    // The player hides in it and leaves it by interacting again.
    public class HidingPlace : InteractiveObject
    {
        public AIWaypoint[] AIWaypoints { get { return GetComponentsInChildren<AIWaypoint>(true); } }

        protected override bool OnInteract(Agent agent)
        {
            Player player = (Player)agent;
            player.Hide(player.HidingPlace == this ? null : this);
            return true;
        }
    }
}
