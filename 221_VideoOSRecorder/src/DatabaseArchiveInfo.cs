/*
 * Holds one archive storage's id, name, path and folder; DatabaseDeleteStorageCommand creates one
 * per archiveStorage element, and the values cannot change after construction.
 */
namespace VideoOS.Recorder
{
    internal sealed class DatabaseArchiveInfo
    {
        public System.Guid Id { get; private set; }

        public string Name { get; private set; }

        public string Path { get; private set; }

        public string Folder { get; private set; }

        public DatabaseArchiveInfo(System.Guid id, string name, string path, string folder)
        {
            this.Id = id;
            this.Name = name;
            this.Path = path;
            this.Folder = folder;
        }
    }
}
