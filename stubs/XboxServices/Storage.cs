// Stand-in for Microsoft.Xna.Framework.Storage (the console's storage device), which MonoGame does not
// have. The device is always connected; a container is a real folder on disk: by default under the
// user's local data folder, or under the folder that the environment variable ATOMHEX_STORAGE names
// (tests point it at a temporary folder). The game's own System.IO code reads and writes there.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            string root = Environment.GetEnvironmentVariable("ATOMHEX_STORAGE");
            if (string.IsNullOrEmpty(root))
                root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            return new StorageContainer(this, Directory.CreateDirectory(System.IO.Path.Combine(root, titleName)).FullName);
        }
    }

    public class StorageContainer : IDisposable
    {
        internal StorageContainer(StorageDevice device, string path)
        {
            StorageDevice = device;
            Path = path;
        }

        public static string TitleLocation
        {
            get { return AppContext.BaseDirectory; }
        }

        public StorageDevice StorageDevice { get; }

        public string Path { get; }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
