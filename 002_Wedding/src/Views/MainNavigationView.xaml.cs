using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Wedding.Controls;
using Wedding.ViewModels;

namespace Wedding.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainNavigationView : WeddingNavigationPage
    {
		/// <summary>
		/// The root page is also the first page on this navigation stack, and base(root) pushes it
		/// before any bar settings are applied.
		/// </summary>
		public MainNavigationView(Page root) : base(root)
        {
            // Must run before the bar check so the XAML bar colours are loaded from the shared
            // theme resources first.
            InitializeComponent();

            // Hide the NavigationBar of the child parent if it doesn't want it.
            // This fixes the bug with Xamarin Forms: https://github.com/xamarin/Xamarin.Forms/issues/7259
			if (root is ViewPage page)
				Xamarin.Forms.NavigationPage.SetHasNavigationBar(page, page.HasNavigationBar);

			// A page taken off the stack ends its view model's subscriptions.
			Popped += (s, e) => (e.Page.BindingContext as ViewModelBase)?.Destroy();

		}
    }
}
