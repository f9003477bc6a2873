
/*
 * Code-behind for a ViewPage subclass whose XAML is compiled ahead of time; constructing it only
 * loads that markup.
 */
using Wedding.ViewModels.Common;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Wedding.Views.Common;
using Plugin.FirebaseStorage;
using Xamarin.Forms.PlatformConfiguration.TizenSpecific;
using ListView = Xamarin.Forms.ListView;

namespace Wedding.Views.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TablePage : ViewPage
	{        
        public TablePage()
		{
			// Must run first, because named XAML elements stay null until this call builds them.
			InitializeComponent();		    
        }
	}
}
