/*
 * Writes OEM image resources into HTTP responses. Each of the four web client entry points picks a
 * resource and an encoding: bitmaps are re-encoded to JPEG, icons are saved in their own format,
 * and SVG text is turned into bytes. All of them end in Process, which sets content type and
 * length, writes the bytes and closes the output stream. Process maps null data to NotFound and
 * exceptions to InternalServerError, and HttpCoBrandingHandler calls it directly with raw bytes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Http;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Mobile.Server.Service.HttpHandler
{
    class HttpResourceImageHandler
    {
        public static HttpStatuses ProcessWebClientBackground(HttpListenerContext context)
        {
            return ProcessImageResource(context, CommonUtilities.OemResources.Instance.WebClientBackgroundImage);
        }

        public static HttpStatuses ProcessWebClientSlogan(HttpListenerContext context)
        {
            return ProcessSvgResource(context, CommonUtilities.OemResources.Instance.WebClientSloganImage);
        }
        
        public static HttpStatuses ProcessWebClientLogo(HttpListenerContext context)
        {
            return ProcessSvgResource(context, CommonUtilities.OemResources.Instance.WebClientLogoImage);
        }

        public static HttpStatuses ProcessWebClientFavicon(HttpListenerContext context)
        {
            return ProcessIconResource(context, CommonUtilities.OemResources.Instance.WebClientFavicon);
        }

        /// <summary>
        /// Encodes the resource into a MemoryStream with the given saver and serves the resulting
        /// bytes labelled image/jpeg. Any exception from saving, including one caused by a null
        /// resource, becomes InternalServerError.
        /// </summary>
        private static HttpStatuses ProcessResource<T>(HttpListenerContext context, T image, Action<T, Stream> saveToStream)
        {
            try
            {
                byte[] data = null;
                using (MemoryStream ms = new MemoryStream())
                {
                    saveToStream(image, ms);
                    data = ms.ToArray();
                }

                return Process(context, data, "image/jpeg");
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "ProcessResource");
                return HttpStatuses.InternalServerError;
            }
        }

        public static HttpStatuses ProcessImageResource(HttpListenerContext context, Image image)
        {
            return ProcessResource(context, image, (img, stream) => img.Save(stream, ImageFormat.Jpeg));
        }

        public static HttpStatuses ProcessIconResource(HttpListenerContext context, Icon icon)
        {
            return ProcessResource(context, icon, (icn, stream) => icn.Save(stream));
        }

        public static HttpStatuses ProcessSvgResource(HttpListenerContext context, VectorGraphicsResource image)
        {
            try
            {
                // A null resource or a null Value throws here and ends as InternalServerError.
                byte[] data = System.Text.Encoding.ASCII.GetBytes(image.Value);
                return Process(context, data, "image/svg+xml");
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "ProcessSvgResource");
                return HttpStatuses.InternalServerError;
            }
        }

        public static HttpStatuses Process(HttpListenerContext context, byte[] data, string contentType)
        {
            try
            {
                // Null means no resource is available and maps to NotFound. An empty array is
                // still served as OK with a length of 0.
                if (data == null)
                {
                    return HttpStatuses.NotFound;
                }

                var response = context.Response;
                response.ContentType = contentType; // ensure that images get the correct content type
                // The length is set before writing and equals the exact byte count written below.
                response.ContentLength64 = data.Length;
                var stream = response.OutputStream;
                try
                {
                    stream.Write(data, 0, data.Length);
                }
                finally
                {
                    // The output stream is closed in finally, so the response is completed even
                    // when Write throws; that exception still reaches the outer catch.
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
