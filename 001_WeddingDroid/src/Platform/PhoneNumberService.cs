/*
 * Returns the device's line-1 phone number, read from the Android telephony service through the
 * current app context. Any exception during the lookup is swallowed, and the method returns null.
 */
using Android.Content;
using Android.Telephony;
using Plugin.CurrentActivity;
using Wedding.Services.Platform;
using Xamarin.Forms;

[assembly: Dependency(typeof(Wedding.Droid.Platform.PhoneNumberService))]
namespace Wedding.Droid.Platform
{
    public class PhoneNumberService : IPhoneNumberService
    {
        public string GetPhoneNumber()
        {
            try
            {
                var context = CrossCurrentActivity.Current.AppContext;
                TelephonyManager tMgr = (TelephonyManager)context.GetSystemService(Context.TelephonyService);
                return tMgr.Line1Number;
            }
            catch
            {
                // Callers cannot tell a failed lookup from a device that reports no number,
                // because both give null.
                return null;
            } 
        }
    }
}
