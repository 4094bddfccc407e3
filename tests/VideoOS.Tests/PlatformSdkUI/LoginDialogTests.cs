using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using VideoOS.Platform.SDK.UI.LoginDialog;
using Xunit;

namespace VideoOS.Tests.PlatformSdkUI
{
    /// <summary>
    /// The SDK's login dialog as a standalone SDK program opens it (after both Environment.Initialize calls),
    /// driven through its own controls under Xvfb.
    /// </summary>
    public class LoginDialogTests
    {
        private static int ClosedPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Clicks Connect with the given address and user, and answers the first message box that the dialog
        /// shows within the time given; gives its text (Mono's message box draws it, so it is read from its field).
        /// </summary>
        private static string ConnectAndReadMessage(DialogLoginForm form, string address, string user, string password, int seconds)
        {
            ((ComboBox)form.Controls.Find("cbServerName", true).Single()).Text = address;
            var authentication = (ComboBox)form.Controls.Find("cbAuthentication", true).Single();
            authentication.SelectedIndex = authentication.Items.Cast<object>().ToList().FindIndex(a => a.ToString() == "Basic User");
            ((ComboBox)form.Controls.Find("cbUserName", true).Single()).Text = user;
            ((TextBox)form.Controls.Find("txtPassword", true).Single()).Text = password;
            string message = null;
            var user_ = new Timer { Interval = 100 };
            user_.Tick += (sender, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Visible);
                if (box != null)
                {
                    user_.Stop();
                    FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    message = box.Text + ": " + (text?.GetValue(box) as string);
                    box.Close();
                }
            };
            user_.Start();
            ((Button)form.Controls.Find("btnConnect", true).Single()).PerformClick();
            for (int i = 0; i < seconds * 10 && message == null; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }
            user_.Stop();
            return message;
        }

        [Fact]
        public void EmptyServerAddressIsRefusedWithItsMessageAndTheDialogStays()
        {
            VideoOS.Platform.SDK.Environment.Initialize();
            VideoOS.Platform.SDK.UI.Environment.Initialize();
            using (var form = new DialogLoginForm(null))
            {
                form.Show();
                Application.DoEvents();

                string message = ConnectAndReadMessage(form, "", "user", "password", 5);

                Assert.Equal("System Login: The server has a bad format of the http address", message);
                Assert.True(form.Visible);
                Assert.Equal(DialogResult.None, form.DialogResult);
            }
        }

        [Fact]
        public void LoginToAClosedPortEndsInTheDialogsLoginFailure()
        {
            VideoOS.Platform.SDK.Environment.Initialize();
            VideoOS.Platform.SDK.UI.Environment.Initialize();
            using (var form = new DialogLoginForm(null))
            {
                form.Show();
                Application.DoEvents();

                string message = ConnectAndReadMessage(form, "http://127.0.0.1:" + ClosedPort(), "user", "password", 60);

                // The SDK's login fails at the connection (no server answers), which the dialog reports as its
                // unknown-reason failure through the platform's exception dialog.
                Assert.StartsWith("Exception: System Login", message);
                Assert.Contains("Failed to login. Unknown reason", message);
                Assert.True(form.Visible);
            }
        }
    }
}
