// Stand-in for XamForms.Controls.Calendar (not served by any registry here): holds the dates and look it is given (the phone prints them).
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace XamForms.Controls
{
    public class Calendar : ContentView
    {
        public static readonly BindableProperty StartDateProperty = BindableProperty.Create(nameof(StartDate), typeof(DateTime), typeof(Calendar), DateTime.Today);
        /// <summary>
        /// MinDate and MaxDate are only stored, so no day is disabled and SelectedDate is not
        /// checked against them; the library's calendar disables days outside that range.
        /// </summary>
        public static readonly BindableProperty MinDateProperty = BindableProperty.Create(nameof(MinDate), typeof(DateTime?), typeof(Calendar));
        public static readonly BindableProperty MaxDateProperty = BindableProperty.Create(nameof(MaxDate), typeof(DateTime?), typeof(Calendar));
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(Calendar), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty SpecialDatesProperty = BindableProperty.Create(nameof(SpecialDates), typeof(IEnumerable<SpecialDate>), typeof(Calendar));
        /// <summary>
        /// Nothing here executes DateCommand; the library's calendar executes it with the date when
        /// a day is tapped, and sets SelectedDate.
        /// </summary>
        public static readonly BindableProperty DateCommandProperty = BindableProperty.Create(nameof(DateCommand), typeof(ICommand), typeof(Calendar));
        public static readonly BindableProperty SelectedBorderWidthProperty = BindableProperty.Create(nameof(SelectedBorderWidth), typeof(int), typeof(Calendar));
        public static readonly BindableProperty DisabledBorderColorProperty = BindableProperty.Create(nameof(DisabledBorderColor), typeof(Color), typeof(Calendar));
        public static readonly BindableProperty ShowNumberOfWeekProperty = BindableProperty.Create(nameof(ShowNumberOfWeek), typeof(bool), typeof(Calendar));
        public static readonly BindableProperty StartDayProperty = BindableProperty.Create(nameof(StartDay), typeof(DayOfWeek), typeof(Calendar));
        public static readonly BindableProperty TitleLeftArrowTextColorProperty = BindableProperty.Create(nameof(TitleLeftArrowTextColor), typeof(Color), typeof(Calendar));
        public static readonly BindableProperty TitleRightArrowTextColorProperty = BindableProperty.Create(nameof(TitleRightArrowTextColor), typeof(Color), typeof(Calendar));

        public DateTime StartDate
        {
            get { return (DateTime)GetValue(StartDateProperty); }
            set { SetValue(StartDateProperty, value); }
        }

        public DateTime? MinDate
        {
            get { return (DateTime?)GetValue(MinDateProperty); }
            set { SetValue(MinDateProperty, value); }
        }

        public DateTime? MaxDate
        {
            get { return (DateTime?)GetValue(MaxDateProperty); }
            set { SetValue(MaxDateProperty, value); }
        }

        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        public IEnumerable<SpecialDate> SpecialDates
        {
            get { return (IEnumerable<SpecialDate>)GetValue(SpecialDatesProperty); }
            set { SetValue(SpecialDatesProperty, value); }
        }

        public ICommand DateCommand
        {
            get { return (ICommand)GetValue(DateCommandProperty); }
            set { SetValue(DateCommandProperty, value); }
        }

        public int SelectedBorderWidth
        {
            get { return (int)GetValue(SelectedBorderWidthProperty); }
            set { SetValue(SelectedBorderWidthProperty, value); }
        }

        public Color DisabledBorderColor
        {
            get { return (Color)GetValue(DisabledBorderColorProperty); }
            set { SetValue(DisabledBorderColorProperty, value); }
        }

        public bool ShowNumberOfWeek
        {
            get { return (bool)GetValue(ShowNumberOfWeekProperty); }
            set { SetValue(ShowNumberOfWeekProperty, value); }
        }

        public DayOfWeek StartDay
        {
            get { return (DayOfWeek)GetValue(StartDayProperty); }
            set { SetValue(StartDayProperty, value); }
        }

        public Color TitleLeftArrowTextColor
        {
            get { return (Color)GetValue(TitleLeftArrowTextColorProperty); }
            set { SetValue(TitleLeftArrowTextColorProperty, value); }
        }

        public Color TitleRightArrowTextColor
        {
            get { return (Color)GetValue(TitleRightArrowTextColorProperty); }
            set { SetValue(TitleRightArrowTextColorProperty, value); }
        }
    }
}
