/*
 * Code-behind for a XAML page compiled at build time that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Wedding.ViewModels.Common;

namespace Wedding.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestPage : ViewPage
    {
        public GuestPage()
        {
            // Creates the controls declared in XAML, which cannot be used before this runs.
            InitializeComponent();
        }
    }
}
