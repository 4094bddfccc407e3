/*
 * Serves exported files under the export alias. A public link is translated into the stored file
 * path, and that file is streamed from the exports root folder. Requests ending in .zip are
 * refused with BadRequest.
 */
using System.Net;
using VideoOS.Mobile.Configuration;
using VideoOS.Mobile.Http;
using VideoOS.Mobile.Portable.Http;
using VideoOS.Mobile.SDK.Portable.Server.Communication;
using VideoOS.Mobile.Server.Service.Export;

namespace VideoOS.Mobile.Server.Service.HttpHandler
{
    public static class HttpExportDownloadHandler
    {
        private static string _listenPath = Aliases.HttpExportAlias;

        public static HttpStatuses Process(HttpListenerContext httpContext)
        {
            HttpStatuses retVal = HttpStatuses.NotFound;
            string requestedPath = HttpServerHelper.ExtractRelativePath(httpContext.Request.Url.LocalPath, _listenPath);

            if (requestedPath.EndsWith(".zip"))
            {
                return HttpStatuses.BadRequest; // zip downloads are disabled
            }

            string availablePath = ExportLinkMapping.Instance.ResolveOriginalExportLink(requestedPath);

            // An unchanged path means the link has no mapping, so the result stays NotFound. A
            // mapped link has its entry removed before the file is sent.
            if (availablePath != requestedPath)
            {
                ExportLinkMapping.Instance.RemoveExportLink(requestedPath);
                retVal = HttpFileHandler.ProcessFileRequest(availablePath, httpContext, ExportManager.Instance.ExportsRootFolder);
            }

            return retVal;
        }
    }
}
