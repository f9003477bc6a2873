/*
 * View whose content is defined in XAML and loaded when constructed.
 */
using Xamarin.Forms;

namespace Wedding.Views.Common
{
    public partial class BrandBlock : ContentView
    {
        #region Контуктор

        public BrandBlock()
        {
            InitializeComponent();
        }

        #endregion
    }
}
