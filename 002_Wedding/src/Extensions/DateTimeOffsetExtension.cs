/*
 * Formats a timestamp the way a chat list does: the short time for today, "Ontem" for one day
 * back, the English weekday name up to six days back (future dates included), and the short date
 * otherwise.
 */
using System;

namespace Wedding.Extensions
{
    public static class DateTimeOffsetExtension
    {
        public static string ToWhatsApp(this DateTimeOffset dateTime)
        {
            var today = DateTimeOffset.Now;

            if(dateTime.Date == DateTime.Today)
                return dateTime.ToString("t");

            var daysAgo = (today.Date - dateTime.Date).Days;

            if(daysAgo <= 6)
            {
                if (daysAgo == 1)
                    return "Ontem";

                return dateTime.DayOfWeek.ToString();
            }

            return dateTime.ToString("d");
        }
    }
}
