/*
 * Navigation page whose root-taking constructor copies a ViewPage root's HasNavigationBar value
 * onto that root. Roots of other page types keep the framework default.
 */
using Xamarin.Forms.Xaml;

namespace Wedding.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomNavigationView : Xamarin.Forms.NavigationPage 
	{
        public CustomNavigationView()
        {
            InitializeComponent();
        }
        public CustomNavigationView(Xamarin.Forms.Page root) : base(root)
        {
            InitializeComponent();
            var vp = root as ViewPage;
            if (vp != null)
                SetHasNavigationBar(root, vp.HasNavigationBar);
        }
    }
}
