/*
 * Writes a bank folder containing a cache.xml with two tables, then adds the folder's URI as a
 * server with empty credentials and logs in. It then checks the items the SDK configuration builds
 * from it. The table names become object ids and the descriptions become item names. The server is
 * typed "BLK", and the tree runs from the server to a recorder named "Bank" and then to per-kind
 * folders.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using Xunit;
using SdkEnvironment = VideoOS.Platform.SDK.Environment;

namespace VideoOS.Tests.PlatformSdk
{
    /// <summary>
    /// The configuration of an exported database bank turned into the SDK's items (the bank paths are
    /// Windows paths: the tests run with MONO_IOMAP=all, as .ci/run sets it).
    /// </summary>
    public class ExportedBankConfigurationTests
    {
        /// <summary>
        /// Used as table names in cache.xml and later as object ids for the lookups.
        /// </summary>
        private static readonly Guid CameraId = new Guid("6d1e4c2a-0b7f-4e58-9a31-2c4d5e6f7a80");
        private static readonly Guid MicrophoneId = new Guid("9a8b7c6d-5e4f-4a3b-8c2d-1e0f9a8b7c6d");

        private static string MakeBank()
        {
            // A fresh parent folder and a GUID-named bank folder, so runs never see each other's
            // banks.
            string folder = Path.Combine(Path.GetTempPath(), "sdkbank-" + Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            // The first table has no device_type metadata and is expected to come back as a
            // camera. The second is marked Microphone.
            File.WriteAllText(Path.Combine(folder, "cache.xml"),
                "<bank><name>Export</name>" +
                "<table><name>" + CameraId + "</name><description>Front door</description><buffered_millisecs_to_keep>0</buffered_millisecs_to_keep></table>" +
                "<table><name>" + MicrophoneId + "</name><description>Lobby</description><buffered_millisecs_to_keep>0</buffered_millisecs_to_keep>" +
                "<meta_data><entry key=\"device_type\">Microphone</entry></meta_data></table>" +
                "</bank>");
            return folder;
        }

        [Fact]
        public void AnExportedBanksDevicesBecomeItems()
        {
            SdkEnvironment.Initialize();
            var uri = new Uri(MakeBank());
            // The bank folder's file URI takes the place of a server address.
            SdkEnvironment.AddServer(new LoginSettings(uri, new NetworkCredential("", ""), Guid.Empty, "Export", false));
            SdkEnvironment.Login(uri);

            Item camera = VideoOS.Platform.Configuration.Instance.GetItem(CameraId, Kind.Camera);
            Assert.Equal("Front door", camera.Name);
            Assert.Equal("BLK", camera.FQID.ServerId.ServerType);
            Item microphone = VideoOS.Platform.Configuration.Instance.GetItem(MicrophoneId, Kind.Microphone);
            Assert.Equal("Lobby", microphone.Name);

            // The tree: the bank, its one recorder, the recorder's folders by kind, the devices.
            Item server = Assert.Single(VideoOS.Platform.Configuration.Instance.GetItems());
            // The recorder is named "Bank", not "Export" as in the bank's name element.
            Item recorder = server.GetChildren().Single(child => child.Name == "Bank");
            Item allCameras = recorder.GetChildren().Single(folder => folder.FQID.Kind == Kind.Camera);
            Assert.Equal(CameraId, Assert.Single(allCameras.GetChildren()).FQID.ObjectId);
        }
    }
}
