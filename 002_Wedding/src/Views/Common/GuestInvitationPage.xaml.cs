/*
 * Code-behind for a compiled XAML page derived from ViewPage, whose construction only builds the
 * layout declared in XAML.
 */
using Wedding.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Common;
using ZXing.Net.Mobile.Forms;

namespace Wedding.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestInvitationPage : ViewPage
    {
        public GuestInvitationPage()
        {
            // Must run before any code reads elements named in the XAML.
            InitializeComponent();
        }
    }
}
