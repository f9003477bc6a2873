using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Wedding.ViewModels;
using Wedding.Views;
using Wedding.Infrastructure.Navigation;
using Xamarin.Forms;

namespace Wedding.Services
{
    /// <summary>
    /// Resolves pages from view model types by naming convention and raises From/To navigation
    /// events on view models.
    /// </summary>
    public class NavigationService : INavigationService
    {
        #region Public Methods

        public Task InitializeAsync()
        {
            return NavigateToAsync<LoginViewModel>();
        }

        public ViewModelBase PreviousPageViewModel
        {
            get
            {
                var mainPage = Application.Current.MainPage as NavigationPage;
                // The previous page is the second-to-last entry; fewer than two pages means there
                // is none.
                if (mainPage == null || mainPage.Navigation.NavigationStack.Count < 2) return null;
                return mainPage.Navigation.NavigationStack[mainPage.Navigation.NavigationStack.Count - 2].BindingContext as ViewModelBase;
            }
        }

        public bool CanNavigateBack
        {
            get
            {
                var mainPage = Application.Current.MainPage as NavigationPage;
                if (mainPage == null) return false;
                return mainPage.Navigation.NavigationStack.Count > 1;
            }
        }

        public async Task PushAsync(Page page, bool animated)
        {
            var navigationPage = Application.Current.MainPage as NavigationPage;

            if (navigationPage != null)
            {
                await navigationPage.Navigation.PushAsync(page, animated).ConfigureAwait(false);
            }
        }

        public async Task<Page> PopAsync(bool animated)
        {
            var navigationPage = Application.Current.MainPage as NavigationPage;

            if (navigationPage != null)
            {
                return await navigationPage.Navigation.PopAsync(animated).ConfigureAwait(false);
            }

            return null;
        }

        /// <summary>
        /// A convenience version of INavigationService.NavigateToAsync which uses an empty NavigationParameters.
        /// </summary>
        /// <typeparam name="TViewModel">The View Model type.</typeparam>
        public Task NavigateToAsync<TViewModel>() where TViewModel : ViewModelBase
        {
            return NavigateToAsync<TViewModel>(new NavigationParameters());
        }

        /// <summary>
        /// Navigates to a page type according to it's associated View Model type.
        /// </summary>
        /// <typeparam name="TViewModel">View Model Type</typeparam>
        /// <param name="parameters">Active parameters for the transition.</param>
        /// <remarks>e.g. NavigateToAsync&lt;LoginViewModel&gt;(...) will navigate to LoginPage.</remarks>
        public Task NavigateToAsync<TViewModel>(INavigationParameters parameters) where TViewModel : ViewModelBase
        {
            return InternalNavigateToAsync(typeof(TViewModel), parameters);
        }

        /// <summary>
        /// A convenience version of INavigationService.NavigateToAsync which uses an empty NavigationParameters.
        /// </summary>
        /// <param name="viewModelType">The View Model type.</param>
        public Task NavigateToAsync(Type viewModelType)
        {
            return NavigateToAsync(viewModelType, new NavigationParameters());
        }

        /// <summary>
        /// Navigates to a page type according to it's associated View Model type.
        /// </summary>
        /// <param name="viewModelType">View Model Type</param>
        /// <param name="parameters">Active parameters for the transition.</param>
        /// <remarks>e.g. NavigateToAsync&lt;LoginViewModel&gt;(...) will navigate to LoginPage.</remarks>
        public async Task NavigateToAsync(Type viewModelType, INavigationParameters parameters)
        {
            // Types that do not derive from ViewModelBase are ignored silently.
            if (viewModelType.IsSubclassOf(typeof(ViewModelBase)))
            {
                await InternalNavigateToAsync(viewModelType, parameters).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Pops back one NavigationPage in the application. A convenience version of INavigationService.NavigateBackAsync which uses an empty NavigationParameters.
        /// </summary>
        public async Task NavigateBackAsync()
        {
            await NavigateBackAsync(new NavigationParameters()).ConfigureAwait(false);
        }

        /// <summary>
        /// Pops back one NavigationPage in the application.
        /// </summary>
        /// <param name="parameters">Active NavigationParameters for the transition.</param>
        public async Task NavigateBackAsync(INavigationParameters parameters)
        {
            // Raise the "NavigateFrom" event. The awaits keep the caller's (the UI thread's) context,
            // so the pages and view models are touched there.
            await InternalNavigateFrom(parameters);

            var mainPage = Application.Current.MainPage;
            if (mainPage is NavigationPage)
            {
                var navigationPage = (NavigationPage)mainPage;
                await navigationPage.Navigation.PopAsync();

                // Raise the "NavigateTo" event.
                var currentPageViewModel = navigationPage?.CurrentPage.BindingContext as ViewModelBase;
                if (currentPageViewModel != null)
                {
                    await currentPageViewModel.RaiseNavigate(NavigationMode.To, parameters).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Removes the previous page from the back stack.
        /// </summary>
        public Task RemovePreviousFromBackStackAsync()
        {
            var navigationPage = Application.Current.MainPage as NavigationPage;

            if (navigationPage != null)
            {
                // Throws if the stack holds fewer than two pages.
                navigationPage.Navigation.RemovePage(navigationPage.Navigation.NavigationStack[navigationPage.Navigation.NavigationStack.Count - 2]);
            }

            return Task.FromResult(true);
        }

        public Task RemoveBackStackAsync()
        {
            var navigationPage = Application.Current.MainPage as NavigationPage;

            if (navigationPage != null)
            {
                // Walks down from the page below the top, so only the current page remains.
                for (int i = navigationPage.Navigation.NavigationStack.Count - 2; i >= 0; i--)
                {
                    var page = navigationPage.Navigation.NavigationStack[i];
                    navigationPage.Navigation.RemovePage(page);
                }
            }

            return Task.FromResult(true);
        }
        #endregion

        #region Private Methods

        async Task InternalNavigateFrom(INavigationParameters parameters)
        {
            // The page being left is the one on top, before the push or the pop.
            var previousViewModel = (Application.Current.MainPage as NavigationPage)?.CurrentPage?.BindingContext as ViewModelBase;
            if (previousViewModel != null)
            {
                await previousViewModel.RaiseNavigate(NavigationMode.From, parameters).ConfigureAwait(false);
            }
        }

        async Task InternalNavigateToAsync(Type viewModelType, INavigationParameters parameters)
        {
            // Raise the "NavigateFrom" event. The awaits keep the caller's (the UI thread's) context,
            // so the page is created, shown and told of the navigation there.
            await InternalNavigateFrom(parameters);

            Page newPage = CreatePage(viewModelType);

            // Login and main pages replace the whole navigation root, clearing history.
            if (newPage is LoginPage || newPage is MainPage)
            {
                Application.Current.MainPage = new MainNavigationView(newPage);
            }
            else if (newPage != null)
            {
                var mainPage = Application.Current.MainPage as MainNavigationView;

                if (mainPage != null)
                    await mainPage.PushAsync(newPage);
                else
                    Application.Current.MainPage = new CustomNavigationView(newPage);
            }

            // Raise the "NavigateTo" event.
            var currentPageViewModel = newPage?.BindingContext as ViewModelBase;
            if (currentPageViewModel != null)
            {
                await currentPageViewModel.RaiseNavigate(NavigationMode.To, parameters).ConfigureAwait(false);
            }
        }

        internal static Type GetViewTypeForViewModel(Type viewModelType)
        {
            // The convention is e.g. Wedding.ViewModels.Common.WishesViewModel ->
            // Wedding.Views.Common.WishesPage, in the same assembly.
            var viewName = viewModelType.FullName?.Replace(".ViewModels.", ".Views.").Replace("ViewModel", "Page");
            var viewAssemblyName = viewModelType.GetTypeInfo().Assembly.FullName;
            return Type.GetType(string.Format(CultureInfo.InvariantCulture, "{0}, {1}", viewName, viewAssemblyName));
        }

        internal static Page CreatePage(Type viewModelType)
        {
            try
            {
                var pageType = GetViewTypeForViewModel(viewModelType);

                if (pageType == null)
                {
                    throw new Exception($"Cannot locate page type for {viewModelType}");
                }

                // The page type needs a public parameterless constructor; failures are logged and
                // give null, so navigation does nothing.
                return Activator.CreateInstance(pageType) as Page;
            }
            catch (Exception e)
            {
                App.GetService<ILoggerFacade>()?.LogException(e);
                return null;
            }
        }

        static Type GetTypeFromTypeName(AssemblyName assemblyName, string typeName)
        {
            return Type.GetType(string.Format(CultureInfo.InvariantCulture, "{0}, {1}", typeName, assemblyName.FullName));
        }

        AssemblyName GetAssemblyName()
        {
            return GetType().GetTypeInfo().Assembly.GetName();
        }
        #endregion
    }
}
