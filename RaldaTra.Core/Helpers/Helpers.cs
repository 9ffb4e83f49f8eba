/*
 * Declares the platform services that the shared code calls for notifications, files, images, the
 * keyboard and vibration; DroidModule binds Android classes to them. Also implements JSON
 * conversion using Newtonsoft.Json with its default settings.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace RaldaTra.Core.Helpers
{
    public interface ILocalNotificationHelper
    {
        void PresentNotification(string title, string content, int id, string type = "", string extra = "");
        void ScheduleNotification(string title, string content, DateTime time, int id, string type = "", string extra = "");
        void CancelScheduledNotification(int id);
    }

    public interface IFileHelper
    {
        void DeleteFile(string path);
        bool FileExists(string path);
        byte[] ReadFile(string path);
        void WriteFile(string path, byte[] data);
        void EnsureDirectory(string path);
        void DeleteDirectory(string path);
    }

    public interface IImageHelper
    {
        byte[] Resize(byte[] data, int width, int height);
        Task SaveImageAsPngAsync(ImageSource imageSource, string path);
    }

    public interface IKeyboardHelper
    {
        void HideKeyboard();
        void SetAndroidSoftInputModeToResize();
        void SetAndroidSoftInputModeToPan();
    }

    public interface IPlatformHelper
    {
        void Vibrate(int milliseconds);
    }

    public interface IJsonHelper
    {
        string Serialize(object value);
        T Deserialize<T>(string json);
    }

    public class JsonHelper : IJsonHelper
    {
        /// <summary>
        /// Uses JsonConvert's default settings, so property names are written as declared and null
        /// properties are included.
        /// </summary>
        public string Serialize(object value) => JsonConvert.SerializeObject(value);

        /// <summary>
        /// Malformed JSON makes Newtonsoft throw a JsonReaderException, and the JSON literal null
        /// yields default(T).
        /// </summary>
        public T Deserialize<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }
}
