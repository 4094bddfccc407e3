/*
 * Builds camera connections for the pool, giving each the shared exporter factory and maximum
 * thumb size; the pool's connection id becomes the camera id.
 */
using VideoOS.UI.Common.Data.ConnectionPool;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    internal class CameraConnectionFactory : ConnectionFactory
    {
        private readonly IImageExporterFactory _imageExporterFactory;
        private ThumbSize _maxThumbSize;
        public CameraConnectionFactory(IImageExporterFactory imageExporterFactory, ThumbSize maxThumbSize)
        {
            _imageExporterFactory = imageExporterFactory;
            _maxThumbSize = maxThumbSize;
        }

        public override ConnectionBase Create(int pooiId, System.Guid connectionId)
        {
            return new CameraConnection(_imageExporterFactory, pooiId, connectionId, _maxThumbSize);
        }

    }
}
