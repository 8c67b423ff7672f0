// Working replacement of XNA 4.0's Microsoft.Xna.Framework.Storage (the console's storage device),
// which no served package has. Only the members the game calls. The one device is a folder under
// the user's data folder (LocalApplicationData); a container is a subfolder by its name and its
// files are real files there.
using System;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>An operation that is already done when it is handed out.</summary>
    class CompletedResult : IAsyncResult
    {
        public CompletedResult(object value) { Value = value; }
        public object Value { get; private set; }
        public object AsyncState { get { return null; } }
        public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }
    }

    public sealed class StorageDevice
    {
        readonly string folder;

        StorageDevice(string folder) { this.folder = folder; }

        public bool IsConnected { get { return true; } }

        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.Create), "blockops");
            return new CompletedResult(new StorageDevice(folder));
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedResult)result).Value;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string path = Path.Combine(folder, displayName);
            Directory.CreateDirectory(path);
            return new CompletedResult(new StorageContainer(path));
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((CompletedResult)result).Value;
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        readonly string folder;

        internal StorageContainer(string folder) { this.folder = folder; }

        public bool FileExists(string file) { return File.Exists(Path.Combine(folder, file)); }

        public Stream OpenFile(string file, FileMode mode, FileAccess access)
        {
            return File.Open(Path.Combine(folder, file), mode, access);
        }

        public Stream CreateFile(string file) { return File.Create(Path.Combine(folder, file)); }

        public void DeleteFile(string file) { File.Delete(Path.Combine(folder, file)); }

        public void Dispose() { }
    }
}
