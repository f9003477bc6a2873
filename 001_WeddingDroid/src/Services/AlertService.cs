/*
 * Posts, cancels and clears local notifications through the Android NotificationManager. Send
 * gives a notification without an id the next value of a static counter, then builds a
 * high-priority big-text notification with the logo and the default notification sound. It
 * optionally adds default sound and vibration and a tap intent, then posts it under that id, so
 * posting with an id already showing replaces that notification. The public Send passes no intent,
 * so those notifications open nothing when tapped.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Support.V4.App;
using Java.Lang;
using Plugin.CurrentActivity;
using Wedding.Services;
using Notification = Wedding.Services.Notification;
[assembly: Xamarin.Forms.Dependency(typeof(Wedding.Droid.Services.AlertService))]
namespace Wedding.Droid.Services
{
    public class AlertService : IAlertService
    {
        /// <summary>
        /// This channel is used whenever the caller passes a null channel id.
        /// </summary>
        internal static readonly string CHANNEL_ID = "wed_alerts_notification";
        /// <summary>
        /// The counter is incremented before use, so the first generated id is 2. It restarts with
        /// each process and can match an id a caller supplied, in which case the later notification
        /// replaces the earlier one.
        /// </summary>
        private static int CurrentScheduleId = 1;

        public void Send(Notification notification, string channelId = null)
        {
            Send(notification, channelId ?? CHANNEL_ID, null);
        }

        void Send(Notification notification, string channelId, Intent pushIntent)
        {
            if (!notification.Id.HasValue)
            {
                CurrentScheduleId++;
                // The id is written back into the caller's object so the caller can pass it to
                // Cancel later.
                notification.Id = CurrentScheduleId;
            }

            Context context = CrossCurrentActivity.Current.AppContext;
            var alarmSound = RingtoneManager.GetDefaultUri(RingtoneType.Notification);

            var largeIcon = BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.ic_logo);

            NotificationCompat.Builder builder = new NotificationCompat.Builder(context, channelId)
                .SetVisibility(NotificationCompat.VisibilityPrivate)
                .SetPriority(NotificationCompat.PriorityHigh)
                .SetVibrate(new long[] { 1, 1, 1 })
                .SetSmallIcon(Resource.Drawable.ic_logo)
                .SetLargeIcon(largeIcon)
                .SetCategory(NotificationCompat.CategoryMessage)
                .SetAutoCancel(true)
                .SetContentTitle(notification.Title)
                .SetContentText(notification.Message)
                .SetSound(alarmSound)
                .SetShowWhen(true)
                .SetColorized(true)
                .SetBadgeIconType(NotificationCompat.BadgeIconLarge)
                .SetNumber(notification.Number ?? 1)
                .SetWhen(JavaSystem.CurrentTimeMillis())
                .SetStyle(new NotificationCompat.BigTextStyle()
                    .BigText(notification.Message));

            if (notification.PlaySound || notification.Vibrate)
            {
                var defaults = notification.PlaySound ? NotificationDefaults.Sound : NotificationDefaults.Vibrate;
                // The flags equal exactly the requested set. Sound only gives Sound|Sound = Sound,
                // Vibrate only gives Vibrate, and both give Sound|Vibrate.
                defaults |= notification.Vibrate ? NotificationDefaults.Vibrate : NotificationDefaults.Sound;
                builder.SetDefaults((int)defaults);
            }

            if (pushIntent != null)
            {
                // Request code 0 with UpdateCurrent makes equal intents share one PendingIntent,
                // with the newest intent's extras replacing older ones.
                PendingIntent pendingIntent = PendingIntent.GetActivity(context, 0, pushIntent, PendingIntentFlags.UpdateCurrent);
                builder.SetContentIntent(pendingIntent);
            }

            NotificationManager notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            // Id.Value always has a value here because it was assigned above. When no manager is
            // returned, nothing is posted.
            notificationManager?.Notify(notification.Id.Value, builder.Build());
        }

        public void CancelAll()
        {
            Context context = CrossCurrentActivity.Current.AppContext;
            NotificationManager notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            notificationManager?.CancelAll();
        }

        public void Cancel(int notificationId)
        {
            Context context = CrossCurrentActivity.Current.AppContext;
            NotificationManager notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            notificationManager?.Cancel(notificationId);
        }
    }
}
