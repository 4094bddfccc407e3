using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.MetaChannel;

namespace VideoOS.Mobile.Server.Service.Export
{
    /// <summary>
    /// Starts an export (from a client's command or an automatic export rule).
    /// </summary>
    internal interface IAddExport
    {
        ErrorCodes AddExport(ExportParams exportParams, ItemRetriever itemRetriever,
            SharedRef<ICommChannelUserContext> userContext,
            ExportCredentials credentials, ExportInitType type, Action<bool> onCompletedExport = null);
    }

    /// <summary>
    /// Lists the exports that a user may see.
    /// </summary>
    internal interface IGetExport
    {
        ErrorCodes GetExport(Guid exportId, string username, string userSid, out IEnumerable<IExportEntry> export,
            bool viewAllExports = false, Func<Guid, bool> itemChecker = null, bool supportsFootages = false);
    }

    /// <summary>
    /// Makes the link that a client downloads a finished export from.
    /// </summary>
    internal interface ICreateExportDownloadLink
    {
        ErrorCodes CreateExportDownloadLink(Guid exportId, string username, string channelId, out string downloadLink);
    }
}
