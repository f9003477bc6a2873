// Stand-in for XamForms.Controls.Calendar (not served by any registry here): a date the calendar marks, with its look.
using System;
using Xamarin.Forms;

namespace XamForms.Controls
{
    public class SpecialDate
    {
        public SpecialDate(DateTime date)
        {
            Date = date;
        }

        public DateTime Date { get; set; }

        public Color TextColor { get; set; }

        public Color BorderColor { get; set; }

        public int BorderWidth { get; set; }

        public Color BackgroundColor { get; set; }
    }
}
