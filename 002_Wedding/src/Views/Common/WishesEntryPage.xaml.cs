/*
 * XAML-compiled Xamarin.Forms page deriving from ViewPage, whose constructor only loads its
 * markup.
 */
using Wedding.Extensions;
using Wedding.ViewModels.Common;
using Xamarin.Forms.Xaml;

namespace Wedding.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WishesEntryPage : ViewPage
    {

        public WishesEntryPage()
        {
            // Builds the XAML-declared controls; named elements are null until this runs.
            InitializeComponent();
        }


    }
}
