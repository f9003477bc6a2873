// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity (the Android host): loading
// the application makes it current and starts it, as the real activity does; nothing is drawn.
namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            application.SendStart();
        }
    }
}
