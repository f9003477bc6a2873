/*
 * Shows one event for viewing and editing, and deletes it. OnNavigatedTo reads an optional
 * "eventId" parameter, loads that event or starts a new empty one, and copies its fields into
 * bindable properties. It also derives the save and delete rights from the connected guest.
 * SaveCommand writes the edited title, content and notes back into SelectedEvent, then creates or
 * updates it through the service provider and navigates back. OnPropertyChanged keeps HasChanged
 * up to date as those edited fields change.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Wedding.Helpers;
using Wedding.Infrastructure.Commands;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Models;
using Wedding.Infrastructure.Navigation;
using Wedding.Resources;
using Wedding.Services;
using Xamarin.Forms;

namespace Wedding.ViewModels.Common
{
	public class EventViewModel : NavigationServiceViewModel
	{
		private Event _selectedEvent;
		private string _name;
		private ImageSource _image;
		private string _iconName;
		private string _content;
		private string _program;
		private bool _hasProgram;
		private string _overview;
		private string _notes;
		private bool _canDelete;
		private bool _canSave;
		/// <summary>
		/// Only OnPropertyChanged writes this directly: it turns true after TitleName, Content or
		/// Notes changes, and false after a change to any other property.
		/// </summary>
		private bool _hasChanged;

		public EventViewModel(IDialogService dialogService, INavigationService navigationService, IEventAggregator aggregator, ILoggerFacade logger, IReportServiceProvider serviceProvider) : 
		    base(dialogService, navigationService, aggregator, logger, serviceProvider)
		{
			Icon = "ic_action_calendar.png";
            Title = SR.label_event;

            // Delete asks for confirmation first and leaves the screen only after the service call
            // completes; it re-evaluates when SelectedEvent or CanDelete changes.
            DeleteCommand = new DelegateCommand(() =>
            {
                // SelectedEvent is not null here after navigation, because OnNavigatedTo falls
                // back to a new Event when nothing is found.
                string message = string.Format(SR.msg_delete_notif_fmt, SelectedEvent.FormattedTitle);
                ConfirmDialog(SR.app_title, message, SR.label_yes, SR.label_cancel, async () =>
                {
                    await ServiceProvider.DeleteEvent(SelectedEvent.Id).ConfigureAwait(false);
                    await GoBackAsync(true).ConfigureAwait(false);

                });

            }, DeleteCommandCanExecute).ObservesProperty(() => SelectedEvent).ObservesProperty(() => CanDelete);

            SaveCommand = new DelegateCommand(async () =>
            {
                // Only the title, content and notes are copied back into the model; Program,
                // IconName, Overview and Image are shown but never written back here.
                SelectedEvent.SetTitle(TitleName);
                SelectedEvent.SetContent(Content);
                SelectedEvent.Notes = Notes;

                // An event with no Id has never been stored, so it is created; one with an Id, for
                // example loaded through "eventId", is updated in place.
                if (!string.IsNullOrEmpty(SelectedEvent.Id))
                    await ServiceProvider.UpdateEvent(SelectedEvent).ConfigureAwait(false);
                else
                    await ServiceProvider.NewEvent(SelectedEvent).ConfigureAwait(false);
                await GoBackAsync(true).ConfigureAwait(false);

            }, SaveCommandCanExecute).ObservesProperty(() => TitleName).ObservesProperty(() => CanSave);

            OpenMapCommand = new DelegateCommand(async () =>
            {
                // Tapping before OnNavigatedTo has set an event does nothing, so no navigation
                // happens without an id.
                if (SelectedEvent == null)
                    return;

                var parameters = new NavigationParameters
                {
                    { "eventId", SelectedEvent?.Id }
                };
                await NavigationService.NavigateToAsync<LocalizationViewModel>(parameters).ConfigureAwait(false);
            });
        }

        public Event SelectedEvent
        {
            get => _selectedEvent;
            set => SetProperty(ref _selectedEvent, value);
        }

        public string TitleName
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public ImageSource Image
        {
            get => _image;
            set => SetProperty(ref _image, value);
        }

        public string IconName
        {
            get => _iconName;
            set => SetProperty(ref _iconName, value);
        }

        public string Content
        {
            get => _content;
            set => SetProperty(ref _content, value);
        }

        public string Program
        {
            get => _program;
            set => SetProperty(ref _program, value);
        }

        public bool HasProgram
        {
            get => _hasProgram;
            set => SetProperty(ref _hasProgram, value);
        }

        public string Overview
        {
            get => _overview;
            set => SetProperty(ref _overview, value);
        }

        public string Notes
        {
            get => _notes;
            set => SetProperty(ref _notes, value);
        }

        public bool CanDelete
        {
            get => _canDelete;
            set => SetProperty(ref _canDelete, value);
        }

        public bool CanSave
        {
            get => _canSave;
            set => SetProperty(ref _canSave, value);
        }

        public bool HasChanged
        {
            get => _hasChanged;
            set => SetProperty(ref _hasChanged, value);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
			// If HasChanged's own notification reaches this method, returning here stops it from
			// re-entering and overwriting the value it was just given.
			if (propertyName == nameof(HasChanged))
                return;

            // For example, editing Notes gives true, but a later change to Image or IsBusy sets it
            // back to false, so the flag reflects only the latest change.
            HasChanged = propertyName == nameof(TitleName) || propertyName == nameof(Content) || 
			             propertyName == nameof(Notes);

            base.OnPropertyChanged(propertyName);
        }

        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            // A missing key or a value that is not a string both give null, which leads to a new
            // event below.
            string eventId = parameters.ContainsKey("eventId") ? parameters["eventId"] as string : null;
            // Both an empty id and a service result of null end in a fresh Event, so the rest of
            // this method and the commands never see a null SelectedEvent.
            SelectedEvent = (string.IsNullOrEmpty(eventId) ? null : await ServiceProvider.GetEvent(eventId).ConfigureAwait(false)) ?? new Event();
            TitleName = SelectedEvent.FormattedTitle;
            Content = SelectedEvent.FormattedContent;
            Program = SelectedEvent.FormattedProgram;
            IconName = SelectedEvent.IconName;
            Overview = SelectedEvent.Overview;
            Notes = SelectedEvent.Notes;
            Image = string.IsNullOrEmpty(SelectedEvent.Image) ? null : ImageSource.FromUri(await ServiceProvider.DownloadUrl(SelectedEvent.Image));
            // The assignments above each ran through OnPropertyChanged, and setting TitleName,
            // Content or Notes turned the flag on; this clears it so a freshly loaded event counts
            // as unchanged.
            HasChanged = false;
            HasProgram = !string.IsNullOrEmpty(Program);
            // Saving is allowed for a connected guest, or for anyone creating a new event (no
            // eventId); with no guest, an existing event is read-only.
            CanSave = ServiceProvider.ConnectedGuest != null || string.IsNullOrEmpty(eventId);
            // Only a connected guest whom UserHelper treats as admin may delete.
            CanDelete = ServiceProvider.ConnectedGuest != null && UserHelper.IsAdmin(ServiceProvider.ConnectedGuest);
            
            // Only a null title falls back to the generic label; an empty one is shown as is.
            Title = TitleName ?? SR.label_event;
            EndLoading(false);
            await base.OnNavigatedTo(parameters);
        }

        protected override Task OnNavigatedFrom(INavigationParameters parameters)
        {
            // The current event's id goes into the outgoing navigation parameters; it is null when
            // SelectedEvent is null.
            parameters.Add("eventId", SelectedEvent?.Id);
            return base.OnNavigatedFrom(parameters);
        }
   
        public DelegateCommand SaveCommand { get; }
        public DelegateCommand DeleteCommand { get; }
        public DelegateCommand OpenMapCommand { get; }

        private bool SaveCommandCanExecute()
        {
            // A title made only of spaces, such as "   ", counts as empty and keeps saving
            // disabled.
            return !string.IsNullOrWhiteSpace(TitleName) && CanSave && !IsBusy;
        }

        private bool DeleteCommandCanExecute()
        {
            return CanDelete && !IsBusy;
        }
    }
}
