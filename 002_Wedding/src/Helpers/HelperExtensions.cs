/*
 * Small string and list helpers, plus accessors that read and write the bilingual fields of an
 * Event. Each Get and Set pair uses the French field when the resource culture's two-letter
 * language is "fr" and the English field for any other language, so reads and writes made under
 * one culture touch the same field. The getters return an empty string for a missing value.
 */
using System.Collections.Generic;
using Wedding.Infrastructure.Models;
using Wedding.Resources;
using Wedding.Services.Platform;

namespace Wedding.Helpers
{
    public static class HelperExtensions
    {
        /// <summary>
        /// Falls back to value2 when value1 is null or empty.
        /// </summary>
        public static string NullOrEmptyValue(string value1, string value2) =>
            string.IsNullOrEmpty(value1) ? value2 : value1;

        /// <summary>
        /// Joins the two values with " / " when both are present. For example, "A" and "B" give "A
        /// / B", and "A" and "" give "A". An empty value1 returns value2 alone.
        /// </summary>
        public static string NullAndEmptyValue(string value1, string value2) =>
            string.IsNullOrEmpty(value1) ? value2 : $"{value1}{(string.IsNullOrEmpty(value2) ? "" : $" / {value2}")}";

        public static void Add<T>(this List<T> list, T item, bool condition)
        {
            if (condition)
                list.Add(item);
        }

        public static string GetContent(this Event @event)
            => SR.Culture.TwoLetterISOLanguageName.ToLowerInvariant().Equals("fr") ? @event.ContentFR ?? string.Empty :
                @event.ContentEN ?? string.Empty;

        public static void SetContent(this Event @event, string content)
        {
            if (SR.Culture.TwoLetterISOLanguageName.ToLowerInvariant().Equals("fr"))
                @event.ContentFR = content;
            else
                @event.ContentEN = content;
       }

        public static string GetTitle(this Event @event)
            => SR.Culture.TwoLetterISOLanguageName.ToLowerInvariant().Equals("fr") ? @event.TitleFR ?? string.Empty :
            @event.TitleEN ?? string.Empty;

        public static void SetTitle(this Event @event, string title)
        {
            if (SR.Culture.TwoLetterISOLanguageName.ToLowerInvariant().Equals("fr"))
                @event.TitleFR = title;
            else
                @event.TitleEN = title;
        }

        public static string GetProgram(this Event @event)
            => SR.Culture.TwoLetterISOLanguageName.ToLowerInvariant().Equals("fr") ? @event.ProgramFR ?? string.Empty :
                @event.ProgramEN ?? string.Empty;

        public static void SetProgram(this Event @event, string program)
        {
            if (SR.Culture.TwoLetterISOLanguageName.ToLowerInvariant().Equals("fr"))
                @event.ProgramFR = program;
            else
                @event.ProgramEN = program;
        }

        public static string GetLocation(this Event @event)
            => SR.Culture.TwoLetterISOLanguageName.ToLowerInvariant().Equals("fr") ? @event.LocationFR ?? string.Empty :
                @event.LocationEN ?? string.Empty;

        public static void SetLocation(this Event @event, string location)
        {
            if (SR.Culture.TwoLetterISOLanguageName.ToLowerInvariant().Equals("fr"))
                @event.LocationFR = location;
            else
                @event.LocationEN = location;
        }

        /// <summary>
        /// Passes the event and its own Duration to the platform service and returns that service's
        /// task as is.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> AddAppointment(this Event @event, IPlatformAppointment platformAppointment) =>
            platformAppointment.AddAppointment(@event, @event.Duration);
    }
}
