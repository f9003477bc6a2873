/*
 * Code-behind for a XAML page whose markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace Wedding.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TablesPage : ViewPage
    {
        public TablesPage()
        {
            // Builds the controls declared in XAML; they exist only after this call.
            InitializeComponent();
        }
    }
}
