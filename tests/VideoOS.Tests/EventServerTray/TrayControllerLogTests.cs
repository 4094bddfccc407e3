/*
 * Each test writes log files into a fresh temporary folder and asks a LogHelper built over a
 * LogDirectory of that folder whether startup completed, or how preview lines combine. The
 * constructor creates the folder and Dispose deletes it recursively. xUnit builds a new instance
 * for every test, so every test starts with its own empty folder. StartupCompleted builds and
 * disposes a helper on each call, so one test can check the same log before and after changing it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using VideoOS.Event.Server.TrayController.Logs;
using Xunit;

namespace VideoOS.Tests.EventServerTray
{
    /// <summary>
    /// The tray controller shows the event server as running only once the server's log of the day
    /// (C&lt;date&gt;.log in its logs folder) ends with the startup line; until then a running
    /// service shows as indeterminate. The status observer asks LogHelper for it.
    /// </summary>
    public class TrayControllerLogTests : IDisposable
    {
        private const string StartupLine = "2024-05-01 10:00:00 Info Event Server startup sequence completed";
        /// <summary>
        /// GetRandomFileName gives every instance a distinct folder name under the temp path, so
        /// tests never see each other's logs.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public TrayControllerLogTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private static string LogName(DateTime day)
        {
            // Builds the name as "C", then the four-digit year, two-digit month and two-digit day
            // joined by dashes, then ".log". The invariant culture keeps those digits the same
            // whatever the thread's culture or calendar.
            return "C" + day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + ".log";
        }

        private bool StartupCompleted()
        {
            // A new helper is made for each check and disposed as soon as it answers, so no helper
            // outlives a single check.
            using (var helper = new LogHelper(new LogDirectory(new DirectoryInfo(_folder))))
            {
                return helper.ParseLogFileForSuccessLine();
            }
        }

        [Fact]
        public void TheServerCountsAsStartedWhenTheLastLinesOfTodaysLogHoldTheStartupLine()
        {
            // Uses the local date, the same day the helper treats as today.
            var log = Path.Combine(_folder, LogName(DateTime.Now));
            File.WriteAllLines(log, new[] { "starting", StartupLine, "serving" });

            // The startup line is followed by one more line, so the check must look at more than
            // just the final line.
            Assert.True(StartupCompleted());

            // The log now has 23 lines and the startup line is 22nd from the end. The false result
            // therefore shows that the helper reads a window of between 2 and 21 lines.
            File.AppendAllLines(log, Enumerable.Range(0, 20).Select(i => "event " + i));
            Assert.False(StartupCompleted());
        }

        [Fact]
        public void OnlyALogNamedForTheDayItWasMadeIsRead()
        {
            // Yesterday's dated log and an undated log both hold the startup line, yet neither of
            // them counts.
            File.WriteAllLines(Path.Combine(_folder, LogName(DateTime.Now.AddDays(-1))), new[] { StartupLine });
            File.WriteAllLines(Path.Combine(_folder, "Event.log"), new[] { StartupLine });

            Assert.False(StartupCompleted());
            // For a folder that does not exist, no log is found and the check answers false rather
            // than throwing.
            using (var helper = new LogHelper(new LogDirectory(new DirectoryInfo(Path.Combine(_folder, "missing")))))
            {
                Assert.Null(helper.GetLastModifiedLogFile());
                Assert.False(helper.ParseLogFileForSuccessLine());
            }
        }

        [Fact]
        public void ThePreviewKeepsTheLatestHundredLines()
        {
            using (var helper = new LogHelper(new LogDirectory(new DirectoryInfo(_folder))))
            {
                var shown = Enumerable.Range(0, 90).Select(i => "old " + i).ToList();

                // 90 shown lines plus 30 new ones make 120. The oldest 20 are dropped, so the
                // result runs from "old 20" to "new 29", with the old lines kept ahead of the new
                // ones.
                var combined = helper.CombineLogLines(shown, Enumerable.Range(0, 30).Select(i => "new " + i).ToList());

                Assert.Equal(100, combined.Count);
                Assert.Equal("old 20", combined.First());
                Assert.Equal("new 29", combined.Last());
            }
        }
    }
}
