using System;
using VideoOS.UI.Common.WPF.IO;
using VideoOS.DatabaseUtility.MediaStorage;
using System.IO;
using VideoOS.UI.Common.WPF.IO;

namespace VideoOS.RemoteClient.Application.UI.Offline.AddSource
{
    /// <summary>
    /// List entry for one media storage table, holding the bank path, table name and the drive root
    /// of the bank.
    /// </summary>
    public class MediaStorageTableDisplayInfo : DisplayInfo
    {
        public string BankPath { get; private set; }
        public string TableName { get; private set; }
        public bool IncludeArchives { get; set; }
        public bool IsEncrypted { get; set; }
        internal DateTime SortTime { get; set; }
        public string RootDirectory { get; private set; }

        /// <summary>
        /// A table is shown by its description; it is no folder, so it has no path of its own.
        /// </summary>
        public MediaStorageTableDisplayInfo(TableInfo table, bool mightHaveChildren) : base(table.Description, string.Empty, mightHaveChildren)
        {
            this.BankPath = table.BankPath;
            this.TableName = table.Name;
            IncludeArchives = false;
            IsEncrypted = false;
            // For example, a bank path of C:\Media\Bank gives C:\ as RootDirectory. A null or
            // malformed BankPath throws here.
            DirectoryInfo di = new DirectoryInfo(table.BankPath);
            RootDirectory = di.Root.FullName;
        }
    }
}
