/*
 * Shows the photos that the report service has loaded as a tappable grid: the Photos collection is
 * rebuilt from ServiceProvider.LoadedPhotos on each navigation and whenever the service reports
 * that property changed. Tapping a photo opens the photo viewer with that photo's position in the
 * list, and Destroy removes the event handler added in the constructor.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using FFImageLoading;
using Wedding.Helpers;
using Wedding.Infrastructure.Commands;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Models;
using Wedding.Infrastructure.Navigation;
using Wedding.Resources;
using Wedding.Services;
using Xamarin.Forms;

namespace Wedding.ViewModels.OurStory
{
    public class OurPhotosViewModel : NavigationServiceViewModel
    {
        private ObservableCollection<PhotoEntry> _photos;
        public OurPhotosViewModel(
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
            Icon = "ic_photo_camera2.png";
            Title = SR.label_our_photos;

            ItemTappedCommand = new DelegateCommand<PhotoEntry>(async photo =>
            {
                if (photo == null)
                {
                    return;
                }

                NavigationParameters parameters = new NavigationParameters();
                // IndexOf gives the tapped photo's position in the current Photos collection, for
                // example 2 for the third photo, which the viewer uses as its starting position.
                parameters.Add("photoIndex", Photos.IndexOf(photo));
                
                await NavigationService.NavigateToAsync<PhotoViewerViewModel>(parameters).ConfigureAwait(false);
            });

            // Subscribed until Destroy so photos that finish loading later still replace the grid.
            ServiceProvider.PropertyChanged += OnServiceProviderPropertyChanged;
        }

        public ObservableCollection<PhotoEntry> Photos
        {
            get { return _photos; }
            set { SetProperty(ref _photos, value); }
        }

        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                BeginLoading(SR.label_loading_data);

                // Calls the handler directly with a LoadedPhotos change so photos the service
                // already holds appear at once; the null sender does no harm because the handler
                // ignores it.
                OnServiceProviderPropertyChanged(null, new PropertyChangedEventArgs(nameof(IReportServiceProvider.LoadedPhotos)));

                await base.OnNavigatedTo(parameters);
            }
            finally
            {
                EndLoading();
            }
        }

        private void OnServiceProviderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property names and a null LoadedPhotos leave the current grid untouched.
            if (e.PropertyName == nameof(IReportServiceProvider.LoadedPhotos) && ServiceProvider.LoadedPhotos != null)
            {
                // A new collection is built each time rather than editing the old one, so the grid
                // is replaced as a whole.
                Photos = new ObservableCollection<PhotoEntry>(ServiceProvider.LoadedPhotos);
            }
        }

        public override void Destroy()
        {
            ServiceProvider.PropertyChanged -= OnServiceProviderPropertyChanged;
            base.Destroy();
        }

        public DelegateCommand<PhotoEntry> ItemTappedCommand { get; }
    }
}
