/*
 * Manages event subscriptions on the Team Foundation server through an event service created from
 * BuildManager's server when the object is constructed. Subscribe registers SOAP delivery to a
 * given URL for check-in, project-created and project-deleted events, in that order. Unsubscribe
 * removes every subscription held by a user and returns them. The overloads without a user take
 * the configured server's full user name.
 */
using System;
using Microsoft.TeamFoundation.Server;
using System.Diagnostics;
using System.Resources;

namespace TeamFoundationExtensions
{
    public class TeamEvents
    {
        private IEventService _service;

        public TeamEvents()
        {
            _service = Factory.CreateEventService(BuildManager.Instance.Server);
        }

        public void Subscribe(string serviceUrl)
        {
            Subscribe(Configuration.Current.Server.FullUserName, serviceUrl);
        }

        public void Subscribe(string userId, string serviceUrl)
        {
            // All three events share this one preference: SOAP delivery to serviceUrl, sent
            // immediately.
            DeliveryPreference preference = new DeliveryPreference();

            preference.Address = serviceUrl;

            preference.Type = DeliveryType.Soap;

            preference.Schedule = DeliverySchedule.Immediate;

            // Each event is subscribed with an empty filter string. A negative id counts as
            // failure and throws, which leaves any earlier subscriptions from this call in place.
            int result = _service.SubscribeEvent(userId, "CheckinEvent", "", preference);

            if (result < 0 )
            {
                throw new ApplicationException("Unable to subscribe to checkin event");
            }

            Trace.WriteLine("Subscribed to: CheckinEvent(" + result + ")");

            result = _service.SubscribeEvent(userId, "ProjectCreatedEvent", "", preference);

            if (result < 0)
            {
                throw new ApplicationException("Unable to subscribe to project created event");
            }

            Trace.WriteLine("Subscribed to: ProjectCreatedEvent(" + result + ")");

            result = _service.SubscribeEvent(userId, "ProjectDeletedEvent", "", preference);

            if (result < 0)
            {
                throw new ApplicationException("Unable to subscribe to project deleted event");
            }

            Trace.Write("Subscribed to: ProjectDeletedEvent(" + result + ")");
        }

        public Subscription[] Unsubscribe()
        {
            return Unsubscribe(Configuration.Current.Server.FullUserName);
        }

        public Subscription[] Unsubscribe(string userId)
        {
            if (String.IsNullOrEmpty(userId))
            {
                throw new ArgumentException("UserId has to be specified", "userId");
            }

            // Subscriptions are removed one at a time, and the returned array lists every
            // subscription that was found, so an empty array means nothing was removed.
            Subscription[] subs = _service.EventSubscriptions(userId);

            foreach (Subscription sub in subs)
            {
                _service.UnsubscribeEvent(sub.ID);

                Trace.WriteLine("Unsubscribed to: " + sub.EventType + "(" + sub.ID + ")");
            }
            return subs;
        }
    }
}
