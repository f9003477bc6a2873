/*
 * Backs the story menu page: it sets a background image and a button color chosen from the
 * connected guest's admin status, and opens the engagement or photos page according to the string
 * passed to OpenPageCommand. The navigation runs on the main thread, and navigating here only ends
 * the loading state.
 */
using System.Threading.Tasks;
using Wedding.Helpers;
using Wedding.Infrastructure.Commands;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Navigation;
using Wedding.Resources;
using Wedding.Services;
using Xamarin.Forms;

namespace Wedding.ViewModels.OurStory
{
    public class StoryViewModel : ViewModelBase
    {
        private string _backImage;
        private Color _mainButtonColor;
        public StoryViewModel(
            IDialogService               dialogService, 
            INavigationService           navigationService, 
            IReportServiceProvider       serviceProvider,
            IEventAggregator             aggregator, 
            ILoggerFacade                logger)
            : base(
                   dialogService,
                   navigationService,
				   aggregator,
				   logger)
        {
            Title = SR.label_our_story;
            BackImage = "our_story.jpg";

            // Kept privately because the base constructor takes no service provider.
            ServiceProvider = serviceProvider;
            // Picked once from the admin check; the two hex strings are the only choices.
            MainButtonColor = Color.FromHex(UserHelper.IsAdmin(ServiceProvider.ConnectedGuest) ? "#BB525252" : "#BBB25959");
            OpenPageCommand = new DelegateCommand<string>(async v =>
            {
                // Only the two listed keys navigate; any other string, null included, falls
                // through without action.
                switch (v)
                {
                    case "theengagement":
                        await RunOnMainThreadAsync(() => NavigationService.NavigateToAsync<TheEngagementViewModel>()).ConfigureAwait(false);
                        break;
                    case "ourphotos":
                        await RunOnMainThreadAsync(() => NavigationService.NavigateToAsync<OurPhotosViewModel>()).ConfigureAwait(false);
                        break;
                }
            });
        }

        private IReportServiceProvider ServiceProvider { get; }
        public Color MainButtonColor
        {
            get { return _mainButtonColor; }
            set { SetProperty(ref _mainButtonColor, value); }
        }
        public string BackImage
        {
            get { return _backImage; }
            set { SetProperty(ref _backImage, value); }
        }

        public DelegateCommand<string> OpenPageCommand { get; }

        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            // Nothing is fetched here, so loading ends at once, before the base handler runs.
            EndLoading();

            await base.OnNavigatedTo(parameters);
        }
    }
}
