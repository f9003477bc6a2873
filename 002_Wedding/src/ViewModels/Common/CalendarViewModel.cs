/*
 * Backs a calendar page: on each navigation it selects the current moment, replaces the
 * highlighted special dates with a single styled entry and moves the start date to that same day.
 * The date properties and the special-date collection raise change notifications through
 * SetProperty so a bound calendar control can follow them, while the chosen-date command only
 * writes its argument to the debug output.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using FFImageLoading;
using Wedding.Infrastructure.Commands;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Models;
using Wedding.Infrastructure.Navigation;
using Wedding.Resources;
using Wedding.Services;
using Xamarin.Forms;
using XamForms.Controls;

namespace Wedding.ViewModels.Common
{
    public class CalendarViewModel : NavigationServiceViewModel
    {
        private ObservableCollection<SpecialDate> _specialDates;
        private DateTime? _minDate;
        private DateTime? _maxDate;
        private DateTime? _selectedDate;
        private DateTime? _startDate;
        private DelegateCommand<object> _dateChosenCommand;

        public CalendarViewModel(
            IDialogService               dialogService,
            INavigationService           navigationService,
            IEventAggregator             aggregator,
            ILoggerFacade                logger,
            IReportServiceProvider       serviceProvider)
            : base(
                   dialogService,
                   navigationService,
				   aggregator,
				   logger,
                   serviceProvider)
        {
            Title = SR.label_calendar;
            Icon = "ic_action_calendar.png";
        }

        public DateTime? MinDate
        {
            get { return _minDate; }
            set { SetProperty(ref _minDate, value); }
        }
        public DateTime? MaxDate
        {
            get { return _maxDate; }
            set { SetProperty(ref _maxDate, value); }
        }
        public DateTime? StartDate
        {
            get { return _startDate; }
            set { SetProperty(ref _startDate, value); }
        }
        public DateTime? SelectedDate
        {
            get { return _selectedDate; }
            set { SetProperty(ref _selectedDate, value); }
        }
        public ObservableCollection<SpecialDate> SpecialDates
        {
            get { return _specialDates; }
            set { SetProperty(ref _specialDates, value); }
        }

        /// <summary>
        /// Created lazily on first read and cached in the field, so every binding gets the same
        /// command instance; the argument is passed unchanged to Debug.WriteLine.
        /// </summary>
        public DelegateCommand<object> DateChosenCommand => _dateChosenCommand ?? (_dateChosenCommand = new DelegateCommand<object>((obj) =>
        {
            Debug.WriteLine(obj);
        }));

        protected override Task OnNavigatedTo(INavigationParameters parameters)
        {
            // DateTime.Now keeps the time of day as well as the local date.
            SelectedDate = DateTime.Now;
            // A new collection is assigned rather than the old one edited, so each visit replaces
            // any earlier special dates with exactly this one entry.
            SpecialDates = new ObservableCollection<SpecialDate>
            {
                new SpecialDate(new DateTime(2020, 12, 05))
                {
                    TextColor = Color.Black,
                    BorderColor = Color.LawnGreen,
                    BorderWidth = 4,
                    BackgroundColor = Color.FromHex("#FFEEAEA5"),
                }
            };

            // Set to the same day as the special date above, so both point at one day.
            StartDate = new DateTime(2020, 12, 05);

            return Task.CompletedTask;
        }
    }
}
