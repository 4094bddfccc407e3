/*
 * Gives the recorder's driver factory empty driver, native, cache, discovery and DRARIVEL folders
 * in a fresh temp folder. It then asks the factory to create hardware with an unknown driver id.
 * The expected DriverNotFoundApplicationException must name that id.
 */
extern alias RecordingServer;
using System;
using System.IO;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Exceptions;
using VideoOS.IO.Drivers;
using RecordingServer::VideoOS.Recorder;
using Xunit;

namespace VideoOS.Tests.RecordingServer
{
    /// <summary>
    /// xUnit creates a new instance for each test and disposes it afterwards, so each test gets its
    /// own folder tree.
    /// </summary>
    public class DriverFactoryTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "recorder-drivers-" + Guid.NewGuid().ToString("N"));

        public DriverFactoryTests()
        {
            foreach (string sub in new[] { "Drivers", "Native", "Cache", "Discovery", "DRARIVEL" })
                Directory.CreateDirectory(Path.Combine(_folder, sub));
        }

        public void Dispose()
        {
            // Cleanup errors from locked or protected files are ignored, so they cannot fail a
            // test that passed.
            try { Directory.Delete(_folder, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        [Fact]
        public void HardwareWhoseDriverIsNotInTheDriversFolderIsReportedNotCreated()
        {
            // The driver list over an empty drivers folder (its native search reads the registry,
            // which Mono does not have, so it is not refreshed here): it holds no drivers.
            var factory = new DriverFactory { DriversPath = Path.Combine(_folder, "Drivers"), NativeDriversPath = Path.Combine(_folder, "Native"), DRARIVELDriversPath = Path.Combine(_folder, "DRARIVEL") };
            factory.Drivers = new DriverList(factory.DriversPath, factory.NativeDriversPath, Path.Combine(_folder, "Cache"), Path.Combine(_folder, "Discovery"), factory.DRARIVELDriversPath);
            // The hardware definition is read from the XML file beside the ICPHardwareDriver
            // assembly.
            string definition = File.ReadAllText(Path.ChangeExtension(typeof(ICPHardwareDriver).Assembly.Location, ".xml"));

            var missing = Assert.Throws<DriverNotFoundApplicationException>(() => factory.CreateObject(null, Guid.NewGuid(), new Guid("5B1A6E0C-7D4F-4C2B-9E3A-1F8D6C5B4A30"),
                new Uri("http://127.0.0.1:1/"), "user", "pass", null, null, "ICPDriver", definition, null, null, new IDeviceSetupInfo[0]));
            // The id is written in upper case above but appears in the message in the lower-case
            // form that Guid.ToString gives.
            Assert.Contains("5b1a6e0c-7d4f-4c2b-9e3a-1f8d6c5b4a30", missing.Message);
        }
    }
}
