/*
 * Takes a photo with the system camera app and returns it as JPEG bytes. Init must run first: it
 * stores the activity and the temp.jpg target file in static state. TakePhotoAsync starts the
 * camera intent with that file as output and returns the task of a TaskCompletionSource held on
 * MainActivity. The activity then forwards its result to HandleActivityResult, which decodes the
 * file, applies the EXIF rotation, scales the image down and compresses it. The task completes
 * with the bytes, or with null when the capture is cancelled or fails.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Java.IO;
using Android.Provider;
using Android.Net;
using RaldaTra.Core;
using Android.OS;
using Android.Media;
using Android.App;

namespace RaldaTra.Droid
{
    public class PhotoPicker : IPhotoPicker
    {
        #region IPhotoPicker

        /// <summary>
        /// Largest allowed width or height, in pixels, of the returned image.
        /// </summary>
        private int MaxLengthOfLongestSide { get; set; } = 1000;
        /// <summary>
        /// JPEG quality on the 0 to 100 scale used by Bitmap.Compress.
        /// </summary>
        private int JpegQualityAsPercentage { get; set; } = 85;

        #endregion

        #region Private Properties

        /// <summary>
        /// Static, so only the first Init call takes effect; later activities passed to Init are
        /// ignored.
        /// </summary>
        private static bool IsInitialized { get; set; }
        private static MainActivity MainActivity { get; set; }
        /// <summary>
        /// Matches the camera result in HandleActivityResult against other activity results.
        /// </summary>
        private static int TakePhotoRequestCode { get; set; } = 7000;
        private static File TempFile { get; set; }
        private ILogger Logger { get; set; }

        #endregion

        public PhotoPicker(ILogger logger)
        {
            Logger = logger;
        }

        #region Public Methods

        public static void Init(MainActivity mainActivity)
        {
            if (IsInitialized)
            {
                return;
            }
            IsInitialized = true;

            MainActivity = mainActivity;

            // The app-specific external Pictures folder. Every capture overwrites the same
            // temp.jpg.
            TempFile = new File(MainActivity.GetExternalFilesDir(Environment.DirectoryPictures), "temp.jpg");
        }

        /// <summary>
        /// True only when a main or front camera feature exists and the camera permission is
        /// already granted. The permission is only checked here, never requested.
        /// </summary>
        public Task<bool> IsCameraAvailableAsync()
        {
            var pm = global::Android.App.Application.Context.PackageManager;
            var hasFrontCamera = (int)global::Android.OS.Build.VERSION.SdkInt >= 9 && pm.HasSystemFeature(PackageManager.FeatureCameraFront);
            var hasMainCamera = pm.HasSystemFeature(PackageManager.FeatureCamera);
            var result = hasMainCamera || hasFrontCamera;

            var state = global::Android.Support.V4.Content.ContextCompat.CheckSelfPermission(global::Android.App.Application.Context, Android.Manifest.Permission.Camera);
            result = result && state == global::Android.Content.PM.Permission.Granted;

            return Task.FromResult(result);
        }

        public Task<byte[]> TakePhotoAsync()
        {
            try
            {
                var intent = new Intent(MediaStore.ActionImageCapture);

                if ((int)global::Android.OS.Build.VERSION.SdkInt >= 24)
                {
                    intent.PutExtra(MediaStore.ExtraOutput, global::Android.Support.V4.Content.FileProvider.GetUriForFile(MainActivity, $"{(global::Android.App.Application.Context.PackageName)}.fileprovider", TempFile));
                }
                else
                {
                    intent.PutExtra(MediaStore.ExtraOutput, Uri.FromFile(TempFile));
                }

                MainActivity.StartActivityForResult(intent, TakePhotoRequestCode);
                // Each call replaces the pending source, so a task returned by an earlier,
                // unfinished call is never completed.
                MainActivity.PhotoPickerTaskCompletionSource = new TaskCompletionSource<byte[]>();
                return MainActivity.PhotoPickerTaskCompletionSource.Task;
            }
            catch(System.Exception e)
            {
                Logger.Error($"Failed to launch camera: {e.Message}", e);
                // A launch failure is logged, and the caller gets an already completed task
                // holding null.
                return Task.FromResult<byte[]>(null);
            }
        }

        public void HandleActivityResult(int requestCode, Result resultCode)
        {
            // Results for other request codes are ignored, so every activity result can be
            // forwarded here.
            if (requestCode != TakePhotoRequestCode)
            {
                return;
            }

            if (resultCode == Result.Ok)
            {
                try
                {
                    var uri = Android.Net.Uri.FromFile(TempFile);
                    var bitmap = MediaStore.Images.Media.GetBitmap(MainActivity.ContentResolver, uri);

                    var exifInterface = new ExifInterface(TempFile.Path);
                    // Rotation happens before scaling, so the longest-side limit applies to the
                    // upright image.
                    bitmap = FixOrientation(bitmap, GetRotation(exifInterface));
                    bitmap = Scale(bitmap, MaxLengthOfLongestSide);

                    byte[] data = null;
                    using (var stream = new System.IO.MemoryStream())
                    {
                        bitmap.Compress(Bitmap.CompressFormat.Jpeg, JpegQualityAsPercentage, stream);
                        data = stream.ToArray();
                    }

                    MainActivity.PhotoPickerTaskCompletionSource.SetResult(data);
                }
                catch(System.Exception e)
                {
                    Logger.Error($"Failed to capture photo: {e.Message}", e);
                    MainActivity.PhotoPickerTaskCompletionSource.SetResult(null);
                }
            }
            else
            {
                MainActivity.PhotoPickerTaskCompletionSource.SetResult(null);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A rotation of 0 returns the same bitmap. Any other value creates a new bitmap rotated by
        /// the matrix, with filtering for smoother edges.
        /// </summary>
        private Bitmap FixOrientation(Bitmap bitmap, int rotation)
        {
            if (rotation == 0)
            {
                return bitmap;
            }

            var matrix = new Matrix();
            matrix.PreRotate(rotation);

            return Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
        }

        /// <summary>
        /// Maps the EXIF orientation tag to clockwise degrees. Flipped or transposed orientations,
        /// a missing tag and read errors all give 0.
        /// </summary>
        private int GetRotation(ExifInterface exif)
        {
            try
            {
                switch ((Orientation)exif.GetAttributeInt(ExifInterface.TagOrientation, (int)Orientation.Normal))
                {
                    case Orientation.Rotate90:
                        return 90;

                    case Orientation.Rotate180:
                        return 180;

                    case Orientation.Rotate270:
                        return 270;

                    default:
                        return 0;

                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Scales a bitmap down to fit within the given length of the longest side while maintaing aspect ratio
        /// </summary>
        /// <param name="bitmap">The bitmap being scaled</param>
        /// <param name="maxLengthOfLongestSide">The max length of the longest side after scaling</param>
        /// <returns>The scaled bitmap</returns>
        private Bitmap Scale(Bitmap bitmap, int maxLengthOfLongestSide)
        {
            float width = bitmap.Width;
            float height = bitmap.Height;

            // Images already within the limit keep their size.
            if (width > maxLengthOfLongestSide || height > maxLengthOfLongestSide)
            {
                // For example, 4000x3000 has a ratio of 1.333 and becomes 1000x750, while
                // 3000x4000 becomes 750x1000. A square image takes the else branch and becomes
                // 1000x1000.
                var aspectRatio = width / height;

                if (aspectRatio > 1)
                {
                    width = maxLengthOfLongestSide;
                    height = width / aspectRatio;
                }
                else
                {
                    height = maxLengthOfLongestSide;
                    width = height * aspectRatio;
                }
            }

            // A new bitmap is always created, even without resizing. The casts truncate, so 749.9
            // becomes 749.
            return Bitmap.CreateScaledBitmap(bitmap, (int)width, (int)height, true);
        }

        #endregion
    }
}
