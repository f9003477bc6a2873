/*
 * Code-behind for a page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Wedding.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WishesEditPage : ViewPage
    {
        public WishesEditPage ()
        {
            // Builds the XAML-declared elements, so they exist only after this call.
            InitializeComponent ();
        }
    }
}
