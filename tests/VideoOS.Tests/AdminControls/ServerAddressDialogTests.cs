using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VideoOS.Administration.Controls;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common;
using Xunit;

namespace VideoOS.Tests.AdminControls
{
    [CollectionDefinition(nameof(ServerAddressDialogTests), DisableParallelization = true)]
    public class ServerAddressDialogCollection
    {
    }

    /// <summary>
    /// The admin client's address dialogs (260): the registered server dialog's address grid by
    /// internal and external group, the address input that sets one group, and that input's refusals;
    /// the child site's address. The OEM resources (the grid's separator colours, the message caption)
    /// are read from the unsigned package that the programs ship.
    /// </summary>
    [Collection(nameof(ServerAddressDialogTests))]
    public class ServerAddressDialogTests : IDisposable
    {
        private sealed class Folder : VideoOS.Common.Integration.IApplicationFolderLocater
        {
            public string Path;
            public string GetApplicationFolder(string resourceFileName) => Path;
        }

        /// <summary>The shipped OEM branding package (256), which the admin client's build copies beside it.</summary>
        private static readonly string ShippedResources = Path.Combine(Path.GetDirectoryName(typeof(ServerAddressDialogTests).Assembly.Location),
            "..", "..", "..", "..", "..", "256_VideoOSVmsUtilities", "src", "Oem", "resources.xml");

        private readonly Folder _folder = new Folder { Path = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName };

        public ServerAddressDialogTests()
        {
            File.Copy(ShippedResources, Path.Combine(_folder.Path, "resources.xml"));
            new VideoOS.Common.Integration.OemResources(_folder);
        }

        public void Dispose()
        {
            VideoOS.Common.Integration.OemResources.Refresh();
            Directory.Delete(_folder.Path, true);
        }

        private static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        private static string[] Rows(DataGridView grid)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(row => string.Join(" ", row.Cells.Cast<DataGridViewCell>().Select(cell => Convert.ToString(cell.Value)))).ToArray();
        }

        /// <summary>Runs the click while a timer answers the first other form that it opens.</summary>
        private static void ClickAndAnswer(Button button, Action<Form> answer)
        {
            Form owner = button.FindForm();
            bool answered = false;
            var user = new Timer { Interval = 100 };
            user.Tick += (sender, e) =>
            {
                Form other = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != owner && f.Visible);
                if (other != null)
                {
                    user.Stop();
                    answered = true;
                    answer(other);
                }
            };
            user.Start();
            button.PerformClick();
            for (int i = 0; i < 100 && !answered; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            user.Stop();
            Assert.True(answered);
        }

        // A server's addresses are listed under the internal and the external group; Set on the
        // external group asks for that group's hosts and ports and replaces it, the internal
        // addresses stay; Remove on the internal group drops it.
        [Fact]
        public void TheExternalAddressesAreSetThroughTheAddressInputAndTheInternalOnesAreRemoved()
        {
            var configuration = new ConfigurationManager(new ConfigurationDataSet());
            RegisteredServer server = configuration.RegisteredServers.Add(Guid.NewGuid(), Guid.NewGuid(), "srv1", "", new[]
            {
                new ServerAddress("http://srv1.local:8080/svc", ServerAddressType.Internal),
                new ServerAddress("https://srv1.example.com/svc", ServerAddressType.External)
            }, false, "", true, "<endpoints></endpoints>");
            using (var dialog = new DialogAddNewRegisteredServerAdvanced(server))
            {
                dialog.Show();
                Application.DoEvents();
                var grid = Field<DataGridView>(dialog, "GridAddress");
                Assert.Equal(new[] { "Internal  ", "http srv1.local 8080", "External  ", "https srv1.example.com 443" }, Rows(grid));

                grid.CurrentCell = grid.Rows[3].Cells[0];
                ClickAndAnswer(Field<Button>(dialog, "btnSet"), input =>
                {
                    TextBox[] fields = input.Controls.OfType<TableLayoutPanel>().Single().Controls.OfType<TextBox>().ToArray();
                    Assert.Equal("srv1.example.com", fields[0].Text);
                    fields[0].Text = "cam.example.com";
                    fields[1].Text = "8443";
                    ((Button)input.AcceptButton).PerformClick();
                });
                Assert.Equal(new[] { "Internal  ", "http srv1.local 8080", "External  ", "https cam.example.com 8443" }, Rows(grid));

                grid.CurrentCell = grid.Rows[1].Cells[0];
                Field<Button>(dialog, "btnRemove").PerformClick();
                Assert.Equal(new[] { "Internal  ", "External  ", "https cam.example.com 8443" }, Rows(grid));
            }
        }

        // The address input refuses an invalid host, a port outside 1-65535 and no host at all,
        // each with a message, and stays open; rows without a host are left out.
        [Fact]
        public void TheAddressInputRefusesInvalidHostsAndPortsAndAnInputWithoutHost()
        {
            var original = new[] { new ServerAddress("http://srv1.local:8080/svc", ServerAddressType.Internal), new ServerAddress("https://srv1.local/svc", ServerAddressType.Internal) };
            using (var input = new DialogInputUrl(original, EndpointDefinitionCollection.GetFromXml(null), ServerAddressType.Internal, true))
            {
                input.Show();
                Application.DoEvents();
                TextBox[] fields = input.Controls.OfType<TableLayoutPanel>().Single().Controls.OfType<TextBox>().ToArray();
                var ok = (Button)input.AcceptButton;
                foreach (var wrong in new[] { new[] { "bad host!", "80" }, new[] { "srv1.local", "65536" }, new[] { "", "80" } })
                {
                    fields[0].Text = wrong[0];
                    fields[1].Text = wrong[1];
                    fields[2].Text = string.Empty;
                    string caption = null;
                    ClickAndAnswer(ok, box => { caption = box.Text; box.Close(); });
                    Assert.Equal("Management Client", caption);
                    Assert.Equal(DialogResult.None, input.DialogResult);
                }

                fields[0].Text = "10.0.0.5";
                ok.PerformClick();
                Assert.Equal(DialogResult.OK, input.DialogResult);
                Assert.Equal(new[] { "http://10.0.0.5/ Internal" }, input.Addresses.Select(a => a.URL + " " + a.Type).ToArray());
            }
        }

        // A child site is added by the address of its server: a text that is no absolute URL and an
        // address with a path are refused with their messages; a server root is taken.
        [Fact]
        public void AChildSiteIsTakenOnlyByItsServerRootAddress()
        {
            using (var dialog = new DialogAddSlaveSite())
            {
                dialog.Show();
                Application.DoEvents();
                var url = Field<Infragistics.Win.UltraWinEditors.UltraTextEditor>(dialog, "txtURL");
                var ok = Field<Button>(dialog, "btnOK");
                foreach (string wrong in new[] { "child-site", "http://child-site:8080/ManagementServer" })
                {
                    url.Text = wrong;
                    string caption = null;
                    ClickAndAnswer(ok, box => { caption = box.Text; box.Close(); });
                    Assert.Equal("Management Client", caption);
                    Assert.Equal(DialogResult.None, dialog.DialogResult);
                }

                url.Text = "http://child-site:8080/";
                ok.PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal(new Uri("http://child-site:8080/"), dialog.SiteURL);
            }
        }
    }
}
