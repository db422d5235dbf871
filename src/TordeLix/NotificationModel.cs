/*
 * Notification with id, title and body; the text fields default to empty strings rather than null.
 */
using System;

namespace TordeLix
{
    [Serializable]
    public class NotificationModel
    {
        public int NotificationId;
        public string Body = string.Empty;
        public string Title = string.Empty;
    }
}
