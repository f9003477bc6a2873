// Stand-in for Plugin.DeviceInfo (not served by any registry here): tells the running app's name and version from its assembly.
using System.Reflection;
using Xamarin.Forms;

namespace Plugin.DeviceInfo
{
    public static class CrossDevice
    {
        public static AppInfo App { get; } = new AppInfo();
    }

    public sealed class AppInfo
    {
        internal AppInfo()
        {
        }

        /// <summary>The assembly of Application.Current, or the entry assembly when there is no application.</summary>
        static AssemblyName Name => (Application.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly()).GetName();

        public string BundleName => Name.Name;

        public string Version => Name.Version.ToString();

        /// <summary>Major.minor.</summary>
        public string ShortVersion => Name.Version.ToString(2);
    }
}
