/*
 * Code-behind for a XAML page that only loads its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Wedding.Views.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GroupedGuestsPage : ViewPage
	{
		public GroupedGuestsPage ()
		{
            // Builds the controls declared in markup; without it the page stays empty.
            InitializeComponent();
        }
    }
}
