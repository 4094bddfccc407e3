using System;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// A plug-in that follows a database export: it is told when an export of the given view items to the destination
    /// folder starts and how it ends, so that it can add its own data to the exported folder.
    /// </summary>
    public interface IDatabaseExportListenerPlugin : IPlugin
    {
        void DatabaseExportStarting(DateTime exportBeginDateTime, DateTime exportEndDataTime, ViewItemBase[] exportViewItems, string exportDestination);

        void DatabaseExportFailed(DateTime exportBeginDateTime, DateTime exportEndDataTime, ViewItemBase[] exportViewItems, string exportDestination);

        void DatabaseExportCancelled(DateTime exportBeginDateTime, DateTime exportEndDataTime, ViewItemBase[] exportViewItems, string exportDestination);

        void DatabaseExportComplete(DateTime exportBeginDateTime, DateTime exportEndDataTime, ViewItemBase[] exportViewItems, string exportDestination);
    }
}
