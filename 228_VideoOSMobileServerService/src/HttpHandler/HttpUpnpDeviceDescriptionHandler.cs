using System;
using System.Linq;
using System.Net;
using System.Text;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Http;
using VideoOS.Mobile.Portable.Upnp;
using VideoOS.Mobile.Server.Service.Upnp;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.Server.Service.HttpHandler
{
    public static class HttpUpnpDeviceDescriptionHandler
    {
        /// <summary>
        /// Provides a UPnP device description file
        /// </summary>
        /// <param name="context">The HttpListenerContext which contains the data that was sent from the client.</param>
        public static HttpStatuses Process(HttpListenerContext context)
        {
            try
            {
                var deviceDesc = MobileServerUpnpDevice.Instance.DeviceDescription;

                // Set the url address and port number based on where the request came from
                if (context.Request.LocalEndPoint != null)
                {
                    deviceDesc.Device.Address = context.Request.LocalEndPoint.Address.GetIpAddress();
                }

                var xmlStr = UpnpDeviceDescriptionSerializer.Instance.SerializeToString(deviceDesc); // Serialize object to XML
                var arrResult = Encoding.UTF8.GetBytes(xmlStr);

                var response = context.Response;
                response.ContentType = "text/xml";
                // The length is the UTF-8 byte count, which is larger than the string length for
                // non-ASCII text. It must be set before the first write.
                response.ContentLength64 = arrResult.Count();
                // no-cache makes clients fetch the description again rather than reuse one holding
                // an old address.
                response.Headers[HttpResponseHeader.CacheControl] = "no-cache";
                var stream = response.OutputStream;
                try
                {
                    stream.Write(arrResult, 0, arrResult.Count());
                }
                finally
                {
                    stream.Close();
                    stream.Dispose();
                }

                return HttpStatuses.OK;
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "Process");
                return HttpStatuses.InternalServerError;
            }
        }

    }
}
