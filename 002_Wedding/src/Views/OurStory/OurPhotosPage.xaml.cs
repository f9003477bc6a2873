/*
 * Code-behind for a compiled-XAML page; the tap handler casts the BindingContext wired up by
 * ViewPage to OurPhotosViewModel and passes the tapped item to its ItemTappedCommand.
 */
using Wedding.ViewModels.OurStory;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Wedding.Views.OurStory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OurPhotosPage : ViewPage
    {
        public OurPhotosPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the viewer on the tapped photo.
        /// </summary>
        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((OurPhotosViewModel)BindingContext).ItemTappedCommand.Execute(e.Item);
        }
    }
}
