/*
 * Code-behind for a XAML page that adds no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Wedding.Views.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EmergencyPage : ViewPage
	{
		public EmergencyPage()
		{
			// Builds the controls declared in the page's compiled XAML.
			InitializeComponent();
		}
	}
}
