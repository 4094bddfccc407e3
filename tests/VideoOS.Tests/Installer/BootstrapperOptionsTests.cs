using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Installer.Bootstrapper;
using VideoOS.Installer.CommandLine;
using VideoOS.Installer.Common;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Manager;
using Xunit;

namespace VideoOS.Tests.Installer
{
    // One collection with the wizard tests: WinForms (libgdiplus) is not used from two test threads at once.
    [Collection("Installer wizard")]
    public class BootstrapperOptionsTests
    {
        [Fact]
        public void HelpListsTheOptionsAndAnUnknownOptionIsRefusedWithTheParsersMessage()
        {
            var errors = new StringWriter();
            var options = new InstallerOptions();

            bool ok = new CommandLineParser(errors).ParseArguments(new[] { "--help", "--language=da-DK", "--bogus" }, options);

            Assert.False(ok);
            Assert.Equal("Unknown option '--bogus'.", errors.ToString().Trim());
            Assert.True(options.IsHelp);
            Assert.Equal("da-DK", options.LanguageId);

            // The usage dialog is modal: a timer on this thread reads its rows and closes it.
            List<string> rows = null;
            var reader = new Timer { Interval = 100 };
            reader.Tick += (sender, e) =>
            {
                var help = Application.OpenForms.OfType<MessageCommandLineHelp>().FirstOrDefault();
                if (help != null && help.Visible)
                {
                    reader.Stop();
                    rows = help.Controls.Find("listViewOptions", false).OfType<ListView>().Single()
                        .Items.Cast<ListViewItem>().Select(i => i.Text).ToList();
                    help.Close();
                }
            };
            reader.Start();
            options.GetUsage();

            Assert.Contains("--language=<lang>", rows);
            Assert.Contains("--debugmode", rows);
            Assert.Contains("--generateargsfile=<path>", rows);
            // Options without a help text (modify, mode, ...) stay out of the list.
            Assert.DoesNotContain("--modify", rows);
        }

        [Fact]
        public void GeneratedArgumentsFileIsReadBackIntoTheSameParameters()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var options = new InstallerOptions();
            Assert.True(new CommandLineParser(TextWriter.Null).ParseArguments(new[] { "--generateargsfile=" + dir }, options));

            GlobalData.Settings = new List<IPackageParameter>();
            var manager = InstallerManager.Instance;
            Assert.True(manager.PrepareInstallation(false, false, "da-DK", 1, "partner7", false, true, null, false, false,
                AppDomain.CurrentDomain.BaseDirectory, null, "tests"));
            var written = new Dictionary<string, string>(manager.Parameters);
            manager.ExtractArgumentsFile(options.ArgumentsPath);

            var again = new InstallerOptions();
            Assert.True(new CommandLineParser(TextWriter.Null).ParseArguments(new[] { "--arguments=" + Path.Combine(dir, InstallerManager.ArgumentsFileName) }, again));
            manager.Parameters.Clear();
            manager.ReadArgumentsFile(again.ArgumentFile);

            Assert.Equal(written.OrderBy(p => p.Key), manager.Parameters.OrderBy(p => p.Key));
            Assert.Equal("partner7", manager.Parameters["PARTNER_ID"]);
            Directory.Delete(dir, true);
        }
    }
}
