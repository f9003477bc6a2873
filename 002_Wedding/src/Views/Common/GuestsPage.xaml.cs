/*
 * A compiled-XAML page whose code-behind adds nothing beyond building the content declared in its
 * markup.
 */
using Acr.UserDialogs;
using Wedding.Controls;
using Wedding.Localization;
using Wedding.Resources;
using Wedding.Services;
using Wedding.ViewModels;
using Wedding.ViewModels.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Wedding.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestsPage : ViewPage
    {
        public GuestsPage()
        {
            // Builds the elements declared in the page's XAML; without this call the page would
            // show nothing.
            this.InitializeComponent();
        }
    }
}
