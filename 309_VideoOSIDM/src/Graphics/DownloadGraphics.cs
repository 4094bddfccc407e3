/*
 * Supplies the branding panels shown during the download. Each GetGraphics call refreshes the
 * display interval from the web service, fetches the brand entries for the IDM id and language,
 * and downloads each entry's picture into a Bitmap. Any failure is logged and rethrown, so the
 * caller gets either the full list or an exception.
 */
using System;
using VideoOS.Installer.Interfaces;
using VideoOS.IDM.IDM2LocalService;
using VideoOS.IDM.Properties;

using System.Collections.Generic;
using System.Drawing;
using System.Net;
using VideoOS.Installer.Logging;
using System.Diagnostics;


namespace VideoOS.IDM.Graphics
{
    public class DownloadGraphics : IGraphicsProvider
    {
        private WebService _webService;
        private Guid _idmId;
        private string _languageId;

        public DownloadGraphics(WebService webService, Guid idmId, string languageId)
        {
            // Default interval, used until the first GetGraphics call replaces it with the
            // server's value.
            Frequency = 2000;
            _webService = webService;
            _idmId = idmId;
            _languageId = languageId;
        }

        #region IGraphicsProvider Members
        public List<GraphicsInfo> GetGraphics()
        {
            List<GraphicsInfo> graphics = new List<GraphicsInfo>();
            BrandData[] downloads;

            // Download setting
            try
            {
                Frequency = _webService.GetBrandDataFrequency(_idmId);

                downloads = _webService.GetBrandData(_idmId, _languageId);
            }
            catch (Exception ex)
            {
                var message = string.Format("{0}{1}\n{2}", Resources.Log_Failed_To_GetBrandData, ex.Message, ex.StackTrace);
                LogManager.Write(message, TraceEventType.Error);

                throw;
            }

            foreach (var download in downloads)
            {
                try
                {
                    GraphicsInfo gi = new GraphicsInfo();
                    gi.Caption = download.Header;
                    gi.Name = download.Header;
                    gi.Text = download.Text;

                    // Header fills both caption and name. The picture request reuses the web
                    // service's proxy and timeout, and the cast requires an HTTP or HTTPS address.
                    var req = (HttpWebRequest)WebRequest.Create(download.PictureUrl);
                    req.Proxy = _webService.Proxy;
                    req.Timeout = _webService.Timeout;

                    var wr = req.GetResponse();
                    gi.Image = new Bitmap(wr.GetResponseStream());

                    graphics.Add(gi);
                }
                catch (Exception ex)
                {
                    var message = string.Format("{0}{1}\n{2}", Resources.Log_GraphicsInfoDownloadFailed, ex.Message, ex.StackTrace);
                    LogManager.Write(message, TraceEventType.Error);

                    // One failed picture ends the whole call, discarding those already loaded.
                    throw;
                }
            }

            return graphics;
        }

        public int Frequency { get; set; }
        #endregion
    }
}
