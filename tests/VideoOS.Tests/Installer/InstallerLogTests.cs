/*
 * Checks that LogManager writes entries to the file set by SetLogFilename with a severity prefix,
 * logs an exception as Error with its type and message, and gives the log file's folder as the MSI
 * log path.
 */
using System.Diagnostics;
using System.IO;
using VideoOS.Installer.Logging;
using Xunit;

namespace VideoOS.Tests.Installer
{
    public class InstallerLogTests
    {
        [Fact]
        public void EntriesAndExceptionsGoToTheLogFileWithTheirSeverity()
        {
            // A random folder under temp that the test never creates, so LogManager must create
            // it.
            var logFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Installer.log");
            LogManager.SetLogFilename(logFile);

            LogManager.Write("Loading InstallerConfig.xml...", TraceEventType.Information);
            // No severity is passed; an exception is written as Error.
            LogManager.Write(new FileNotFoundException("Package.xml is missing"));

            var log = File.ReadAllText(logFile);
            Assert.Contains("Information: Loading InstallerConfig.xml...", log);
            Assert.Contains("Error: System.IO.FileNotFoundException: Package.xml is missing", log);
            Assert.Equal(Path.GetDirectoryName(logFile), LogManager.GetMsiLogPath());
        }
    }
}
