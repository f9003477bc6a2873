/*
 * Creates a new wishes entry or edits an existing one. OnNavigatedTo loads the entry named by
 * "wishesId", or starts a fresh one, copies its fields into editable properties, and picks a
 * random color when none is set. The OnPropertyChanged override keeps HasChanged tied to the most
 * recent property change. SaveCommand writes the properties back to the entry and updates or
 * creates it depending on whether it has an Id. It then shows a toast and navigates back.
 */
using System;
using System.Threading.Tasks;
using CarouselView.FormsPlugin.Abstractions;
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
    public class WishesEditViewModel : NavigationServiceViewModel
    {
        private WishesEntry _selectedWishes;
        private string _content;
        private string _guestName;
        private string _colorName;
        private bool _canSave;
        private bool _hasChanged;

        public WishesEditViewModel(IDialogService dialogService, INavigationService navigationService, IEventAggregator aggregator, ILoggerFacade logger, IReportServiceProvider serviceProvider)
            : base(dialogService, navigationService, aggregator, logger, serviceProvider)
        {
            Icon = "ic_action_checked.png";
            Title = SR.label_your_wishes;
            // Saving copies the edited values onto the loaded entry object itself before sending
            // it to the service.
            SaveCommand = new DelegateCommand(async () =>
            {
                SelectedWishes.Content = Content;
                SelectedWishes.GuestName = GuestName;
                // Every save marks the entry visible, whatever its previous state.
                SelectedWishes.Visible = true;
                SelectedWishes.ColorName = ColorName;
                // An Id means the entry already exists and is updated. A new WishesEntry has no
                // Id, so it is created instead.
                if (!string.IsNullOrEmpty(SelectedWishes.Id))
                {
                    await ServiceProvider.UpdateWishes(SelectedWishes).ConfigureAwait(false);
                }
                else
                {
                    await ServiceProvider.NewWishes(SelectedWishes).ConfigureAwait(false);
                }

                ToastInfo(SR.msg_operation_completed_notif);

                await GoBackAsync(true).ConfigureAwait(false);
            }, SaveCommandCanExecute)
            .ObservesProperty(() => Content)
            .ObservesProperty(() => HasChanged)
            .ObservesProperty(() => CanSave);
        }

        public WishesEntry SelectedWishes
        {
            get => _selectedWishes;
            set => SetProperty(ref _selectedWishes, value);
        }

        public string Content
        {
            get => _content;
            set => SetProperty(ref _content, value);
        }

        public string GuestName
        {
            get => _guestName;
            set => SetProperty(ref _guestName, value);
        }

        public string ColorName
        {
            get => _colorName;
            set => SetProperty(ref _colorName, value);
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

        /// <summary>
        /// Every property change except HasChanged itself sets HasChanged to whether that change
        /// was to Content. So if Content is set and then ColorName, HasChanged goes true and then
        /// false again.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // This guard stops the HasChanged setter from re-entering this method and overwriting
            // its own value.
            if (propertyName != nameof(HasChanged))
                HasChanged = propertyName == nameof(Content);

            base.OnPropertyChanged(propertyName);
        }

        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            var wishesId = parameters.ContainsKey("wishesId") ? parameters["wishesId"] as string : null;
            var wishes = !string.IsNullOrEmpty(wishesId) ?
                await ServiceProvider.GetWishes(wishesId).ConfigureAwait(false) : null;

            // With no id, or when the entry is not found, a new WishesEntry is edited and will be
            // created on save.
            SelectedWishes = wishes ?? new WishesEntry();
            GuestName = SelectedWishes.GuestName;
            Content = SelectedWishes.Content;
            ColorName = SelectedWishes.ColorName;
            if (string.IsNullOrEmpty(ColorName))
            {
                // Random.Next excludes its upper bound, so with 10 names the index falls between 0
                // and 9.
                ColorName = ColorHelper.ColorNames[new Random().Next(0, ColorHelper.ColorNames.Length)];
            }

            // Resets the flag because setting Content above has just made it true.
            HasChanged = false;
            // An unconnected user can create a new entry, but editing an existing one requires a
            // connected guest.
            CanSave = ServiceProvider.ConnectedGuest != null || string.IsNullOrEmpty(wishesId);

            if (!string.IsNullOrEmpty(GuestName))
            {
                Title = $"{SR.label_the_wishes}: {GuestName}";
            }

            EndLoading(false);

            await base.OnNavigatedTo(parameters);
        }

        protected override Task OnNavigatedFrom(INavigationParameters parameters)
        {
            parameters.Add("wishesId", SelectedWishes?.Id);
            return base.OnNavigatedFrom(parameters);
        }

        public DelegateCommand SaveCommand { get; }

        /// <summary>
        /// Content must contain a non-space character. IsBusy is read here but is not one of the
        /// observed properties.
        /// </summary>
        private bool SaveCommandCanExecute()
        {
            return !string.IsNullOrWhiteSpace(Content) && CanSave && !IsBusy;
        }
    }
}
