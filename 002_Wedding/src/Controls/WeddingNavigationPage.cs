/*
 * A navigation page around the given root page, with a dark blue bar and white bar text.
 */
using Xamarin.Forms;

namespace Wedding.Controls
{
	public class WeddingNavigationPage : NavigationPage
	{
		public WeddingNavigationPage(Page root) : base(root)
		{
			InitializeContent();
		}

		private void InitializeContent()
		{
			BarBackgroundColor = Color.DarkBlue;
			BarTextColor = Color.White;
		}
	}
}
