/*
 * Implements the exporter factory the thumbnail loader is built with, returning a new
 * ImageExporter from each CreateImageExporter call.
 */
using System.Drawing.Imaging;
using VideoOS.Platform;
using VideoOS.UI.Common.Data.SequenceRetriever;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView.ImageServer
{
    class ImageExporterFactory : IImageExporterFactory
    {
        #region IImageExporterFactory Members

        public IImageExporter CreateImageExporter()
        {
            return new ImageExporter();
        }

        #endregion
    }
}
