using Xamarin.Forms;

namespace Wedding.Controls.Effects
{
	public class TintImageEffect : RoutingEffect
	{
		public const string GroupName = "Garlenex";
		public const string Name = "TintImageEffect";
		/// <summary>
		/// Resolves to "Garlenex.TintImageEffect"; the platform effect must be exported under this
		/// group and name.
		/// </summary>
		public TintImageEffect() : base($"{GroupName}.{Name}")
		{
		}
	}
}
