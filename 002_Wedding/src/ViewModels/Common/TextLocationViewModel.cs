/*
 * Shows the single text location record returned by the service: its content, event name and last
 * update time, plus a map image downloaded from a fixed relative path. Everything is fetched again
 * each time the page is navigated to, and no navigation parameter is read.
 */
using System.Threading.Tasks;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Models;
using Wedding.Infrastructure.Navigation;
using Wedding.Resources;
using Wedding.Services;
using Xamarin.Forms;

namespace Wedding.ViewModels.Common
{
    public class TextLocationViewModel : NavigationServiceViewModel
    {
        /// <summary>
        /// This relative path is resolved to a URL through ServiceProvider.DownloadUrl before the
        /// image is built.
        /// </summary>
        private const string LocalizationMapPath = "images/location_map.jpg";
        private TextLocation _textLocation;
        private string _content;
        private string _eventName;
        private string _lastUpdateDate;
        private ImageSource _localizationMapImage;

        public TextLocationViewModel(IDialogService dialogService, INavigationService navigationService, IEventAggregator aggregator, ILoggerFacade logger, IReportServiceProvider serviceProvider)
            : base(dialogService, navigationService, aggregator, logger, serviceProvider)
        {
            Icon = "ic_action_textloc.png";
            Title = SR.label_localization;
        }

        public TextLocation TextLocation
        {
            get => _textLocation;
            set => SetProperty(ref _textLocation, value);
        }

        public string Content
        {
            get { return _content; }
            set { SetProperty(ref _content, value); }
        }

        public string EventName
        {
            get { return _eventName; }
            set { SetProperty(ref _eventName, value); }
        }

        public string LastUpdateDate
        {
            get { return _lastUpdateDate; }
            set { SetProperty(ref _lastUpdateDate, value); }
        }

        public ImageSource LocalizationMapImage
        {
            get { return _localizationMapImage; }
            set { SetProperty(ref _localizationMapImage, value); }
        }

        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            // When the service returns null, the three text properties below also become null
            // through the null-conditional operators.
            TextLocation = await ServiceProvider.GetTextLocation().ConfigureAwait(false);
            Content = TextLocation?.Content;
            EventName = TextLocation?.EventName;
            // The "g" format is the current culture's short date plus short time. In en-US, for
            // example, that gives "6/15/2009 1:45 PM".
            LastUpdateDate = TextLocation?.UpdatedAt.ToString("g");
            // The download URL is awaited first, and the image source is created from the Uri that
            // comes back.
            LocalizationMapImage = !string.IsNullOrEmpty(LocalizationMapPath) ?
                ImageSource.FromUri(await ServiceProvider.DownloadUrl(LocalizationMapPath)) : null;

            EndLoading(false);

            await base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Adds no parameters, unlike the other view models here, because OnNavigatedTo reads none.
        /// </summary>
        protected override Task OnNavigatedFrom(INavigationParameters parameters)
        {
            return base.OnNavigatedFrom(parameters);
        }
    }
}
