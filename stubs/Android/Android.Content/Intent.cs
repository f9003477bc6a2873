// Stand-in for Android.Content's Intent, Android.Net.Uri and Android.Provider.CalendarContract
// (the Android host): an intent keeps its action, data and extras, and prints them as the
// activity manager logs it.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Uri = Android.Net.Uri;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        public const string ActionInsert = "android.intent.action.INSERT";

        private readonly OrderedDictionary<string, object> _extras = new OrderedDictionary<string, object>();

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; }

        public Uri Data { get; private set; }

        /// <summary>
        /// The extras in the order they were first put.
        /// </summary>
        public IReadOnlyDictionary<string, object> Extras => _extras;

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, long value) => Put(name, value);

        public Intent PutExtra(string name, int value) => Put(name, value);

        public Intent PutExtra(string name, bool value) => Put(name, value);

        public Intent SetData(Uri data)
        {
            Data = data;
            return this;
        }

        /// <summary>
        /// Every extra and its value is listed here, unlike Android's Intent.toString, which writes
        /// "Intent { act=... }" and shows only that extras exist.
        /// </summary>
        public override string ToString()
        {
            var text = Action;
            if (Data != null)
                text += " " + Data;
            if (_extras.Count > 0)
                text += " {" + string.Join(", ", _extras.Select(e => e.Key + "=" + Format(e.Value))) + "}";
            return text;
        }

        private Intent Put(string name, object value)
        {
            _extras[name] = value;
            return this;
        }

        private static string Format(object value) => value is bool b ? (b ? "true" : "false") : System.Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => _text;
    }
}

namespace Android.Provider
{
    public static class CalendarContract
    {
        public const string ExtraEventBeginTime = "beginTime";
        public const string ExtraEventEndTime = "endTime";

        public static class Events
        {
            public static Uri ContentUri { get; } = Uri.Parse("content://com.android.calendar/events");

            public static class InterfaceConsts
            {
                public const string CalendarId = "calendar_id";
                public const string Title = "title";
                public const string Description = "description";
                public const string EventLocation = "eventLocation";
                public const string EventTimezone = "eventTimezone";
                public const string EventEndTimezone = "eventEndTimezone";
            }
        }

        public static class EventsColumns
        {
            public const string AllDay = "allDay";
            public const string HasAlarm = "hasAlarm";
            public const string Availability = "availability";
        }
    }
}
