/*
 * Base for things an agent can use. Interact asks the OnInteract hook first. On success it marks
 * the object finished and sends InteractiveObject.Activated with the object as sender and the
 * agent as data. Reset clears the finished flag.
 */
namespace Game.Gameplay
{
    public class InteractiveObject : GameplayObject
    {
        public bool IsFinished { get; private set; }

        public bool Interact(Agent agent)
        {
            // A refusal leaves IsFinished unchanged and sends no message.
            if (!OnInteract(agent))
                return false;

            IsFinished = true;
            Messages.Send(MessageID.InteractiveObject.Activated, this, agent);
            return true;
        }

        public override void Reset()
        {
            base.Reset();

            IsFinished = false;
        }

        // Returns false when the object refuses to be used.
        protected virtual bool OnInteract(Agent agent)
        {
            return true;
        }
    }
}
