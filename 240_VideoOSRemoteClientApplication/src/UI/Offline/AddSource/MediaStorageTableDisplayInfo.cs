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

        public MediaStorageTableDisplayInfo(TableInfo table) : base()
        {
            this.BankPath = table.BankPath;
            this.TableName = table.Name;
            IncludeArchives = false;
            IsEncrypted = false;
            DisplayText = table.Description;
            // For example, a bank path of C:\Media\Bank gives C:\ as RootDirectory. A null or
            // malformed BankPath throws here.
            DirectoryInfo di = new DirectoryInfo(table.BankPath);
            RootDirectory = di.Root.FullName;
        }
    }
}
