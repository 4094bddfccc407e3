/*
 * Declares asynchronous calls to start and delete an investigation export; unlike IAsyncExport,
 * deletion takes ExportParams rather than a Guid.
 */
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public interface IAsyncInvestigationExports
    {
        System.IAsyncResult StartInvestigationExport(ExportParams exportParams, OnResponse onResponse = null);
        System.IAsyncResult DeleteInvestigationExport(ExportParams exportParams, OnResponse onResponse = null);
    }
}
