/*
 * Resolves a view model by naming convention and sets it as a page's binding context when the
 * attached AutoWireViewModel property changes. The static constructor builds one TinyIoC container
 * with the app's services before any member is used, and Resolve and RegisterSingleton read from
 * and add to that same container.
 */
using System;
using System.Globalization;
using System.Reflection;
using Wedding.Infrastructure.Events;
using Wedding.Services;
using Wedding.TinyIoC;
using Wedding.Views;
using Xamarin.Forms;

namespace Wedding.ViewModels
{
    public static class ViewModelLocator
    {
        private static readonly TinyIoCContainer _container;

        public static bool UseMockService { get; set; }

        static ViewModelLocator()
        {
            // Its change callback is what wires a view model to the page that sets the property.
            AutoWireViewModelProperty = BindableProperty.CreateAttached("AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), default(bool), propertyChanged: OnAutoWireViewModelChanged);

            _container = new TinyIoCContainer();

            _container.Register<MainViewModel>();

            _container.Register<INavigationService, NavigationService>();

            _container.Register<IDialogService, DialogService>();

            _container.Register<IApplicationSettings, ApplicationSettings>();

            _container.Register<IReportServiceProvider, ReportServiceProvider>();

            _container.Register<IEventAggregator, EventAggregator>();

            // A logger supplied by App is registered as that exact instance; otherwise the
            // DebugLogger type is registered.
            var logger = App.Get<ILoggerFacade>();

            if (logger != null)
                _container.Register(logger);
            else
                _container.Register<ILoggerFacade, DebugLogger>();
        }

        /// <summary>
        /// Only sets the UseMockService flag; the container registrations stay unchanged.
        /// </summary>
        public static void UpdateDependencies(bool useMockServices)
        {
            if (useMockServices)
            {
                UseMockService = true;
            }
            else
            {
                UseMockService = false;
            }
        }

        public static void RegisterSingleton<TInterface, T>() where TInterface : class where T : class, TInterface
        {
            _container.Register<TInterface, T>().AsSingleton();
        }

        public static T Resolve<T>() where T : class
        {
            return _container.Resolve<T>();
        }

        public static readonly BindableProperty AutoWireViewModelProperty;

        public static bool GetAutoWireViewModel(BindableObject bindable)
        {
            return (bool)bindable.GetValue(ViewModelLocator.AutoWireViewModelProperty);
        }

        public static void SetAutoWireViewModel(BindableObject bindable, bool value)
        {
            bindable.SetValue(ViewModelLocator.AutoWireViewModelProperty, value);
        }

        private static void OnAutoWireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The new value is not inspected, so any change of the property resolves and binds;
            // bindables that are not Elements are ignored.
            if (!(bindable is Element view))
                return;

            Type viewType = view.GetType();
            // For example "Wedding.Views.LoginPage" becomes "Wedding.ViewModels.LoginView", and
            // appending "Model" below gives "Wedding.ViewModels.LoginViewModel" in the view's
            // assembly. Every "Page" in the full name is replaced, not only the suffix.
            string viewName = viewType.FullName?.Replace(".Views.", ".ViewModels.").Replace("Page", "View");
            string viewAssemblyName = viewType.GetTypeInfo().Assembly.FullName;
            Type viewModelType = Type.GetType(string.Format(CultureInfo.InvariantCulture, "{0}Model, {1}", viewName, viewAssemblyName));
            // When no type matches the name, the view keeps its existing binding context.
            if (viewModelType == null)
                return;
            var viewModel = _container.Resolve(viewModelType);
            view.BindingContext = viewModel;
        }
    }
}
