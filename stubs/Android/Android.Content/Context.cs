// Stand-in for Android.Content's Context and the system services it hands out (the Android host):
// the notification manager, and a telephony manager whose SIM number comes from the
// WEDDING_SIM_NUMBER environment variable.
using System;
using Android.App;
using Android.Content.Res;
using Android.Telephony;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";

        public Java.Lang.ClassLoader ClassLoader { get; } = new Java.Lang.ClassLoader();

        public Resources Resources { get; } = new Resources();

        /// <summary>
        /// The service of that name, or null for one that the stand-in has not.
        /// </summary>
        public object GetSystemService(string name)
        {
            switch (name)
            {
                case NotificationService: return new NotificationManager();
                case TelephonyService: return new TelephonyManager();
                default: return null;
            }
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics();
    }
}

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        /// <summary>
        /// The SIM's phone number: WEDDING_SIM_NUMBER, or null when it is unset or empty.
        /// </summary>
        public string Line1Number
        {
            get
            {
                var number = Environment.GetEnvironmentVariable("WEDDING_SIM_NUMBER");
                return string.IsNullOrEmpty(number) ? null : number;
            }
        }
    }
}
