using System;
using System.IO;
using Android.OS;
using Xamarin.Forms;
using Xunit;

namespace Wedding.Tests
{
    /// <summary>
    /// The app's own classes in this process, on the headless Forms platform that the Android
    /// host stand-in installs, with a data folder of their own.
    /// </summary>
    public sealed class HeadlessApp
    {
        public HeadlessApp()
        {
            Environment.SetEnvironmentVariable("WEDDING_DATA", Path.Combine(Path.GetTempPath(), "wedding-test-" + Guid.NewGuid().ToString("N")));
            Looper.Prepare();
            Forms.Init(new Droid.MainActivity(), null);
            Application.Current = new App();
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<HeadlessApp>
    {
    }
}
