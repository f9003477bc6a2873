/*
 * XAML-compiled ViewPage subclass whose only behavior is loading its markup-defined layout.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Wedding.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WishesPage : ViewPage
    {
        public WishesPage()
        {
            // Builds the controls declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
