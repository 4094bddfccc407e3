/*
 * Creates an IZipArchive that reads from a given stream.
 */
using System.IO;

namespace VideoOS.SoftwareManager.Core.Zip
{
    public interface IZipArchiveFactory
    {
        IZipArchive Create(Stream stream);
    }
}
