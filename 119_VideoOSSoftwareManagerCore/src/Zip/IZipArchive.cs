/*
 * A disposable zip archive that exposes its entries and can extract them all to a directory.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.SoftwareManager.Core.Zip
{
    public interface IZipArchive : IDisposable
    {
        IEnumerable<IZipArchiveEntry> Entries { get; }

        void ExtractToDirectory(string destinationDirectoryName);
    }
}
