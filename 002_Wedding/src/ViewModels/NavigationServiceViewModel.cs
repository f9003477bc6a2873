/*
 * Base for view models that hold the report service provider and navigate from code that may run
 * off the UI thread. Each helper marshals its navigation call onto the main thread through
 * RunOnMainThreadAsync and completes when that navigation does.
 */
using System.Threading.Tasks;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Navigation;
using Wedding.Services;

namespace Wedding.ViewModels
{
    public class NavigationServiceViewModel : ViewModelBase
    {
        #region Fields

        protected readonly IReportServiceProvider ServiceProvider;

        #endregion Fields

        #region Constructors

        public NavigationServiceViewModel(
            IDialogService dialogService,
            INavigationService navigationService,
            IEventAggregator aggregator,
            ILoggerFacade logger,
            IReportServiceProvider serviceProvider)
            : base(dialogService, navigationService, aggregator, logger)
        {
            ServiceProvider = serviceProvider;
        }

        #endregion Constructors

        #region Methods

        protected async Task GoBackAsync(bool reload)
        {
            // The flag travels under the "reload" key in the parameters handed to GoBack and on to
            // NavigateBackAsync.
            var param = new NavigationParameters
            {
                {"reload", reload}
            };
            // GoBack sends failures through HandleException, which logs and rethrows, so the
            // returned task faults and the caller sees them.
            await RunOnMainThreadAsync(async() => await GoBack(param).ConfigureAwait(false)).ConfigureAwait(false);
        }

        protected async Task NavigateToAsync<TViewModel>() where TViewModel : ViewModelBase
        {
            await RunOnMainThreadAsync(async() => await NavigationService.NavigateToAsync<TViewModel>().ConfigureAwait(false)).ConfigureAwait(false);
        }

        protected async Task NavigateToAsync<TViewModel>(INavigationParameters parameters) where TViewModel : ViewModelBase
        {
            await RunOnMainThreadAsync(async() => await NavigationService.NavigateToAsync<TViewModel>(parameters).ConfigureAwait(false)).ConfigureAwait(false);
        }

        #endregion Methods
    }
}
