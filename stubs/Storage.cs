// Stand-in for Microsoft.Xna.Framework.Storage, the console's storage device, which MonoGame
// does not have. A container is a real folder, named after it, under the device's root folder.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        string Root;
        public StorageDevice(string root)
        {
            Root = root;
        }
        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            return Task.FromResult(new StorageContainer(Path.Combine(Root, displayName)));
        }
        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return ((Task<StorageContainer>)result).Result;
        }
    }

    public class StorageContainer : IDisposable
    {
        string Folder;
        public StorageContainer(string folder)
        {
            Folder = folder;
            Directory.CreateDirectory(folder);
        }
        public Stream OpenFile(string file, FileMode mode)
        {
            return File.Open(Path.Combine(Folder, file), mode);
        }
        public void Dispose() { }
    }
}
