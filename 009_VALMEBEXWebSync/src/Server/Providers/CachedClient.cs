/*
 * Holds one cached client's state: records keyed by record key, channel names, messages waiting
 * for delivery and the tick count of its last activity. Messages arrive one at a time through
 * AddMessage, as CachedSubscription.Distribute does, and leave all together through
 * PickupMessages. Identity is set from outside and is not covered by the lock.
 */
using System;
using System.Collections.Generic;
using VALMEBEX.WebSync.Core;

namespace VALMEBEX.WebSync.Server.Providers
{
    /// <summary>
    /// One client held in the Cache: its bound records, subscribed channels, pending messages and
    /// last activity. Every member takes the client's own lock, and the getters return copies.
    /// </summary>
    internal class CachedClient
    {
        private readonly object Lock = new object();
        private readonly BoundRecords BoundRecords = new BoundRecords();
        private readonly SubscribedChannels SubscribedChannels = new SubscribedChannels();
        private List<Message> Messages = new List<Message>();
        /// <summary>
        /// Environment.TickCount in milliseconds, set at creation so a new client counts as active
        /// at once.
        /// </summary>
        private int LastActivity = Environment.TickCount;

        public ClientIdentity Identity { get; set; }

        public void KeepAlive()
        {
            lock (Lock)
            {
                LastActivity = Environment.TickCount;
            }
        }

        public long GetLastActivity()
        {
            lock (Lock)
            {
                return LastActivity;
            }
        }

        public void Bind(Record record)
        {
            lock (Lock)
            {
                // A record with a key already bound replaces the earlier one.
                BoundRecords[record.Key] = record;
            }
        }

        public void Unbind(Record record)
        {
            lock (Lock)
            {
                BoundRecords.Remove(record.Key);
            }
        }

        public BoundRecords GetBoundRecords()
        {
            lock (Lock)
            {
                return BoundRecords.Clone();
            }
        }

        public void Subscribe(string channel)
        {
            lock (Lock)
            {
                // The check keeps each channel listed once, however often the client subscribes to
                // it.
                if (!SubscribedChannels.Contains(channel))
                {
                    SubscribedChannels.Add(channel);
                }
            }
        }

        public void Unsubscribe(string channel)
        {
            lock (Lock)
            {
                SubscribedChannels.Remove(channel);
            }
        }

        public SubscribedChannels GetSubscribedChannels()
        {
            lock (Lock)
            {
                return new SubscribedChannels(SubscribedChannels);
            }
        }

        public void AddMessage(Message message)
        {
            lock (Lock)
            {
                Messages.Add(message);
            }
        }

        /// <summary>
        /// Takes the pending messages out of the client; null when there are none.
        /// </summary>
        public List<Message> PickupMessages()
        {
            lock (Lock)
            {
                // Returning null rather than an empty list lets callers tell "nothing pending"
                // apart cheaply.
                if (Messages.Count == 0)
                {
                    return null;
                }

                // Swapping lists hands the caller sole ownership of the taken messages, and
                // anything added afterwards goes to the new list, so no message is handed out
                // twice or dropped between taking and clearing.
                List<Message> messages = Messages;
                Messages = new List<Message>();
                return messages;
            }
        }
    }
}
