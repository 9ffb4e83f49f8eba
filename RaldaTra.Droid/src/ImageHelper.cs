/*
 * Converts images to PNG: Resize scales raw image bytes to an exact size, and SaveImageAsPngAsync
 * loads a Forms ImageSource and writes it to a file.
 */
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using RaldaTra.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace RaldaTra.Droid
{
    public class ImageHelper : IImageHelper
    {
        public byte[] Resize(byte[] data, int width, int height)
        {
            var bitMap = BitmapFactory.DecodeByteArray(data, 0, data.Length);
            // Width and height are used as given, so aspect ratio is not kept; true asks for
            // filtered scaling. Output is PNG whatever the input format, and PNG ignores the
            // quality value.
            var bitMapScaled = Bitmap.CreateScaledBitmap(bitMap, width, height, true);
            using (var ms = new MemoryStream())
            {
                bitMapScaled.Compress(Bitmap.CompressFormat.Png, 100, ms);
                return ms.ToArray();
            }
        }

        public async Task SaveImageAsPngAsync(ImageSource imageSource, string path)
        {
            var imageSourceHandler = new StreamImagesourceHandler();

            var bitmap = await imageSourceHandler.LoadImageAsync(imageSource, Android.App.Application.Context);

            // FileMode.Create overwrites any file already at path.
            using (var fileStream = new FileStream(path, FileMode.Create))
            {
                bitmap.Compress(Bitmap.CompressFormat.Png, 100, fileStream);
                fileStream.Close();
            }
        }
    }
}
