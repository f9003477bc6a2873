/*
 * Builds a list header row 40 units high: a bold label, bound to the binding context's LongName,
 * is centred vertically in a grey horizontal StackLayout whose HeightRequest matches the cell's
 * Height.
 */
using Xamarin.Forms;

namespace Wedding.Controls
{
	public class HeaderCell : ViewCell
	{
		private static int DefaultHeight = 40;

		public HeaderCell()
		{
			Height = DefaultHeight;

			var titleLabel = new Label
			{
				FontAttributes = FontAttributes.Bold,
				TextColor = Color.FromHex("#C18D86"),
				VerticalOptions = LayoutOptions.Center
			};
			titleLabel.SetBinding(Label.TextProperty, "LongName");

			View = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = DefaultHeight,
				BackgroundColor = Color.FromHex("#DDDDDD"),
				Padding = new Thickness(5, 5, 5, 5),
				Orientation = StackOrientation.Horizontal,
				Children = { titleLabel }
			};
		}
	}
}
