// Stand-in for Microsoft.Xna.Framework.Storage (XNA 4.0 storage devices), which MonoGame
// DesktopGL lacks. Working: the device is a folder, by default
// <LocalApplicationData>/CityCondemend/Storage (the CITYCONDEMEND_STORAGE environment variable
// overrides it); each container is a subfolder; files are real files. The async calls come back
// completed. Only the members the engine calls.
using System;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        readonly string root;

        StorageDevice(string root)
        {
            this.root = root;
        }

        /// <summary>
        /// The folder that backs the device.
        /// </summary>
        static string RootFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("CITYCONDEMEND_STORAGE");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CityCondemend", "Storage");
                return folder;
            }
        }

        /// <summary>
        /// True while the device's folder exists.
        /// </summary>
        public bool IsConnected
        {
            get { return Directory.Exists(root); }
        }

        /// <summary>
        /// Selects the one device (creating its folder); the callback runs before this returns.
        /// </summary>
        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            StorageDevice device = null;
            try
            {
                string folder = RootFolder;
                Directory.CreateDirectory(folder);
                device = new StorageDevice(folder);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            CompletedResult result = new CompletedResult(state, device);
            if (callback != null)
                callback(result);
            return result;
        }

        /// <summary>
        /// The selected device, or null if its folder could not be made.
        /// </summary>
        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedResult)result).Value;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(root, displayName);
            Directory.CreateDirectory(folder);
            CompletedResult result = new CompletedResult(state, new StorageContainer(folder));
            if (callback != null)
                callback(result);
            return result;
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((CompletedResult)result).Value;
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        readonly string folder;
        bool disposed;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
        }

        public bool FileExists(string file)
        {
            return File.Exists(PathOf(file));
        }

        public Stream OpenFile(string file, FileMode fileMode)
        {
            return File.Open(PathOf(file), fileMode);
        }

        public void Dispose()
        {
            disposed = true;
        }

        string PathOf(string file)
        {
            if (disposed)
                throw new ObjectDisposedException("StorageContainer");
            return Path.Combine(folder, file);
        }
    }
}
