/*
 * Loads a driver definition file kept next to this source file and checks its hardware id, name,
 * version, MAC address and single device definition.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using VideoOS.Common.Definition;
using Xunit;

namespace VideoOS.Tests.Common
{
    public class HardwareDefinitionTests
    {
        /// <summary>
        /// CallerFilePath fills in this source file's path at compile time, so the data file is
        /// looked up beside the source and not in the test output folder. The source tree must
        /// therefore be present where the tests run.
        /// </summary>
        private static string DataPath(string name, [CallerFilePath] string sourceFile = "")
        {
            return Path.Combine(Path.GetDirectoryName(sourceFile), name);
        }

        [Fact]
        public void HardwareDefinitionFileLoads()
        {
            MainDefinition definition = MainDefinition.LoadFromFile(DataPath("PlainHardwareDefinition.xml"));

            HardwareDefinition hardware = definition.HardwareDefinition;
            Assert.Equal(new Guid("6A1B7C2D-3E4F-4A5B-8C6D-7E8F9A0B1C2D"), hardware.Id);
            Assert.Equal("Plain driver", hardware.Name);
            Assert.Equal("1.0", hardware.Version);
            // Found through the type's reference id, the hardware capability and the hardware settings.
            Assert.Equal("00:11:22:33:44:55", hardware.MACAddress);
            DeviceDefinition camera = Assert.Single(hardware.DeviceDefinitions);
            Assert.Equal(new Guid("1F2E3D4C-5B6A-4978-8695-A4B3C2D1E0F9"), camera.Id);
        }
    }
}
