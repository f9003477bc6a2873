/*
 * Code-behind for a XAML-defined page; its constructor only loads the page's compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Wedding.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventsPage : ViewPage
    {
        public EventsPage()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
