/*
 * Fills the engagement page on navigation: title, text, first line and author come from resource
 * strings, the picture is loaded from a URL that the report service returns for a stored path, and
 * the overview line joins a "since" label with a fixed date. Loading ends after all values are
 * set.
 */
using System;
using System.Threading.Tasks;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Navigation;
using Wedding.Resources;
using Wedding.Services;
using Xamarin.Forms;

namespace Wedding.ViewModels.OurStory
{
    public class TheEngagementViewModel : NavigationServiceViewModel
    {
        private string _name;
        private ImageSource _image;
        private string _first;
        private string _author;
        private string _content;
        private string _overview;
        public TheEngagementViewModel(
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
            Icon = "ic_action_bank.png";
            Title = SR.label_the_engagement;
        }

        /// <summary>
        /// Bound as TitleName but backed by _name; it does not touch the page Title set in the
        /// constructor.
        /// </summary>
        public string TitleName
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }
        public ImageSource Image
        {
            get { return _image; }
            set { SetProperty(ref _image, value); }
        }
        public string First
        {
            get { return _first; }
            set { SetProperty(ref _first, value); }
        }
        public string Author
        {
            get { return _author; }
            set { SetProperty(ref _author, value); }
        }
        public string Content
        {
            get { return _content; }
            set { SetProperty(ref _content, value); }
        }
        public string Overview
        {
            get { return _overview; }
            set { SetProperty(ref _overview, value); }
        }
        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            TitleName = SR.label_our_engagement;
            Content = SR.msg_engagement_value;
            First = SR.msg_engagement_first;
            Author = SR.label_wedding_name;
            // Awaits the service for the download URL of the stored image path, then gives that
            // URL to ImageSource.FromUri; loading stays on until this returns.
            Image = ImageSource.FromUri(await ServiceProvider.DownloadUrl("events/wedding-engagement.jpg"));

            DateTime marriageDate = new DateTime(2016, 11, 1);

            // The "Y" format prints the month and year in the current culture's year-month
            // pattern, after the "since" label and a space.
            Overview = $"{SR.label_since} {marriageDate:Y}";

            EndLoading();

            await base.OnNavigatedTo(parameters);
        }
    }
}
