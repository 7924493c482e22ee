// Stand-in for Xbox storage (StorageContainer): a folder of real files under the save folder.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageContainer : IDisposable
    {
        private readonly string path;

        internal StorageContainer(string path)
        {
            this.path = path;
            Directory.CreateDirectory(path);
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(path, file));
        }

        public Stream OpenFile(string file, FileMode mode, FileAccess access, FileShare share)
        {
            return File.Open(Path.Combine(path, file), mode, access, share);
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(path, file));
        }

        public void DeleteFile(string file)
        {
            File.Delete(Path.Combine(path, file));
        }

        /// <summary>
        /// Files are written straight to disk, so Dispose has nothing to commit, unlike XNA's
        /// container.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
