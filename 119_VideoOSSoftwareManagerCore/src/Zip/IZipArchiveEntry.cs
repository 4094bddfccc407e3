/*
 * A zip entry with a short and a full name that can be extracted to a file, with optional
 * overwrite.
 */
namespace VideoOS.SoftwareManager.Core.Zip
{
    public interface IZipArchiveEntry
    {
        string Name { get; }
        string FullName { get; }

        void ExtractToFile(string destinationFileName, bool overwrite);
    }
}
