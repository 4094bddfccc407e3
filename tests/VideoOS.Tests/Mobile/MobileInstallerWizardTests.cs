using System.Windows.Forms;
using VideoOS.Installer.UI.Framework;
using VideoOS.Mobile.InstallerWizard;
using Xunit;

namespace VideoOS.Tests.Mobile
{
    /// <summary>
    /// The mobile server's installer plug-in (106): its management-server page, taken from the plug-in's
    /// page provider as the installer takes it, refuses ports it cannot use with its own message and stays.
    /// </summary>
    public class MobileInstallerWizardTests
    {
        private static bool Continue(WizardPageBase page, string httpPort, string httpsPort, out string error)
        {
            page.WizardPage.Controls.Find("textBoxHTTPPort", true)[0].Text = httpPort;
            page.WizardPage.Controls.Find("textBoxHttpSecurePort", true)[0].Text = httpsPort;
            var result = page.OnBeforeContinue();
            error = page.WizardPage.Controls.Find("labelError", true)[0].Text;
            return result;
        }

        [Fact]
        public void TheServerPageRefusesAPortOutsideTheRangeAndTwoEqualPorts()
        {
            var page = (WizardPageBase)new WizardPageProvider().CreateInstance(WizardPageNames.PageControl);

            Assert.False(Continue(page, "70000", "8082", out var rangeError));
            Assert.Equal(Strings.INVALIDHTTPPORT, rangeError);
            Assert.False(string.IsNullOrEmpty(rangeError));

            Assert.False(Continue(page, "8081", "8081", out var sameError));
            Assert.Equal(Strings.CANNOTBESAME, sameError);
        }
    }
}
