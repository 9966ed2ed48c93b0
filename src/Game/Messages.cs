/*
 * A static publish–subscribe hub keyed by integer message IDs. Subscriptions sit as (id,
 * subscriber, handler) entries in one static list that exists only between Initialize and
 * Deinitialize; outside that window Subscribe, Unsubscribe and Send do nothing. Send calls each
 * handler registered for the id, in subscription order, with the sender and data. Unsubscribe
 * removes entries that match all three values.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    public static class MessageID
    {
        /// <summary>
        /// Send compares only these numbers, so each ID must be distinct across the nested classes.
        /// </summary>
        public static class Noise { public const int Appeared = 1; }
        public static class Player { public const int Died = 2; }
        public static class InteractiveObject { public const int Activated = 3; }
        public static class Enemy { public const int Reanimated = 4; }
        public static class Tutorial { public const int ZoneExit = 5; }
        public static class Game { public const int Message = 6; }
    }

    public static class Messages
    {
        private static List<Subscription> s_Subscriptions;

        private struct Subscription
        {
            public int ID;
            public object Subscriber;
            public Action<object, object> Handler;
        }

        public static void Initialize()
        {
            // Calling Initialize again replaces the list and drops every existing subscription.
            s_Subscriptions = new List<Subscription>();
        }

        public static void Deinitialize()
        {
            s_Subscriptions = null;
        }

        public static void Subscribe(int id, object subscriber, Action<object, object> handler)
        {
            // Duplicates are kept: subscribing the same triple twice makes each Send call the
            // handler twice, and one Unsubscribe then removes both.
            s_Subscriptions?.Add(new Subscription { ID = id, Subscriber = subscriber, Handler = handler });
        }

        public static void Unsubscribe(int id, object subscriber, Action<object, object> handler)
        {
            // Handlers match by delegate equality, so callers must pass a delegate equal to the
            // one they subscribed.
            s_Subscriptions?.RemoveAll(s => s.ID == id && s.Subscriber == subscriber && s.Handler == handler);
        }

        public static void Send(int id, object sender, object data)
        {
            if (s_Subscriptions == null)
                return;

            // A copy, so that handlers may subscribe and unsubscribe while the message is sent.
            foreach (Subscription subscription in s_Subscriptions.ToArray())
            {
                // A handler that throws stops delivery to the entries after it, since the
                // exception leaves Send.
                if (subscription.ID == id)
                    subscription.Handler(sender, data);
            }
        }
    }
}
