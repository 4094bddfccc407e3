/*
 * Tests that a configuration XML with one recorder, one IP hardware unit and three devices loads
 * into the typed ConfigurationDataSet, and that a ConfigurationManager built on that dataset
 * answers for each of them. The XML is built once from fixed ids, and the Device helper supplies
 * the device rows. Load reads that constant into a fresh dataset on every call, so the tests never
 * share rows. The hardware row points at the recorder and every device row points at the hardware,
 * which is what lets the recorder reach its cameras. A separate test round-trips an ArchiveData
 * schedule through ToXml and FromDefinition.
 */
using System;
using System.IO;
using System.Linq;
using VideoOS.Shared;
using VideoOS.Shared.Configuration;
using VideoOS.Shared.Configuration.DataSet;
using Xunit;

namespace VideoOS.Tests.Shared
{
    /// <summary>
    /// 135's configuration model: a configuration XML read into the typed ConfigurationDataSet
    /// and answered through the ConfigurationManager's recorders, hardware and devices.
    /// </summary>
    public class ConfigurationModelTests
    {
        /// <summary>
        /// Fixed ids are written into the XML and compared back after loading, so each one must
        /// differ from the others.
        /// </summary>
        private static readonly Guid RecorderId = new Guid("5b1a5d1e-0000-4000-8000-0000000000a1");
        private static readonly Guid HardwareId = new Guid("5b1a5d1e-0000-4000-8000-0000000000b1");
        private static readonly Guid EntranceId = new Guid("5b1a5d1e-0000-4000-8000-0000000000c1");
        private static readonly Guid YardId = new Guid("5b1a5d1e-0000-4000-8000-0000000000c2");
        private static readonly Guid MicrophoneId = new Guid("5b1a5d1e-0000-4000-8000-0000000000c3");

        /// <summary>
        /// Builds one Devices row that always belongs to HardwareId, with both database ids set to
        /// Guid.Empty. The type argument becomes the DeviceType text that the tests later filter
        /// on.
        /// </summary>
        private static string Device(Guid id, string name, string type) =>
            "<Devices><LastModified>2024-01-01T00:00:00Z</LastModified><IDDevice>" + id + "</IDDevice>" +
            "<IDHardware>" + HardwareId + "</IDHardware><IDMediaDatabase>" + Guid.Empty + "</IDMediaDatabase>" +
            "<IDArchiveDatabase>" + Guid.Empty + "</IDArchiveDatabase><ArchiveEnabled>false</ArchiveEnabled>" +
            "<Name>" + name + "</Name><Description /><Location /><DeviceType>" + type + "</DeviceType>" +
            "<Locked>false</Locked><Enabled>true</Enabled><DbEnabled>false</DbEnabled><DbSettings /><Shortcut /></Devices>";

        /// <summary>
        /// The Hardware row's IDRecorder is RecorderId and every device's IDHardware is HardwareId,
        /// so the tree is recorder, then hardware, then devices. The two Camera devices and the one
        /// Microphone give the filtered count of 2 and the total count of 3.
        /// </summary>
        private static readonly string ConfigurationXml =
            "<ConfigurationDataSet xmlns=\"http://www.tempuri.org/ConfigurationDataSet.xsd\">" +
            "<Recorders><LastModified>2024-01-01T00:00:00Z</LastModified><IDRecorder>" + RecorderId + "</IDRecorder>" +
            "<HostName>rec01</HostName><Enabled>true</Enabled><Name>Recorder One</Name>" +
            "<WebServerUri>http://127.0.0.1:7563/</WebServerUri><Description>Main building</Description>" +
            "<ScanRanges /><TimeZoneName>UTC</TimeZoneName></Recorders>" +
            "<Hardware><LastModified>2024-01-01T00:00:00Z</LastModified><IDHardware>" + HardwareId + "</IDHardware>" +
            "<IDHardwareDriver>" + Guid.Empty + "</IDHardwareDriver><Name>Encoder</Name><URI>http://127.0.0.1:8080/</URI>" +
            "<Type>IP</Type><IDRecorder>" + RecorderId + "</IDRecorder><Locked>false</Locked><Enabled>true</Enabled></Hardware>" +
            Device(EntranceId, "Entrance", "Camera") + Device(YardId, "Yard", "Camera") + Device(MicrophoneId, "Lobby mic", "Microphone") +
            "</ConfigurationDataSet>";

        private static ConfigurationManager Load()
        {
            // A new dataset on every call keeps one test's loaded rows out of another test.
            var dataSet = new ConfigurationDataSet();
            dataSet.ReadXml(new StringReader(ConfigurationXml));
            return new ConfigurationManager(dataSet);
        }

        [Fact]
        public void TheLoadedConfigurationAnswersItsRecorderAndTheRecordersCameras()
        {
            var manager = Load();

            // Values is cast to Recorder before Assert.Single, which fails if there are no
            // recorders or several.
            var recorder = Assert.Single(manager.Recorders.Values.Cast<Recorder>());
            Assert.Equal(RecorderId, recorder.ID);
            Assert.Equal("Recorder One", recorder.Name);
            Assert.Equal("rec01", recorder.HostName);
            Assert.Equal(new Uri("http://127.0.0.1:7563/"), recorder.WebServerUri);
            // The indexer by id must return the same instance that enumeration returned, not an
            // equal copy.
            Assert.Same(recorder, manager.Recorders[RecorderId]);

            // The hardware is reached through the recorder rather than through the manager, so
            // this step checks the IDRecorder link in the Hardware row.
            var hardware = Assert.Single(recorder.IPHardwareMembers.Values.Cast<IPHardware>());
            Assert.Equal(HardwareId, hardware.ID);

            // GetValuesOfType selects by DeviceType, which leaves out the microphone. The names
            // are sorted because the test does not rely on enumeration order, giving Entrance then
            // Yard.
            var cameras = hardware.Devices.GetValuesOfType("Camera").Cast<Device>().Select(d => d.Name).OrderBy(n => n);
            Assert.Equal(new[] { "Entrance", "Yard" }, cameras);
            // The manager-wide Filter must give the same two cameras as the per-hardware lookup,
            // while the unfiltered collection also holds the microphone.
            Assert.Equal(new[] { "Entrance", "Yard" }, manager.Devices.Filter("Camera").Values.Cast<Device>().Select(d => d.Name).OrderBy(n => n));
            Assert.Equal(3, manager.Devices.Values.Count);
        }

        [Fact]
        public void AnArchiveEveryNinetyMinutesReadsBackAsNinetyMinutes()
        {
            // An interval of 90 is more than an hour, so the test shows that the pair comes back
            // as Minute with 90.
            var archive = new ArchiveData();
            archive.Schedule.FrequencySubDayType = FrequencySubDayType.Minute;
            archive.Schedule.FrequencySubDayInterval = 90;

            // ToXml and then FromDefinition make the round trip, and the asserts read the copy
            // that was parsed back.
            ArchiveData read = ArchiveData.FromDefinition(archive.ToXml());

            Assert.Equal(FrequencySubDayType.Minute, read.Schedule.FrequencySubDayType);
            Assert.Equal(90, read.Schedule.FrequencySubDayInterval);
        }
    }
}
