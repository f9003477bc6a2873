/*
 * Code-behind for a compiled XAML page derived from ViewPage, whose constructor only builds the
 * markup-defined layout.
 */
using System.Runtime.CompilerServices;

using Plugin.FirebaseAuth;

using Wedding.Localization;
using Wedding.Resources;
using Wedding.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Wedding.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ViewPage
    {
        public LoginPage()
        {
            // Must run before any element named in the XAML is touched, since it creates them.
            InitializeComponent();
        }
    }
}
