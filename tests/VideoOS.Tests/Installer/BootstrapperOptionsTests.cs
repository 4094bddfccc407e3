using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Installer.Bootstrapper;
using VideoOS.Installer.CommandLine;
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
    }
}
