/*
 * Code-behind for a page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace Wedding.Views.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GuestEditPage : ViewPage
	{
		public GuestEditPage()
		{
			// Builds the XAML-declared controls; without this call the page stays empty.
			InitializeComponent();
		}
	}
}
