/*
 * Serializable push-message models: FCMModel pairs a notification and numeric type id with a typed
 * data payload, such as a FriendModel.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TordeLix
{
    [Serializable]
    public class FCMModel<T>
    {
        public NotificationModel notification;
        public int notificationTypeId;
        public T data;
    }

    [Serializable]
    public class FriendModel
    {
        public int Id;
        public string Avatar;
        public string Nickname;
        public string Username;
        public bool YouRequested;
        public int State;
    }
}
