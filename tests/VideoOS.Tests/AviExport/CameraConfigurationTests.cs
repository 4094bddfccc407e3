/*
 * Checks the camera document that CameraConfiguration.CreateDeviceXml writes. It covers one fully
 * set camera, with a stream, a panoramic lens, an ipix position and a toolkit source, and one
 * camera with only a connection token. XPath lookups on each resulting document compare the values
 * that viewers read.
 */
using System;
using VideoOS.AVIExporterClient;
using Xunit;

namespace VideoOS.Tests.AviExport
{
    public class CameraConfigurationTests
    {
        [Fact]
        public void TheCameraDocumentCarriesTheConnectionAndLensAsTheViewersReadThem()
        {
            var streamId = Guid.NewGuid();
            var lens = new PanoramicLensConfiguration
            {
                Type = PanoramicLensConfiguration.LensType.Immervision,
                Mount = PanoramicLensConfiguration.MountType.Floor,
                ImmerVisionCfg = new PanoramicLensConfiguration.ImmerVision("B9V", "lens", "data", 180.5)
            };
            var ipix = new IpixConfiguration { CeilingMounted = true, HomePositionConfig = new IpixConfiguration.Position(1.5, 2, 3) };
            // The toolkit text is taken as XML and appears as elements under the camera, as the
            // provider lookup below shows.
            var camera = new CameraConfiguration(new Uri("http://127.0.0.1:7563/"), Guid.NewGuid(), streamId, "TOKEN",
                "<toolkit type=\"source\"><provider>mpms</provider></toolkit>", DateTime.MinValue, DateTime.MinValue, "Camera", 25,
                new CameraUserRights(true, true, true, true, true, true, true), ipix, lens, null);

            var document = camera.CreateDeviceXml();

            // The token is last: the viewer takes everything after "connectiontoken=".
            Assert.Equal("streamid=" + streamId + "&connectiontoken=TOKEN", document.SelectSingleNode("/camera/connectparam").InnerText);
            Assert.Equal("mpms", document.SelectSingleNode("/camera/toolkit/provider").InnerText);
            Assert.Equal("yes", document.SelectSingleNode("/camera/panoramiclens/enabled").InnerText);
            // The Floor mount is written as "ground".
            Assert.Equal("ground", document.SelectSingleNode("/camera/panoramiclens/cameramount").InnerText);
            // Fractional numbers are written with a dot, as 180.5 here and 1.5 below show.
            Assert.Equal("180.5", document.SelectSingleNode("/camera/panoramiclens/immervision/lensprofile/fovangle").InnerText);
            Assert.Equal("1.5", document.SelectSingleNode("/camera/ipix/homeposistion/pan").InnerText);
            // A ceiling-mounted ipix camera gets no hemisphere element.
            Assert.Null(document.SelectSingleNode("/camera/ipix/hemisphere"));

            // Without a stream, lens or toolkit source only the connection is written.
            var plain = new CameraConfiguration(new Uri("http://127.0.0.1:7563/"), Guid.Empty, null, "T", "", DateTime.MinValue,
                DateTime.MinValue, "Camera", 0, null, null, null, null).CreateDeviceXml();
            // With no stream id, the connection parameter starts at the token.
            Assert.Equal("connectiontoken=T", plain.SelectSingleNode("/camera/connectparam").InnerText);
            Assert.Null(plain.SelectSingleNode("/camera/panoramiclens"));
            Assert.Null(plain.SelectSingleNode("/camera/toolkit"));
        }
    }
}
