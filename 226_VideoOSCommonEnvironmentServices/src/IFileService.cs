using System.IO;

namespace VideoOS.Common.EnvironmentServices
{
    /// <summary>
    /// File operations behind an interface that tests can fake.
    /// </summary>
    public interface IFileService
    {
        bool Exists(string path);
        Stream Open(string path, FileMode mode, FileAccess access);
        string ReadAllText(string path);
        void WriteAllText(string path, string contents);
    }
}
