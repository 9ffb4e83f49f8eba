/*
 * Carries out the shared file and directory operations with System.IO on the device's file system,
 * passing paths through unchanged.
 */
using RaldaTra.Droid;
using RaldaTra.Core.Helpers;
using System.IO;

namespace RaldaTra.Droid
{
    public class FileHelper : IFileHelper
    {
        public void DeleteFile(string path)
        {
            File.Delete(path);
        }

        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public byte[] ReadFile(string path)
        {
            return File.ReadAllBytes(path);
        }

        public void WriteFile(string path, byte[] data)
        {
            File.WriteAllBytes(path, data);
        }

        public void EnsureDirectory(string path)
        {
            // Creates any missing parent directories and does nothing if the path already exists.
            Directory.CreateDirectory(path);
        }

        public void DeleteDirectory(string path)
        {
            // A missing directory is skipped, and an existing one is removed with all its
            // contents.
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }
    }
}
