// Stand-in for ZXing.Net.Mobile's scanner (not served for net10.0): it takes a picture with the
// stand-in camera and decodes it with the real ZXing.Net, SkiaSharp turning the image into pixels.
using System.Threading.Tasks;
using Android.App;
using SkiaSharp;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        // On Android the scanner needs the Application to start its camera activity.
        public static void Initialize(Application application)
        {
        }

        // The decoded barcode, or null when the shot was cancelled or holds no barcode.
        public Task<Result> Scan()
        {
            byte[] picture = Camera.TakePicture();
            using SKBitmap image = picture == null ? null : SKBitmap.Decode(picture);
            using SKBitmap pixels = image?.Copy(SKColorType.Bgra8888);
            if (pixels == null)
            {
                return Task.FromResult<Result>(null);
            }
            LuminanceSource source = new RGBLuminanceSource(pixels.Bytes, pixels.Width, pixels.Height, RGBLuminanceSource.BitmapFormat.BGRA32);
            return Task.FromResult(new BarcodeReaderGeneric().Decode(source));
        }
    }
}
