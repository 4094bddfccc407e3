/*
 * Drives the AVI and MKV exporters over a one-camera bank that ExportedCamera writes and logs
 * into. The AVI export with a camera stops at a DllNotFoundException for the encoder library. The
 * AVI export with no sources returns false and sets LastErrorString. The MKV export throws a
 * "Recorder offline" communication error and writes no file. EndExport and Close still run after
 * each expected failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;
using Xunit;
using ExportEnvironment = VideoOS.Platform.SDK.Export.Environment;
using SdkEnvironment = VideoOS.Platform.SDK.Environment;

namespace VideoOS.Tests.PlatformSdkExport
{
    /// <summary>
    /// The SDK's AVI and MKV exporters over a camera of an exported database bank (its paths are
    /// Windows paths: the tests run with MONO_IOMAP=all, as .ci/run sets it). The media toolkit's
    /// stand-in connects to no source, and the AVI encoder is native code that is not here.
    /// </summary>
    public class ExportTests
    {
        private static readonly Guid CameraId = new Guid("3c5e7a90-1b2d-4f6e-8a0c-9d1e2f3a4b5c");

        /// <summary>
        /// Writes a one-table bank, initializes the SDK and then the export environment, logs into
        /// the bank folder and returns its camera item.
        /// </summary>
        private static Item ExportedCamera()
        {
            string folder = Path.Combine(Path.GetTempPath(), "sdkexport-" + Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "cache.xml"),
                "<bank><name>Export</name>" +
                "<table><name>" + CameraId + "</name><description>Gate</description><buffered_millisecs_to_keep>0</buffered_millisecs_to_keep></table>" +
                "</bank>");
            SdkEnvironment.Initialize();
            ExportEnvironment.Initialize();
            var uri = new Uri(folder);
            SdkEnvironment.AddServer(new LoginSettings(uri, new NetworkCredential("", ""), Guid.Empty, "Export", false));
            SdkEnvironment.Login(uri);
            return VideoOS.Platform.Configuration.Instance.GetItem(CameraId, Kind.Camera);
        }

        private static string OutputFolder()
        {
            // Only a unique path; no folder is created here.
            return Path.Combine(Path.GetTempPath(), "sdkexport-out-" + Guid.NewGuid().ToString("N"));
        }

        [Fact]
        public void AnAviExportOfACameraEndsAtTheNativeEncoderThatIsNotHere()
        {
            Item camera = ExportedCamera();
            var avi = new AVIExporter { Path = OutputFolder(), Filename = "clip" };
            avi.CameraList = new List<Item> { camera };
            avi.Init();

            // The assertion pins the name of the missing native library in the error message.
            var error = Assert.Throws<DllNotFoundException>(() => avi.StartExport(DateTime.Now.AddHours(-1), DateTime.Now));
            Assert.Contains("MWAVIExportClient", error.Message);
            avi.EndExport();
            avi.Close();
        }

        [Fact]
        public void AnAviExportWithoutCamerasOrMicrophonesIsRefusedWithItsMessage()
        {
            // Called for the login only. The camera is never put into a source list, so
            // StartExport has nothing to export.
            ExportedCamera();
            var avi = new AVIExporter { Path = OutputFolder(), Filename = "clip" };

            // With no sources, StartExport returns false instead of throwing, and the reason is
            // left in LastErrorString.
            Assert.False(avi.StartExport(DateTime.Now.AddHours(-1), DateTime.Now));
            Assert.Equal("No export sources set", avi.LastErrorString);
        }

        [Fact]
        public void AnMkvExportOfACameraWhoseSourceDoesNotConnectEndsWithRecorderOffline()
        {
            Item camera = ExportedCamera();
            // Created through InternalCommandService, and Init runs before Path, Filename and
            // CameraList are set.
            IMKVExporter mkv = InternalCommandService.Instance.CreateMKVExporter();
            mkv.Init();
            mkv.Path = OutputFolder();
            mkv.Filename = "clip";
            mkv.CameraList = new List<Item> { camera };

            var error = Assert.Throws<CommunicationDRARIVELException>(() => mkv.StartExport(DateTime.Now.AddHours(-1), DateTime.Now));
            // Trailing spaces and hyphens are trimmed off the message before comparing.
            Assert.Equal("Recorder offline", error.Message.TrimEnd(' ', '-'));
            Assert.False(File.Exists(Path.Combine(mkv.Path, "clip.mkv")));
            mkv.EndExport();
            mkv.Close();
        }
    }
}
