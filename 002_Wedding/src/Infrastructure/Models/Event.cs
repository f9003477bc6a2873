/*
 * Maps a scheduled wedding event from the events collection, with English and French text, a
 * geographic point, a duration and an ordering index. Properties marked Ignored are computed when
 * read rather than stored. Formatted title, content and program come from helper extensions, and
 * the event kind is parsed from the Type string.
 */
using Plugin.CloudFirestore;
using Plugin.CloudFirestore.Attributes;
using System;
using Wedding.Extensions;
using Wedding.Helpers;
using GeoPoint = Plugin.CloudFirestore.GeoPoint;

namespace Wedding.Infrastructure.Models
{
    public class Event : BaseEntity
    {
        // Collection path in Firestore
        public static string CollectionPath = "events";

        public bool Visible { get; set; }

        public DateTime Date { get; set; }

        public string TitleEN { get; set; }

        public string TitleFR { get; set; }

        public string ContentEN { get; set; }

        public string ContentFR { get; set; }

        public string ProgramEN { get; set; }

        public string ProgramFR { get; set; }

        public string LocationEN { get; set; }

        public string LocationFR { get; set; }

        public string IconName { get; set; }

        public string Image { get; set; }

        public string Notes { get; set; }

        public GeoPoint Location { get; set; }

        public int Duration { get; set; }

        public string Type { get; set; }

        public int Index { get; set; }

        [Ignored]
        public string FormattedContent
        {
            get { return HelperExtensions.GetContent(this); }
        }

        [Ignored]
        public string FormattedTitle
        {
            get { return HelperExtensions.GetTitle(this); }
        }

        [Ignored]
        public string FormattedProgram
        {
            get { return HelperExtensions.GetProgram(this); }
        }

        [Ignored]
        public string Overview
        {
            // Formats the date as a long date and a short time in the current culture, joined by "
            // @ ".
            get { return $"{Date:D} @ {Date:t}"; }
        }

        [Ignored]
        public EventType EventType
        {
            // Derived from the stored Type string by FromString, with EventType.Unknown supplied
            // as its default argument.
            get { return Type.FromString(EventType.Unknown); }
        }
    }
}
