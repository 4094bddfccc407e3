/*
 * Checks ArgumentsInterpreter on install-argument XML in the urn:calbevia-systems namespace. A V2
 * document keeps names, values and descriptions through a write and a second read. A
 * CommandLineArguments document is recognized as V1 with its License attribute mapped. The
 * Arguments.xml a software-manager package generates is read as V2. A root of neither form gives
 * null rather than an empty set.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using VideoOS.Installer.Core.Arguments;
using VideoOS.Installer.Core.Arguments.Interfaces;
using VideoOS.SoftwareManager.Core.Package;
using LicenseType = VideoOS.Installer.Core.Arguments.Interfaces.LicenseType;
using Xunit;

namespace VideoOS.Tests.Installer
{
    public class ArgumentsInterpreterTests
    {
        /// <summary>
        /// A new stream positioned at its start for each document.
        /// </summary>
        private static MemoryStream Xml(string text) => new MemoryStream(Encoding.UTF8.GetBytes(text));

        [Fact]
        public void V2ArgumentsXmlWrittenAndReadBackKeepsItsOptions()
        {
            var read = ArgumentsInterpreter.CreateArgumentsFromXmlStream(Xml(
                "<ArgumentsXmlV2 xmlns='urn:calbevia-systems'><Arguments>" +
                "<Argument><Name>INSTALLDIR</Name><Description>Target folder</Description><Value>C:\\VideoOS</Value></Argument>" +
                "<Argument><Name>LANGUAGE</Name><Value>da-DK</Value></Argument>" +
                "</Arguments></ArgumentsXmlV2>"));

            var written = new MemoryStream();
            ArgumentsInterpreter.CreateXmlStreamFromArguments(read, written);
            var (again, version) = ArgumentsInterpreter.CreateArgumentsFromXmlStreamWithVersion(written);

            Assert.Equal(ArgumentsXmlVersion.V2, version);
            // Sorted by name, because the order in which the arguments enumerate is not asserted.
            Assert.Equal(new[] { "INSTALLDIR", "LANGUAGE" }, again.Select(a => a.Name).OrderBy(n => n));
            Assert.Equal("C:\\VideoOS", again["INSTALLDIR"].Value);
            // The description survives the write even though LANGUAGE, which has none, is written
            // beside it.
            Assert.Equal("Target folder", again["INSTALLDIR"].Description);
            Assert.Equal("da-DK", again["LANGUAGE"].Value);
            // A V2 document with no license gives Unspecified.
            Assert.Equal(LicenseType.Unspecified, again.LicenseType);
        }

        [Fact]
        public void OlderV1ArgumentsXmlIsReadAsV1WithItsLicense()
        {
            var (arguments, version) = ArgumentsInterpreter.CreateArgumentsFromXmlStreamWithVersion(Xml(
                "<CommandLineArguments xmlns='urn:calbevia-systems'><InstallEnvironment License='Trial'><Parameters>" +
                "<KeyValueParametersOfStringString><Key>LANGUAGE</Key><Value>en-US</Value></KeyValueParametersOfStringString>" +
                "</Parameters></InstallEnvironment></CommandLineArguments>"));

            Assert.Equal(ArgumentsXmlVersion.V1, version);
            Assert.Equal("en-US", arguments["LANGUAGE"].Value);
            // License='Trial' in a V1 document is read as LicenseType.None.
            Assert.Equal(LicenseType.None, arguments.LicenseType);
        }

        [Fact]
        public void ArgumentsFileThatTheSoftwareManagerSendsIsReadByTheInstaller()
        {
            // A package of version 13.4 gets its install parameters as Arguments.xml beside the
            // installer, which the installer reads with --arguments.
            var parameters = new List<Parameter> { new StringParameter("Language", null, "LANGUAGE", "da-DK", true, false, false, false) };
            var package = new CalbeviaInstallerFrameworkPackage("Recording Server", null, null, "VideoOS.RecordingServer", false, false,
                new VersionInfo(13, 4, string.Empty, 0), null, "setup.exe", new List<string>(), true, true, parameters, new List<Parameter>(),
                PackageSeverity.Service, new List<string>(), null, null, null, null, null, PackageStatus.Repository, "location", "repository", null, null);
            // Single fails unless the package writes exactly one file named Arguments.xml.
            DynamicFile file = package.InstallDynamicFiles(@"C:\Packages").Single(f => f.Name == "Arguments.xml");

            // The bytes are read exactly as the package produced them, with nothing rewritten in
            // between.
            var (arguments, version) = ArgumentsInterpreter.CreateArgumentsFromXmlStreamWithVersion(new MemoryStream(file.Data));

            Assert.Equal(ArgumentsXmlVersion.V2, version);
            Assert.Equal("da-DK", arguments["LANGUAGE"].Value);
        }

        [Fact]
        public void XmlOfNoKnownFormatGivesNoArguments()
        {
            // An unknown root yields null, not an empty argument set.
            Assert.Null(ArgumentsInterpreter.CreateArgumentsFromXmlStream(Xml("<Options xmlns='urn:calbevia-systems' />")));
        }
    }
}
