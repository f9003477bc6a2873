/*
 * An Image that carries a bindable TintColor, white by default; the class itself only stores the
 * value and draws nothing with it.
 */
using Xamarin.Forms;

namespace Wedding.Controls
{
	public class TintImage : Image
	{
		public static readonly BindableProperty TintColorProperty =
			BindableProperty.Create(nameof(TintColor)
			                        , typeof(Xamarin.Forms.Color)
			                        , typeof(TintImage)
			                        , Xamarin.Forms.Color.White);
		public Xamarin.Forms.Color TintColor
		{
			get { return (Xamarin.Forms.Color)GetValue(TintColorProperty); }
			set { SetValue(TintColorProperty, value); }
		}
	}
}
