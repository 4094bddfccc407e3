/*
 * Creates exporters with Zoom360Lens.Disabled, so Connect resolves the camera through
 * GetCameraHelper instead.
 */
using VideoOS.UI.Common.Data.SequenceRetriever;
using VideoOS.UI.Common.Data.SequenceRetriever;

namespace VideoOS.RemoteClient.Application.Data.ImageServer
{
    internal class ImageExporterFactorySmartSearch : IImageExporterFactory
    {
        public IImageExporter CreateImageExporter()
        {
            return new ImageExporter(ImageExporter.Zoom360Lens.Disabled);
        }
    }
}
