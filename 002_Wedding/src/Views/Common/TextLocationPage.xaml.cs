/*
 * A ViewPage whose constructor only builds the controls declared in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Wedding.Views.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TextLocationPage : ViewPage
	{
		public TextLocationPage()
		{
			InitializeComponent();
		}
	}
}
