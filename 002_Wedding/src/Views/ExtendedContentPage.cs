/*
 * Lazily loaded page that shows the navigation bar by default and adds a bindable string
 * NavigationTitle, which starts empty.
 */
using Xamarin.Forms;

namespace Wedding.Views
{
    public class ExtendedContentPage : LazyLoadedContentPage
    {
        public ExtendedContentPage()
        {
            HasNavigationBar = true;
        }

        /// <summary>
        /// Backing store for NavigationTitle. The wrapper property only reads and writes this
        /// value, so bindings and direct sets share one value.
        /// </summary>
        public static readonly BindableProperty NavigationTitleProperty =
            BindableProperty.Create("NavigationTitle", typeof(string), typeof(ExtendedContentPage), "");

        public string NavigationTitle
        {
            get { return (string)GetValue(NavigationTitleProperty); }
            set { SetValue(NavigationTitleProperty, value); }
        }
    }
}
