/*
 * Page built on ViewPage whose layout is declared in XAML, compiled at build time.
 */
using Wedding.Localization;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Wedding.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPage : ViewPage
    {
        #region Конструтор

        public CalendarPage()
        {
            // Controls named in the XAML exist only after this call.
            InitializeComponent();
        }

        #endregion
    }
}
