/*
 * A Button subtype that adds no members or behaviour of its own.
 */
using Xamarin.Forms;

namespace Wedding.Controls
{
	public class IconButton : Button
	{
		public IconButton()
		{
		}
	}
}
