/*
 * Backs a full-screen photo viewer: AllPhotos mirrors the report service's LoadedPhotos, refreshed
 * on navigation and on each change notification, and CurrentPosition is set from the "photoIndex"
 * navigation parameter. It derives from ViewModelBase, which takes no service provider, so it
 * keeps its own reference and listens to the provider's PropertyChanged until Destroy.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using FFImageLoading;
using Wedding.Infrastructure.Commands;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Models;
using Wedding.Infrastructure.Navigation;
using Wedding.Resources;
using Wedding.Services;
using Xamarin.Forms;

namespace Wedding.ViewModels.OurStory
{
    public class PhotoViewerViewModel : ViewModelBase
    {
        private int _currentPosition;

        /// <summary>
        /// Starts as an empty collection so bindings see no null before photos are copied in.
        /// </summary>
        private ObservableCollection<PhotoEntry> _allPhotos = new ObservableCollection<PhotoEntry>();
        public PhotoViewerViewModel(
            IDialogService               dialogService,
            INavigationService           navigationService,
            IEventAggregator             aggregator,
            ILoggerFacade                logger,
            IReportServiceProvider       serviceProvider)
            : base(
                   dialogService,
                   navigationService,
				   aggregator,
				   logger)
        {
            Icon = "ic_photo_camera2.png";
            Title = SR.label_our_photos;
            ServiceProvider = serviceProvider;

            ServiceProvider.PropertyChanged += OnServiceProviderPropertyChanged;
        }

        private IReportServiceProvider ServiceProvider { get; }
        public ObservableCollection<PhotoEntry> AllPhotos
        {
            get { return _allPhotos; }
            set { SetProperty(ref _allPhotos, value); }
        }
        public int CurrentPosition
        {
            get { return _currentPosition; }
            set { SetProperty(ref _currentPosition, value); }
        }
        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            // Photos are copied in before the position is set, so the position refers to the list
            // just loaded.
            OnServiceProviderPropertyChanged(null, new PropertyChangedEventArgs(nameof(IReportServiceProvider.LoadedPhotos)));

            // A missing key or a value that is not an int becomes 0; for example photoIndex 3
            // gives 3, and an absent parameter starts at the first photo.
            CurrentPosition = (parameters.ContainsKey("photoIndex") ? parameters["photoIndex"] as int? : null) ?? 0;

            await base.OnNavigatedTo(parameters);
        }

        private void OnServiceProviderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IReportServiceProvider.LoadedPhotos) && ServiceProvider.LoadedPhotos != null)
            {
                AllPhotos = new ObservableCollection<PhotoEntry>(ServiceProvider.LoadedPhotos);
            }
        }

        public override void Destroy()
        {
            ServiceProvider.PropertyChanged -= OnServiceProviderPropertyChanged;
            base.Destroy();
        }
    }
}
