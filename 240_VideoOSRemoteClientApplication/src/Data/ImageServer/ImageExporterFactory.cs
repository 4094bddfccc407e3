/*
 * Creates exporters with Zoom360Lens.Enabled, so Connect on each one finds the camera in the
 * server configuration.
 */
using VideoOS.ExportClient;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.UI.Common.Data.SequenceRetriever;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Data.SequenceRetriever;

namespace VideoOS.RemoteClient.Application.Data.ImageServer
{
    internal class ImageExporterFactory : IImageExporterFactory
    {
        public IImageExporter CreateImageExporter()
        {
            return new ImageExporter(ImageExporter.Zoom360Lens.Enabled);
        }
    }
}
