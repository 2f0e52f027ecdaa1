// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): the token and message events and topic subscription; no messaging service stands behind it, so it raises nothing by itself: the Player's push command (or a test) delivers a token or a message.
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        private static readonly object Sync = new object();
        private static readonly List<string> Topics = new List<string>();

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        // Delivers a registration token as the service would.
        public static void DeliverToken(string token)
        {
            TokenReceived?.Invoke(null, new TokenReceivedEventArgs(token));
        }

        // Delivers a notification message as the service would.
        public static void DeliverMessage(string from, string body)
        {
            var message = new FirebaseMessage { From = from, Notification = new FirebaseNotification { Body = body } };
            MessageReceived?.Invoke(null, new MessageReceivedEventArgs(message));
        }

        /// <summary>
        /// Topics passed to Subscribe, in call order.
        /// </summary>
        public static IReadOnlyList<string> SubscribedTopics
        {
            get
            {
                lock (Sync)
                {
                    return Topics.ToArray();
                }
            }
        }

        public static void Subscribe(string topic)
        {
            if (topic == null)
            {
                throw new ArgumentNullException(nameof(topic));
            }
            lock (Sync)
            {
                Topics.Add(topic);
            }
        }
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message)
        {
            Message = message;
        }

        public FirebaseMessage Message { get; }
    }

    public sealed class FirebaseMessage
    {
        public string From { get; set; }

        public FirebaseNotification Notification { get; set; }
    }

    public sealed class FirebaseNotification
    {
        public string Body { get; set; }
    }
}
