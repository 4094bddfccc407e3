/*
 * Tests the installer wizard in-process: the shared InstallerManager.Instance prepares an
 * installation from the test output folder, and an InstallerForm is built over it with all its
 * pages. Prepare resets GlobalData.Settings and prepares the manager again for every test, so no
 * test inherits another's state. The licence test shows the form and clicks its buttons, using a
 * Windows Forms timer to read and close the modal message box. The last test checks the SQL Server
 * name validator directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RestartWarningCustomUIWizardPage;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Manager;
using VideoOS.Installer.SamplePlugin;
using VideoOS.Installer.UI;
using VideoOS.Installer.UI.Framework;
using Xunit;

namespace VideoOS.Tests.Installer
{
    [Collection("Installer wizard")]
    public class InstallerWizardTests
    {
        private static InstallerManager Prepare()
        {
            GlobalData.Settings = new List<IPackageParameter>();
            var manager = InstallerManager.Instance;
            // Asserting true stops the test at once if preparation fails. The test output folder
            // is passed as the base directory.
            Assert.True(manager.PrepareInstallation(false, false, "en-US", 0, null, false, true, null, false, false,
                AppDomain.CurrentDomain.BaseDirectory, null, "tests"));
            return manager;
        }

        [Fact]
        public void ManagerLoadsTheConfiguredPluginsAndTheirPagesJoinTheFlow()
        {
            var manager = Prepare();

            // Both the sample plug-in's provider and the restart warning provider must be among
            // the loaded plug-ins.
            Assert.Contains(manager.Plugins, p => p.WizardProvider is Foobar);
            Assert.Contains(manager.Plugins, p => p.WizardProvider is CustomUIWizardPageProvider);
            using (var form = new InstallerForm(0, false, new Dictionary<string, string>()))
            {
                // A new form always starts on WelcomePage.
                Assert.Equal("WelcomePage", form.FlowManager.ActivePage.PageName);
                // Pages is keyed by page name; each plug-in page must be hosted as its own control
                // type.
                Assert.IsType<SampleControl>(form.Pages["SamplePage"]);
                Assert.IsType<CustomUIWizardPageControl>(form.Pages["RestartWarningWizardPage"]);
            }
        }

        [Fact]
        public void LicencePageLetsNobodyOnBeforeTheLicenceIsAccepted()
        {
            var manager = Prepare();
            var notALicence = Path.GetTempFileName();
            // The file is well-formed XML but carries no licence, so only the licence check can
            // refuse it.
            File.WriteAllText(notALicence, "<License />");
            string refusal = null;
            using (var form = new InstallerForm(0, false, new Dictionary<string, string>()))
            {
                // The form has to be shown and its messages pumped before the controls' enabled
                // state is current.
                form.Show();
                Application.DoEvents();
                var welcome = ((WizardPageBase)form.Pages["WelcomePage"]).WizardPage;
                var continueButton = (Button)welcome.Controls.Find("buttonContinue", true).Single();
                var licenceBox = (TextBox)welcome.Controls.Find("textBoxLicenseFileLocation", true).Single();

                // Without a licence there is nothing to continue with.
                Assert.False(continueButton.Enabled);

                // A file that is no licence is refused with a message, and the page stays.
                licenceBox.Text = notALicence;
                // Any text enables Continue; the licence itself is checked only on the click.
                Assert.True(continueButton.Enabled);
                var user = new Timer { Interval = 100 };
                // The timer stops itself on the first visible message box, keeps the label text as
                // the refusal, and closes the box so that the click returns.
                user.Tick += (sender, e) =>
                {
                    var message = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.GetType().Name == "InstallerMessageBox" && f.Visible);
                    if (message != null)
                    {
                        user.Stop();
                        refusal = string.Join(" ", message.Controls.Find("messageLabel", true).Select(c => c.Text));
                        message.Close();
                    }
                };
                user.Start();
                // PerformClick runs the licence check synchronously; the message box's modal loop
                // is what lets the timer fire.
                continueButton.PerformClick();
                // Stopped again here in case no message box ever appeared.
                user.Stop();
                Application.DoEvents();

                Assert.NotNull(refusal);
                Assert.Equal("WelcomePage", form.FlowManager.ActivePage.PageName);
                // The refused file must not be recorded as the LICENSE parameter.
                Assert.False(manager.Parameters.ContainsKey("LICENSE"));
                Assert.Throws<LicenseCheckException>(() => manager.RunCheckLicense(notALicence, "LicenseFile", null));
                manager.FormShowConfirmClosing = false;
                form.Close();
            }
            File.Delete(notALicence);
        }

        [Fact]
        public void ADatabaseServerNameIsCheckedAtOnceAsItIsTyped()
        {
            // The database pages check the name at each key press; a name with a port after a colon is refused.
            var check = System.Threading.Tasks.Task.Run(() => CommonHelper.IsValidSqlServerPath("sqlserver-production-01.corp.example.com:1433"));
            // Running the check on a worker with a 10-second wait makes a hanging lookup fail the
            // test instead of blocking it.
            Assert.True(check.Wait(TimeSpan.FromSeconds(10)));
            Assert.False(check.Result);
            // An instance name after a backslash is accepted.
            Assert.True(CommonHelper.IsValidSqlServerPath(@"localhost\SQLEXPRESS"));
        }
    }
}
