/*
 * Page deriving from ExtendedContentPage, with its layout defined in XAML.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Wedding.Views.OurStory
{
	public partial class StoryPage : ExtendedContentPage
	{
		public StoryPage()
		{
			// Builds the XAML-declared controls for this page.
			this.InitializeComponent();
		}
	}
}
