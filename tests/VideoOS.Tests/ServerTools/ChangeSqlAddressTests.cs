using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VideoOS.Server.ChangeSqlAddress;
using Xunit;

namespace VideoOS.Tests.ServerTools
{
    /// <summary>
    /// The management server's SQL address wizard (315), with the OEM resource package that the programs
    /// ship (unsigned, so the OEM resources run in demo mode) beside it.
    /// </summary>
    public class ChangeSqlAddressTests : IDisposable
    {
        private sealed class Folder : VideoOS.Common.Integration.IApplicationFolderLocater, VideoOS.Vms.Utilities.Oem.IApplicationFolderLocater
        {
            public string Path;
            public string GetApplicationFolder(string resourceFileName) => Path;
        }

        /// <summary>The shipped OEM branding package (256), which the wizard's build copies beside it.</summary>
        private static readonly string ShippedResources = Path.Combine(Path.GetDirectoryName(typeof(ChangeSqlAddressTests).Assembly.Location),
            "..", "..", "..", "..", "..", "256_VideoOSVmsUtilities", "src", "Oem", "resources.xml");

        private readonly Folder _folder = new Folder { Path = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName };

        public ChangeSqlAddressTests()
        {
            File.Copy(ShippedResources, Path.Combine(_folder.Path, "resources.xml"));
            new VideoOS.Common.Integration.OemResources(_folder);
            new VideoOS.Vms.Utilities.Oem.OemResources(_folder);
        }

        public void Dispose()
        {
            VideoOS.Common.Integration.OemResources.Refresh();
            VideoOS.Vms.Utilities.Oem.OemResources.Refresh();
            Directory.Delete(_folder.Path, true);
        }

        private static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>
        /// Clicks Next and gives the caption and texts of the first message that the wizard shows.
        /// </summary>
        private static string ClickNextAndReadMessage(Form wizard)
        {
            string message = null;
            var user = new Timer { Interval = 100 };
            user.Tick += (sender, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != wizard && f.Visible);
                if (box != null)
                {
                    user.Stop();
                    message = box.Text + ": " + string.Join(" ", box.Controls.OfType<Label>().Select(l => l.Text));
                    box.Close();
                }
            };
            user.Start();
            Field<Infragistics.Win.Misc.UltraButton>(wizard, "btnNext").PerformClick();
            for (int i = 0; i < 300 && message == null; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }
            user.Stop();
            return message;
        }

        // On the SQL Server step, with the management server's settings found, an empty server
        // name is refused: the connection to it fails and the wizard stays on its step.
        [Fact]
        public void AnEmptySqlServerNameIsRefusedWithItsMessage()
        {
            using (var wizard = new ChangeSqlAddressForm())
            {
                wizard.Show();
                Application.DoEvents();
                var type = typeof(ChangeSqlAddressForm);
                foreach (string flag in new[] { "_managementServerServiceDetected", "_managementServerSqlSettingsDetected" })
                {
                    type.GetField(flag, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(wizard, true);
                }
                type.GetField("_existingMsEsConnectionString", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(wizard, "Data Source=127.0.0.1,1;Initial Catalog=Surveillance;Integrated Security=True");
                var tabs = Field<Infragistics.Win.UltraWinTabControl.UltraTabControl>(wizard, "Wizard");
                tabs.SelectedTab = tabs.Tabs["SqlServer"];
                Field<ComboBox>(wizard, "cboSqlServer").Text = string.Empty;

                string message = ClickNextAndReadMessage(wizard);

                Assert.StartsWith("Change SQL Address: The SQL Server '' cannot be reached.", message);
                Assert.Same(tabs.Tabs["SqlServer"], tabs.SelectedTab);
            }
        }

        private static string Call(string method, params object[] arguments)
        {
            return (string)typeof(ChangeSqlAddressForm).GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, arguments);
        }

        // The server step keeps the installed settings but the server, and drops the database so
        // that the new server's databases can be listed; the database step names both.
        [Fact]
        public void TheNewConnectionStringsKeepTheInstalledSettingsAroundTheNewServerAndDatabase()
        {
            const string installed = "Data Source=OLD;Initial Catalog=Surveillance;Integrated Security=True";

            Assert.Equal("Data Source=NEW;Integrated Security=True", Call("ConnectionStringWithNewSqlServer", installed, "NEW"));
            Assert.Equal("Data Source=NEW;Initial Catalog='Other';Integrated Security=True", Call("ConnectionStringWithNewSqlDatabase", installed, "NEW", "Other"));
            Assert.Equal("Integrated Security=True;Data Source=NEW;Initial catalog='Other'", Call("ConnectionStringWithNewSqlDatabase", "Integrated Security=True", "NEW", "Other"));
            Assert.Equal(string.Empty, Call("ConnectionStringWithNewSqlServer", "Data Source=a=b", "NEW"));
        }
    }
}
