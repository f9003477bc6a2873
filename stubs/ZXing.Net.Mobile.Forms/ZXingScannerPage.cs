// Stand-in for ZXing.Net.Mobile.Forms (not served by any registry here): a scanner page that reports the codes the device's camera reads.
using System;
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerPage : ContentPage
    {
        /// <summary>
        /// Raised for each code read while IsScanning is true.
        /// </summary>
        public event Action<Result> OnScanResult;

        public bool IsScanning { get; set; } = true;

        /// <summary>
        /// Called by the device when its camera reads a code.
        /// </summary>
        public void RaiseScanResult(Result result)
        {
            if (IsScanning)
            {
                OnScanResult?.Invoke(result);
            }
        }
    }
}
