using System;
using System.Threading.Tasks;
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
        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The Firestore settings have to be set before any other Firestore call, so this runs
            // before MainActivity starts, once the sign-in has ended.
            await SignInWithFirebase();
            StartActivity(typeof(MainActivity));
        }
        private async Task SignInWithFirebase()
        {
            CrossCloudFirestore.Current.Instance.FirestoreSettings.IsPersistenceEnabled = true;
            CrossCloudFirestore.Current.Instance.FirestoreSettings.AreTimestampsInSnapshotsEnabled = true;
            try
            {
                await CrossFirebaseAuth.Current.Instance
                      .SignInWithEmailAndPasswordAsync(App.DefaultEmail, App.DefaultCode);
            }
            catch (Exception e)
            {
                // Without a network, say, the app starts signed out; logging in signs in again.
                Android.Util.Log.Error("IR", "Sign-in failed: {0}", e.Message);
            }
        }
    }
}
