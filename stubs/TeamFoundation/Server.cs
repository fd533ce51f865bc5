// Stand-in for the Team Foundation Server 2005 event service (Microsoft.TeamFoundation.Server):
// subscriptions are kept in the stand-in's server.xml; no event is delivered.
using System;
using Microsoft.TeamFoundation.Client;

namespace Microsoft.TeamFoundation.Server
{
    public interface IEventService
    {
        int SubscribeEvent(string userId, string eventType, string filterExpression, DeliveryPreference preferences);

        Subscription[] EventSubscriptions(string userId);

        void UnsubscribeEvent(int subscriptionId);
    }

    public enum DeliveryType
    {
        EmailHtml,

        EmailPlaintext,

        Soap
    }

    public enum DeliverySchedule
    {
        Immediate,

        Daily,

        Weekly
    }

    public class DeliveryPreference
    {
        private string _address;

        private DeliveryType _type;

        private DeliverySchedule _schedule;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public DeliveryType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public DeliverySchedule Schedule
        {
            get { return _schedule; }
            set { _schedule = value; }
        }
    }

    public class Subscription
    {
        private int _id;

        private string _eventType;

        private string _subscriber;

        private DeliveryPreference _deliveryPreference;

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string EventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }

        public string Subscriber
        {
            get { return _subscriber; }
            set { _subscriber = value; }
        }

        public DeliveryPreference DeliveryPreference
        {
            get { return _deliveryPreference; }
            set { _deliveryPreference = value; }
        }
    }

    internal class EventService : IEventService
    {
        private TeamFoundationServer _server;

        public EventService(TeamFoundationServer server)
        {
            _server = server;
        }

        /// <summary>
        /// filterExpression is ignored here, while TFS keeps it as the subscription's condition;
        /// IDs in this stub start at 1 and are one more than the highest ID already stored.
        /// </summary>
        public int SubscribeEvent(string userId, string eventType, string filterExpression, DeliveryPreference preferences)
        {
            return ServerData.Use(_server, true, delegate(ServerData data)
            {
                Subscription subscription = new Subscription();
                subscription.ID = 1;
                foreach (Subscription other in data.Subscriptions)
                    subscription.ID = Math.Max(subscription.ID, other.ID + 1);
                subscription.EventType = eventType;
                subscription.Subscriber = userId;
                subscription.DeliveryPreference = preferences;
                data.Subscriptions.Add(subscription);
                return subscription.ID;
            });
        }

        public Subscription[] EventSubscriptions(string userId)
        {
            return ServerData.Use(_server, false, delegate(ServerData data)
            {
                return data.Subscriptions.FindAll(delegate(Subscription s) { return String.Equals(s.Subscriber, userId, StringComparison.OrdinalIgnoreCase); }).ToArray();
            });
        }

        public void UnsubscribeEvent(int subscriptionId)
        {
            ServerData.Use(_server, true, delegate(ServerData data)
            {
                return data.Subscriptions.RemoveAll(delegate(Subscription s) { return s.ID == subscriptionId; });
            });
        }
    }
}
