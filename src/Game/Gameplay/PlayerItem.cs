namespace Game.Gameplay
{
    // An item the player picks up.
    public class PlayerItem : InteractiveObject, IPlayerItem
    {
        protected override bool OnInteract(Agent agent)
        {
            SetActive(false);
            return true;
        }
    }
}
