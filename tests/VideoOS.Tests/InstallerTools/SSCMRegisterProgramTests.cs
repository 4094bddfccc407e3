/*
 * Runs the SSCMRegister program in this process by calling its non-public static Main through
 * reflection, capturing Console output and Environment.ExitCode. xUnit makes a new instance for
 * each test, so every test gets its own temporary folder for arguments files. Dispose deletes that
 * folder and the Plugins folder under the test output directory, so every test starts with no
 * registered components.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace VideoOS.Tests.InstallerTools
{
    /// <summary>
    /// SSCMRegister run in-process; no system config manager runs here, so components go to the
    /// plug-in installer (its stand-in keeps them in the Plugins folder beside the program).
    /// </summary>
    // Console.Out is the process's: the program tests that capture it run one at a time.
    [Collection("Console output")]
    public class SSCMRegisterProgramTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, which keeps the folder name plain.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "sscmregister-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The folder is static and shared by all tests, which is why Dispose deletes it after each
        /// one.
        /// </summary>
        private static readonly string PluginFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins");

        public SSCMRegisterProgramTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
            if (Directory.Exists(PluginFolder))
            {
                Directory.Delete(PluginFolder, true);
            }
        }

        private static (int ExitCode, string Output) Run(params string[] args)
        {
            // Main is private or internal, hence the NonPublic and Static flags; Assembly.Load
            // needs SSCMRegister beside the tests.
            var main = Assembly.Load("SSCMRegister").GetType("SSCMRegister.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                // The string array is wrapped in an object array so that it is passed as Main's
                // single argument rather than spread over parameters.
                main.Invoke(null, new object[] { args });
                // The exit code is read before finally resets it.
                return (Environment.ExitCode, output.ToString());
            }
            finally
            {
                Console.SetOut(console);
                // Resetting to 0 keeps one run's exit code from leaking into the next test or into
                // the test process.
                Environment.ExitCode = 0;
            }
        }

        private string ArgsFile(string elements)
        {
            var path = Path.Combine(_folder, "args.xml");
            // Group, product and language are fixed; the test's elements go between them and the
            // file elements.
            File.WriteAllText(path, "<args><group>Smart Client</group><product>LPR</product><language>en-US</language>" + elements +
                "<referencedfile>LPR.msi</referencedfile><sourcefiles>files</sourcefiles></args>");
            return path;
        }

        [Fact]
        public void AMissingArgumentsFileIsReported()
        {
            // The file does not exist, so reading the arguments fails with exit code 1.
            var (exitCode, output) = Run("-i", Path.Combine(_folder, "missing.xml"));

            Assert.Equal(1, exitCode);
            Assert.Contains("Error handling argument xml", output);
            Assert.Contains("missing.xml", output);
        }

        [Fact]
        public void TheListedComponentIsRegisteredWithThePluginInstallerAndRemovedAgain()
        {
            var (exitCode, _) = Run("-i", ArgsFile("<version>2.1</version><pluginconfiguration>LPR.config</pluginconfiguration>"));

            Assert.Equal(0, exitCode);
            var plugins = XDocument.Load(Path.Combine(PluginFolder, "LPR.xml")).Root;
            Assert.Equal("LPR.config", (string)plugins.Attribute("pluginconfiguration"));
            var plugin = plugins.Element("plugin");
            // The id joins group, product, language and version with no separator: "Smart Client"
            // + "LPR" + "en-US" + "2.1".
            Assert.Equal("Smart ClientLPRen-US2.1", (string)plugin.Attribute("id"));
            // The name is the group and the version joined by a space.
            Assert.Equal("Smart Client 2.1", (string)plugin.Element("name"));
            Assert.Equal("LPR", (string)plugin.Element("subtitle"));
            Assert.Equal("LPR.msi", (string)plugin.Element("path"));

            // Uninstalling takes that id and the product, and removes the product's file.
            Assert.Equal(0, Run("uninstallcomponent", "Smart ClientLPRen-US2.1", "LPR").ExitCode);
            Assert.False(File.Exists(Path.Combine(PluginFolder, "LPR.xml")));
        }

        [Fact]
        public void WithoutAPluginConfigurationThereIsNothingToInstallTo()
        {
            var (exitCode, output) = Run("-i", ArgsFile("<version>2.1</version>"), "installcomponent");

            Assert.Equal(1, exitCode);
            // Without a pluginconfiguration element there is nothing to register with, so the run
            // fails before the Plugins folder is made.
            Assert.Contains("Download Manager interface not found.", output);
            Assert.False(Directory.Exists(PluginFolder));
        }

        [Fact]
        public void AnArgumentsFileWithoutARequiredElementIsRefused()
        {
            // A file without <version> is refused as a bad arguments file, and nothing is
            // registered.
            var (exitCode, output) = Run("-i", ArgsFile("<pluginconfiguration>LPR.config</pluginconfiguration>"));

            Assert.Equal(1, exitCode);
            Assert.Contains("Error handling argument xml", output);
            Assert.False(Directory.Exists(PluginFolder));
        }
    }
}
