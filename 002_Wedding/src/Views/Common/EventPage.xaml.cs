/*
 * Code-behind for a build-compiled XAML page that adds no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Wedding.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EventPage : ViewPage
    {
        public EventPage()
		{
			// Creates the controls declared in the paired XAML.
			InitializeComponent();
        }
	}
}
