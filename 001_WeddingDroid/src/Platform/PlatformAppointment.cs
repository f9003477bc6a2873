/*
 * Opens the device calendar's insert screen, prefilled from an Event: its title, program text and
 * location. The event window starts at evt.Date and lasts durationInHours, and both ends are
 * converted to epoch milliseconds by GetDateTimeMS. The method does not store the event itself. It
 * only launches the calendar activity from the current Activity. It returns true when the launch
 * raised no exception and false when any step threw.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Provider;
using Plugin.CurrentActivity;
using Wedding.Helpers;
using Wedding.Infrastructure.Models;
using Wedding.Services.Platform;
using Xamarin.Forms;
using Activity = Android.App.Activity;

[assembly: Dependency(typeof(Wedding.Droid.Platform.PlatformAppointment))]
namespace Wedding.Droid.Platform
{
    public class PlatformAppointment : IPlatformAppointment
    {
        /// <summary>
        /// The value is static and fixed at 1, and it is sent as the calendar id of every insert.
        /// </summary>
        static int _calendarId = 1;

        public Task<bool> AddAppointment(Event evt, int durationInHours)
        {
            try
            {
                var start = evt.Date;
                // For example, a start of 18:00 with durationInHours 5 gives an end of 23:00.
                var end = start.AddHours(durationInHours);

                var dateBegin = GetDateTimeMS(start);
                var dateEnd = GetDateTimeMS(end);

                Intent calIntent = new Intent(Intent.ActionInsert);
                calIntent.PutExtra(CalendarContract.Events.InterfaceConsts.CalendarId, _calendarId);
                calIntent.PutExtra(CalendarContract.Events.InterfaceConsts.Title, evt.FormattedTitle);
                calIntent.PutExtra(CalendarContract.Events.InterfaceConsts.Description, evt.FormattedProgram);
                calIntent.PutExtra(CalendarContract.ExtraEventBeginTime, dateBegin);
                calIntent.PutExtra(CalendarContract.ExtraEventEndTime, dateEnd);
                calIntent.PutExtra(CalendarContract.EventsColumns.AllDay, false);
                calIntent.PutExtra(CalendarContract.EventsColumns.HasAlarm, true);
                calIntent.PutExtra(CalendarContract.EventsColumns.Availability, 0);
                calIntent.PutExtra(CalendarContract.Events.InterfaceConsts.EventTimezone, "UTC+1");
                calIntent.PutExtra(CalendarContract.Events.InterfaceConsts.EventEndTimezone, "UTC+1");
                calIntent.PutExtra(CalendarContract.Events.InterfaceConsts.EventLocation, evt.GetLocation());
                calIntent.SetData(CalendarContract.Events.ContentUri);
                // The `as` cast yields null when the current activity is missing or is not an
                // Android Activity. StartActivity then throws, and the catch turns that into
                // false.
                var context = CrossCurrentActivity.Current.Activity as Activity;
                context.StartActivity(calIntent);
                // All work here is synchronous, so the result is wrapped in a completed task.
                return Task.FromResult(true);
            }
            catch
            {
                return Task.FromResult(false);
            }
        }

        public static long GetDateTimeMS(DateTime date)
        {
            // ToUniversalTime treats a Local or Unspecified date as local time. Subtracting the
            // UTC Unix epoch then gives milliseconds since the epoch, the form the begin and end
            // extras take. For example, one second past the epoch gives 1000.
            var dt = date.ToUniversalTime() - new DateTime(1970,1,1, 0, 0, 0, DateTimeKind.Utc);
            return (long)dt.TotalMilliseconds;
        }
    }
}
