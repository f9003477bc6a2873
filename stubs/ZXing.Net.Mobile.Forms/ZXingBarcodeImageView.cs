// Stand-in for ZXing.Net.Mobile.Forms (not served by any registry here): holds the barcode to show; nothing is drawn.
using Xamarin.Forms;
using ZXing.Common;

namespace ZXing.Net.Mobile.Forms
{
    /// <summary>
    /// Keeps the barcode format, encoding options and value as bindable properties but draws
    /// nothing, unlike ZXing.Net.Mobile.Forms, whose renderer turns them into an image.
    /// </summary>
    public class ZXingBarcodeImageView : Image
    {
        public static readonly BindableProperty BarcodeFormatProperty = BindableProperty.Create(nameof(BarcodeFormat), typeof(BarcodeFormat), typeof(ZXingBarcodeImageView), BarcodeFormat.QR_CODE);
        public static readonly BindableProperty BarcodeOptionsProperty = BindableProperty.Create(nameof(BarcodeOptions), typeof(EncodingOptions), typeof(ZXingBarcodeImageView));
        public static readonly BindableProperty BarcodeValueProperty = BindableProperty.Create(nameof(BarcodeValue), typeof(string), typeof(ZXingBarcodeImageView));

        public BarcodeFormat BarcodeFormat
        {
            get { return (BarcodeFormat)GetValue(BarcodeFormatProperty); }
            set { SetValue(BarcodeFormatProperty, value); }
        }

        public EncodingOptions BarcodeOptions
        {
            get { return (EncodingOptions)GetValue(BarcodeOptionsProperty); }
            set { SetValue(BarcodeOptionsProperty, value); }
        }

        public string BarcodeValue
        {
            get { return (string)GetValue(BarcodeValueProperty); }
            set { SetValue(BarcodeValueProperty, value); }
        }
    }
}
