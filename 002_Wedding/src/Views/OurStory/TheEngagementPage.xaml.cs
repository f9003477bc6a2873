/*
 * Code-behind for a compiled XAML page derived from ViewPage; construction just builds its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Wedding.Views.OurStory {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    
    public partial class TheEngagementPage : ViewPage {
        public TheEngagementPage() {
            // Builds the XAML-declared controls, so named elements are unset before this call.
            InitializeComponent();
        }
    }
}
