// Stands in for Firebase Cloud Messaging (Firebase.Messaging): a device token derived from SystemInfo.deviceUniqueIdentifier, topic subscriptions, and the messages the push service hands to this device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Messaging
{
    public sealed class FirebaseMessage
    {
        public IDictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
        public string From { get; set; }
        public bool NotificationOpened { get; set; }
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token) { Token = token; }
        public string Token { get; private set; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
        public FirebaseMessage Message { get; private set; }
    }

    /// <summary>
    /// Every handler that subscribes to TokenReceived gets this device's token on a later frame. A
    /// message handed to Deliver is raised on the main thread; messages that arrive while nobody
    /// listens wait for the first MessageReceived handler, as the SDK keeps them.
    /// </summary>
    public static class FirebaseMessaging
    {
        static EventHandler<TokenReceivedEventArgs> tokenHandlers;
        static EventHandler<MessageReceivedEventArgs> messageHandlers;
        static readonly Queue<FirebaseMessage> pending = new Queue<FirebaseMessage>();

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                tokenHandlers += value;
                PlayerLoop.Post(() => { if (Subscribed(tokenHandlers, value)) Raise(value, new TokenReceivedEventArgs(DeviceToken())); });
            }
            remove { tokenHandlers -= value; }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived
        {
            add { messageHandlers += value; if (pending.Count > 0) PlayerLoop.Post(Flush); }
            remove { messageHandlers -= value; }
        }

        public static Task SubscribeAsync(string topic) { Debug.Log("FirebaseMessaging: subscribed to topic " + topic); return Task.CompletedTask; }
        public static Task UnsubscribeAsync(string topic) { Debug.Log("FirebaseMessaging: unsubscribed from topic " + topic); return Task.CompletedTask; }

        /// <summary>Not Firebase's: the push service hands a message to this device (any thread); it is raised at the next frame.</summary>
        public static void Deliver(FirebaseMessage message)
        {
            if (message == null) throw new ArgumentNullException("message");
            PlayerLoop.Post(() => { pending.Enqueue(message); Flush(); });
        }

        static void Flush()
        {
            while (messageHandlers != null && pending.Count > 0)
            {
                var args = new MessageReceivedEventArgs(pending.Dequeue());
                foreach (EventHandler<MessageReceivedEventArgs> handler in messageHandlers.GetInvocationList()) Raise(handler, args);
            }
        }

        static void Raise<T>(EventHandler<T> handler, T args)
        {
            try { handler(null, args); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static bool Subscribed(Delegate handlers, Delegate handler) { return handlers != null && handlers.GetInvocationList().Contains(handler); }

        static string DeviceToken()
        {
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes("fcm:" + SystemInfo.deviceUniqueIdentifier));
            return Convert.ToHexString(hash, 0, 8).ToLowerInvariant() + ":APA91b" + Convert.ToHexString(hash, 8, 24).ToLowerInvariant();
        }
    }
}
