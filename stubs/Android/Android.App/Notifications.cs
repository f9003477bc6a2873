// Stand-in for Android.App's notifications (the Android host): the notification manager keeps
// the channels created and the notifications posted, for the device and tests to read.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
        public Notification(string title, string text)
        {
            Title = title;
            Text = text;
        }

        public string Title { get; }

        public string Text { get; }
    }

    public enum NotificationImportance
    {
        Max = 5
    }

    [Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
        Vibrate = 2
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; }

        public NotificationImportance Importance { get; }

        public string Description { get; set; }

        public int LightColor { get; set; }

        /// <summary>
        /// Does nothing in this stub; on Android it sets whether the channel's notifications may
        /// show as badges on the app icon.
        /// </summary>
        public void SetShowBadge(bool showBadge)
        {
        }

        public void EnableLights(bool lights)
        {
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        private static readonly ConcurrentDictionary<string, NotificationChannel> _channels = new ConcurrentDictionary<string, NotificationChannel>();
        private static readonly ConcurrentDictionary<int, Notification> _posted = new ConcurrentDictionary<int, Notification>();

        /// <summary>
        /// The channels created, by id.
        /// </summary>
        public static IReadOnlyDictionary<string, NotificationChannel> Channels => _channels;

        /// <summary>
        /// The notifications showing now, by id.
        /// </summary>
        public static IReadOnlyDictionary<int, Notification> Posted => _posted;

        /// <summary>
        /// A channel whose id is already present is replaced whole here, while Android, on
        /// re-creating a channel, only updates its name and description and keeps its importance.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel) => _channels[channel.Id] = channel;

        public void Notify(int id, Notification notification) => _posted[id] = notification;

        public void Cancel(int id) => _posted.TryRemove(id, out _);

        public void CancelAll() => _posted.Clear();
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x8000000
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        private PendingIntent()
        {
        }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent();
    }
}
