/*
 * Supplies a new, unconnected ImageExporter on each call to the IImageExporterFactory interface.
 */
using VideoOS.UI.Common.Data.SequenceRetriever;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    class ImageExporterFactory : IImageExporterFactory
    {
        public IImageExporter CreateImageExporter()
        {
            return new ImageExporter();
        }
    }
}
