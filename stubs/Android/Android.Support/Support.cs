// Stand-in for the Android support library's NotificationCompat and ContextCompat, and for
// Android.Media.RingtoneManager (the Android host): a built notification keeps its title and text.
using Android.App;
using Android.Content;
using Android.Graphics;
using Uri = Android.Net.Uri;

namespace Android.Support.V4.App
{
    public static class NotificationCompat
    {
        public const int VisibilityPrivate = 0;
        public const int PriorityHigh = 1;
        public const int BadgeIconLarge = 2;
        public const string CategoryMessage = "msg";

        public class Style
        {
        }

        public class BigTextStyle : Style
        {
            /// <summary>
            /// The long text is dropped in this stub; the support library shows it when the
            /// notification is expanded.
            /// </summary>
            public BigTextStyle BigText(string text) => this;
        }

        public class Builder
        {
            private string _title;
            private string _text;

            public Builder(Context context, string channelId)
            {
            }

            public Builder SetContentTitle(string title)
            {
                _title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                _text = text;
                return this;
            }

            public Builder SetVisibility(int visibility) => this;

            public Builder SetPriority(int priority) => this;

            public Builder SetVibrate(long[] pattern) => this;

            public Builder SetSmallIcon(int icon) => this;

            public Builder SetLargeIcon(Bitmap icon) => this;

            public Builder SetCategory(string category) => this;

            public Builder SetAutoCancel(bool autoCancel) => this;

            public Builder SetSound(Uri sound) => this;

            public Builder SetShowWhen(bool show) => this;

            public Builder SetColorized(bool colorize) => this;

            public Builder SetBadgeIconType(int icon) => this;

            public Builder SetNumber(int number) => this;

            public Builder SetWhen(long when) => this;

            public Builder SetStyle(Style style) => this;

            public Builder SetDefaults(int defaults) => this;

            public Builder SetContentIntent(PendingIntent intent) => this;

            /// <summary>
            /// Only the title and text set above reach the notification; every other setter returns
            /// the builder and drops its argument, unlike the support library, which records them
            /// on the notification.
            /// </summary>
            public Notification Build() => new Notification(_title, _text);
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        /// <summary>
        /// There are no resource values here: every colour is 0 (transparent).
        /// </summary>
        public static int GetColor(Context context, int id) => 0;
    }
}

namespace Android.Media
{
    public enum RingtoneType
    {
        Notification = 2
    }

    public static class RingtoneManager
    {
        public static Uri GetDefaultUri(RingtoneType type) => Uri.Parse("content://settings/system/notification_sound");
    }
}
