/*
 * Loads one emergency-contact record from the report service each time the page is shown and
 * copies its names and phone numbers into separate bindable string properties. The whole record
 * stays available as Emergency, while the flat properties give the page one value per field: a
 * security chief and two further contacts, each with two phone numbers. Loading is ended once the
 * copy is done and before the base navigation handler runs.
 */
using System.Threading.Tasks;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Models;
using Wedding.Infrastructure.Navigation;
using Wedding.Resources;
using Wedding.Services;

namespace Wedding.ViewModels.Common
{
    public class EmergencyViewModel : NavigationServiceViewModel
    {
        /// <summary>
        /// Backing fields for the flat properties; within this class they are only filled by
        /// OnNavigatedTo, each from the record member of the same name.
        /// </summary>
        private Emergency _emergency;
        private string _securityChiefName;
        private string _securityChiefPhone1;
        private string _securityChiefPhone2;
        private string _name1;
        private string _name1Phone1;
        private string _name1Phone2;
        private string _name2;
        private string _name2Phone1;
        private string _name2Phone2;

        public EmergencyViewModel(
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
            // Icon and Title are set once here and are not changed by navigation.
            Icon = "ic_action_emergency.png";
            Title = SR.label_emergency;
        }

        /// <summary>
        /// Holds the fetched record; it is null when the service returns null, and then every flat
        /// property below is also set to null.
        /// </summary>
        public Emergency Emergency
        {
            get { return _emergency; }
            set { SetProperty(ref _emergency, value); }
        }
        public string Name1
        {
            get { return _name1; }
            set { SetProperty(ref _name1, value); }
        }
        public string Name1Phone1
        {
            get { return _name1Phone1; }
            set { SetProperty(ref _name1Phone1, value); }
        }
        public string Name1Phone2
        {
            get { return _name1Phone2; }
            set { SetProperty(ref _name1Phone2, value); }
        }
        public string Name2
        {
            get { return _name2; }
            set { SetProperty(ref _name2, value); }
        }
        public string Name2Phone1
        {
            get { return _name2Phone1; }
            set { SetProperty(ref _name2Phone1, value); }
        }
        public string Name2Phone2
        {
            get { return _name2Phone2; }
            set { SetProperty(ref _name2Phone2, value); }
        }
        public string SecurityChiefName
        {
            get { return _securityChiefName; }
            set { SetProperty(ref _securityChiefName, value); }
        }
        public string SecurityChiefPhone1
        {
            get { return _securityChiefPhone1; }
            set { SetProperty(ref _securityChiefPhone1, value); }
        }
        public string SecurityChiefPhone2
        {
            get { return _securityChiefPhone2; }
            set { SetProperty(ref _securityChiefPhone2, value); }
        }

        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            // ConfigureAwait(false) means the setters below may run off the main thread, which
            // relies on SetProperty raising changes in a way the bindings accept.
            // Stored before the fields are copied so the Emergency property and the separate
            // fields describe the same record.
            Emergency = await ServiceProvider.GetEmergency().ConfigureAwait(false);
            // The null-conditional reads turn a missing record into null for each field instead of
            // throwing, and they read the Emergency property, so they copy from the record just
            // stored.
            Name1 = Emergency?.Name1;
            Name1Phone1 = Emergency?.Name1Phone1;
            Name1Phone2 = Emergency?.Name1Phone2;
            Name2 = Emergency?.Name2;
            Name2Phone1 = Emergency?.Name2Phone1;
            Name2Phone2 = Emergency?.Name2Phone2;
            SecurityChiefName = Emergency?.SecurityChiefName;
            SecurityChiefPhone1 = Emergency?.SecurityChiefPhone1;
            SecurityChiefPhone2 = Emergency?.SecurityChiefPhone2;

            // Called after all nine fields are assigned, so the page leaves its loading state only
            // once every value is present.
            EndLoading();

            await base.OnNavigatedTo(parameters);
        }

        protected override Task OnNavigatedFrom(INavigationParameters parameters)
        {
            return base.OnNavigatedFrom(parameters);
        }
    }
}
