using Wedding.ViewModels;
using Xamarin.Forms;

namespace Wedding.Views
{
    /// <summary>
    /// Base of the app's pages. Each page gets its view model, found by name, as BindingContext
    /// (e.g. Views.Common.EventPage gets ViewModels.Common.EventViewModel), and says whether its
    /// navigation bar shows.
    /// </summary>
    public class ViewPage : ContentPage
    {
        public static readonly BindableProperty HasNavigationBarProperty =
            BindableProperty.Create(nameof(HasNavigationBar), typeof(bool), typeof(ViewPage), true);

        public ViewPage()
        {
            ViewModelLocator.SetAutoWireViewModel(this, true);
        }

        public bool HasNavigationBar
        {
            get { return (bool)GetValue(HasNavigationBarProperty); }
            set { SetValue(HasNavigationBarProperty, value); }
        }
    }
}
