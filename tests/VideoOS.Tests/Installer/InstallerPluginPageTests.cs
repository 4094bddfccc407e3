/*
 * Tests the installer's wizard plug-in pages: the log server warning pages, the LPR page and the
 * WebView2 warning page. Each test gets a page from its provider's CreateInstance by page name,
 * then feeds it SetParameters or reads CollectParameters. Controls are looked up by name with
 * Controls.Find(name, true).Single(), so a renamed or duplicated control fails the test.
 * Membership in the "Installer wizard" collection means xUnit never runs these tests in parallel
 * with the other classes in that collection, which matters because one test changes the shared
 * CultureManager.Instance.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using LPRPluginCustomUIWizardPage;
using Microsoft.Win32;
using VideoOS.Installer.Common;
using VideoOS.Installer.LogServerWarningPlugin;
using VideoOS.Installer.UI.Framework;
using VideoOS.ProcessingServer.Plugin.Admin.WarningWizardPage;
using Xunit;

namespace VideoOS.Tests.Installer
{
    [Collection("Installer wizard")]
    public class InstallerPluginPageTests
    {
        [Fact]
        public void LogServerWarningsStayHiddenWithoutAManagementServerToAskAndNameTheProductFromTheirBranding()
        {
            // A management server address where nothing listens.
            var unreachable = new Dictionary<string, string> { { "MANAGEMENTAPPNAME", "http://127.0.0.1:1/" } };
            var actions = new LogServerWarningPageActions();
            var moreSecure = new LogServerWarningPageMoreSecureLog();
            var noBackwardCompability = new LogServerWarningPageNoBackwardCompability();

            // An empty dictionary has no MANAGEMENTAPPNAME at all; the page must still report
            // false, which skips it rather than failing.
            Assert.False(actions.BeforeActivatePage(new Dictionary<string, string>()));
            Assert.False(actions.BeforeActivatePage(unreachable));
            Assert.False(moreSecure.BeforeActivate(unreachable));
            Assert.False(noBackwardCompability.BeforeActivate(unreachable));
            // The two warning pages must carry different Ids, or the wizard could not hold both.
            Assert.NotEqual(moreSecure.Id, noBackwardCompability.Id);
            // Their texts name the product and the links from the plug-in's own branding texts (installres.xml).
            Assert.Equal("A more secure log server for VideoOS", moreSecure.GetContent().Heading);
            // CreateInstance returns a general page object; the cast to WizardPageBase gives
            // access to SetParameters and the hosted WizardPage controls.
            var page = (WizardPageBase)new LogServerWarningPage().CreateInstance("LogServerWarningPage");
            page.SetParameters(unreachable);
            Assert.Equal("http://localhost/", page.WizardPage.Controls.Find("labelInaccessibleLink", true).Single().Text);
        }

        [Fact]
        public void LogServerWarningPagePassesOnTheAnonymousLoggingChoice()
        {
            var page = (WizardPageBase)new LogServerWarningPage().CreateInstance("LogServerWarningPage");

            // With no radio button checked yet, the page reports "False"; the values are the
            // strings "True" and "False", not "yes" and "no".
            Assert.Equal("False", page.CollectParameters()["LOGSERVER_ANONYMOUSLOGGING"]);
            ((RadioButton)page.WizardPage.Controls.Find("radioButtonEarlyYes", true).Single()).Checked = true;
            // Checking one radio button in a group unchecks its sibling, so each toggle must flip
            // the collected value.
            Assert.Equal("True", page.CollectParameters()["LOGSERVER_ANONYMOUSLOGGING"]);
            ((RadioButton)page.WizardPage.Controls.Find("radioButtonEarlyNo", true).Single()).Checked = true;
            Assert.Equal("False", page.CollectParameters()["LOGSERVER_ANONYMOUSLOGGING"]);
        }

        [Fact]
        public void LprPageCarriesTheRestartChoiceAndShowsOnlyWhereAnEventServerIsRegistered()
        {
            var page = new LPRPluginCustomUIWizardPageProvider().CreateInstance("LPRPluginCustomUIPage");
            // The same key name is used both to set the parameter and to read it back, so the
            // page's input and output keys must stay equal.
            var restart = LPRPluginCustomUIParametersKeys.RestartEventServerParameter;

            page.SetParameters(new Dictionary<string, string> { { restart, "YES" } });
            // The input is matched without regard to case: "YES" comes back normalised as "yes".
            Assert.Equal("yes", page.CollectParameters()[restart]);
            page.SetParameters(new Dictionary<string, string> { { restart, "maybe" } });
            // Any value other than a form of "yes", such as "maybe", is collected as "no".
            Assert.Equal("no", page.CollectParameters()[restart]);
            page.SetParameters(new Dictionary<string, string> { { restart, "yes" } });
            // A change of language keeps the choice.
            CultureManager.Instance.Language_CultureChanged(this, new CultureChangedEventArgs(new CultureInfo("en-US")));
            Assert.Equal("yes", page.CollectParameters()[restart]);

            // The two keys are created in the machine's real HKEY_LOCAL_MACHINE, so the process
            // needs rights to write there.
            var actions = new LPRPluginCustomUIPageSetupActions();
            const string eventServerKey = @"SOFTWARE\Calbevia\MeltaLio Event Server";
            const string serviceKey = @"SYSTEM\CurrentControlSet\services\TestEventServer";
            try
            {
                // With neither key present, the page is not shown.
                Assert.False(actions.BeforeActivatePage(new Dictionary<string, string>()));
                // The Event Server key is written through the 32-bit registry view, which is where
                // the setup actions look for it; on 64-bit Windows that view differs from the
                // default one.
                using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).CreateSubKey(eventServerKey))
                {
                    key.SetValue("ServiceName", "TestEventServer");
                }
                // The Event Server names a service that is not registered.
                Assert.False(actions.BeforeActivatePage(new Dictionary<string, string>()));
                // The service key goes in the default view; only when both keys exist does the
                // page appear.
                Registry.LocalMachine.CreateSubKey(serviceKey).Dispose();
                Assert.True(actions.BeforeActivatePage(new Dictionary<string, string>()));
            }
            finally
            {
                // Passing false means a key that was never created does not throw here, so cleanup
                // also works when an earlier assertion failed.
                Registry.LocalMachine.DeleteSubKeyTree(serviceKey, false);
                RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).DeleteSubKeyTree(eventServerKey, false);
            }
        }

        [Fact]
        public void WebView2PageHoldsTheWizardWhereTheRuntimeIsMissing()
        {
            // The page is taken as a WizardPageBase so that OnBeforeContinue can be called
            // directly.
            var page = (WizardPageBase)new WebView2WarningWizardPageProvider().CreateInstance("WebView2WarningWizardPage");

            // False holds the wizard on this page; the assertions assume a machine without the
            // WebView2 runtime.
            Assert.False(page.OnBeforeContinue());
            Assert.Equal("WebView2 is missing", page.WizardPage.Controls.Find("labelTitle", true).Single().Text);
            // Along with the title, the download link must be visible so the user can get the
            // runtime.
            Assert.True(page.WizardPage.Controls.Find("linkLabelWebView2", true).Single().Visible);
        }
    }
}
