/*
 * Displays one wishes entry, read-only, fetched by the "wishesId" navigation parameter. It copies
 * the entry's content, guest name, date name and color into bindable properties. Unlike the edit
 * page, it creates no new entry when the id is missing.
 */
using Wedding.Helpers;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Models;
using Wedding.Infrastructure.Navigation;
using Wedding.Resources;
using Wedding.Services;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Wedding.ViewModels.Common
{
    public class WishesEntryViewModel : NavigationServiceViewModel
    {
        private WishesEntry _selectedWishes;
        private string _content;
        private string _guestName;
        private string _dateName;
        private string _colorName;

        public WishesEntryViewModel(
            IDialogService dialogService, 
            INavigationService navigationService, 
            IEventAggregator aggregator, 
            ILoggerFacade logger, 
            IReportServiceProvider serviceProvider) 
            : base(dialogService, navigationService, aggregator, logger, serviceProvider)
        {
            Icon = "ic_action_checked.png";
            Title = SR.label_wishes;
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

        public string DateName
        {
            get => _dateName;
            set => SetProperty(ref _dateName, value);
        }

        public string ColorName
        {
            get => _colorName;
            set => SetProperty(ref _colorName, value);
        }

        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            var wishesId = parameters.ContainsKey("wishesId") ? parameters["wishesId"] as string : null;
            // With a missing or empty id, SelectedWishes stays null and no service call is made.
            SelectedWishes = !string.IsNullOrEmpty(wishesId) ?
                await ServiceProvider.GetWishes(wishesId).ConfigureAwait(false) : null;

            // The null-conditional operators make all four displayed fields null when no entry was
            // loaded.
            Content = SelectedWishes?.Content;
            GuestName = SelectedWishes?.GuestName;
            DateName = SelectedWishes?.DateName;
            ColorName = SelectedWishes?.ColorName;

            EndLoading(false);

            await base.OnNavigatedTo(parameters);
        }

        protected override Task OnNavigatedFrom(INavigationParameters parameters)
        {
            // Passes the entry id onward, or null when nothing was loaded.
            parameters.Add("wishesId", SelectedWishes?.Id);
            return base.OnNavigatedFrom(parameters);
        }
    }
}
