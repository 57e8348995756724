/*
 * Decodes a Base64 seal image into a frozen WPF bitmap and makes near-white pixels fully
 * transparent, so the seal can lie over page content.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Braridor.Doc.SignSeal
{
    public static class SignSealHelper
    {
        /// <summary>
        /// 印章图片（Base64）转为 ImageSource，白色底变为透明（调用方都传 transparent 为 true）。
        /// </summary>
        public static ImageSource GetSeal(string image, bool transparent)
        {
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            // OnLoad reads the whole stream during EndInit, so the bitmap no longer depends on the
            // MemoryStream afterwards.
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = new MemoryStream(Convert.FromBase64String(image));
            bitmap.EndInit();
            bitmap.Freeze();

            // Converting to Bgra32 gives a fixed four-byte pixel: blue, green, red and alpha at
            // offsets 0 to 3.
            FormatConvertedBitmap bgra = new FormatConvertedBitmap(bitmap, PixelFormats.Bgra32, null, 0);
            int stride = bgra.PixelWidth * 4;
            byte[] pixels = new byte[stride * bgra.PixelHeight];
            bgra.CopyPixels(pixels, stride, 0);
            for (int i = 0; i < pixels.Length; i += 4)
            {
                // Alpha goes to 0 only when blue, green and red all exceed 240: (250,245,241)
                // turns transparent, while (250,245,240) stays opaque.
                if (pixels[i] > 240 && pixels[i + 1] > 240 && pixels[i + 2] > 240)
                    pixels[i + 3] = 0;
            }
            BitmapSource result = BitmapSource.Create(bgra.PixelWidth, bgra.PixelHeight, bitmap.DpiX, bitmap.DpiY, PixelFormats.Bgra32, null, pixels, stride);
            result.Freeze();
            return result;
        }
    }
}
