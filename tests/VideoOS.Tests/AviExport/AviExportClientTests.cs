using VideoOS.AVIExporterClient;
using Xunit;

namespace VideoOS.Tests.AviExport
{
    public class AviExportClientTests
    {
        [Fact]
        public void TheShutdownReportsTheFailureOfTheNativeEncoder()
        {
            // The encoder is the native MWAVIExportClient.dll, which is not here.
            Assert.Equal(1, ManagedWrapper.mterminate());
        }
    }
}
