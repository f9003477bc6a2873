/*
 * Page whose content is defined in its paired XAML markup.
 */
namespace Wedding.Views
{
    public partial class MainPage : ExtendedContentPage
    {
        public MainPage()
        {
            // Builds the XAML-declared controls; without it the page stays empty.
            InitializeComponent();
        }
    }
}
