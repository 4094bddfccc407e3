/*
 * Declares asynchronous export calls: starting an export from ExportParams, then reading or
 * deleting it by its Guid export id.
 */
using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public interface IAsyncExport
    {
        IAsyncResult StartExport(ExportParams pParams, OnResponse onResponse = null);
        IAsyncResult GetExport(Guid exportId, OnResponse onResponse = null);
        IAsyncResult DeleteExport(Guid exportId, OnResponse onResponse = null);
    }
}
