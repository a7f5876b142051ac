// Stand-in for Android.Graphics of the Android SDK's .NET bindings: nothing is drawn, so a bitmap
// only keeps the bytes of its image.
namespace Android.Graphics
{
    public class Bitmap
    {
        internal byte[] Bytes;
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            return new Bitmap { Bytes = data[offset..(offset + length)] };
        }
    }
}
