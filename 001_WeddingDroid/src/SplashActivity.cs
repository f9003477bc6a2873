using Android.App;
using Android.OS;
using Plugin.CloudFirestore;
using Plugin.FirebaseAuth;

namespace Wedding.Droid
{
    /// <summary>
    /// NoHistory removes the splash from the back stack, so Back from MainActivity does not return
    /// here.
    /// </summary>
    [Activity(Label = "Wedding", NoHistory = true, Theme = "@style/Theme.Splash", Icon = "@drawable/ic_logo", MainLauncher = true)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The Firestore settings have to be set before any other Firestore call, so this runs
            // before MainActivity starts.
            SignInWithFirebase();
            StartActivity(typeof(MainActivity));
        }
        private async void SignInWithFirebase()
        {
            CrossCloudFirestore.Current.Instance.FirestoreSettings.IsPersistenceEnabled = true;
            CrossCloudFirestore.Current.Instance.FirestoreSettings.AreTimestampsInSnapshotsEnabled = true;
            var authResult = await CrossFirebaseAuth.Current.Instance
                  .SignInWithEmailAndPasswordAsync(App.DefaultEmail, App.DefaultCode);
        }
    }
}
