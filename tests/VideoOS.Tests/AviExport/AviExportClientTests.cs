using System;
using VideoOS.AVIExporterClient;
using Xunit;

namespace VideoOS.Tests.AviExport
{
    public class AviExportClientTests
    {
        [Fact]
        public void TheClientNeedsItsNativeEncoderAndItsShutdownReportsTheFailure()
        {
            // The encoder is the native MWAVIExportClient.dll, which is not here.
            var error = Assert.Throws<DllNotFoundException>(() => new AVIExportClient());
            Assert.Contains("MWAVIExportClient", error.Message);

            Assert.Equal(1, ManagedWrapper.mterminate());
        }
    }
}
