using System.ComponentModel;
using VideoOS.Vms.Utilities.Oem;

namespace VideoOS.Common.Controls
{
    /// <summary>
    /// Vertically resizable UserControl for showing the product logo in an About box: the vertical
    /// logo with the About images of the OEM resources in place of the wizard images.
    /// </summary>
    public class AboutBoxLogoVerticalResizable : LogoVerticalResizable
    {
        /// <summary>
        /// Initializes a new instance of the control.
        /// </summary>
        public AboutBoxLogoVerticalResizable()
        {
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                LogoTop = OemResources.Instance.Manager.AboutMainLogoTop;
                LogoMiddle = OemResources.Instance.Manager.AboutMainLogoMiddle;
                LogoBottom = OemResources.Instance.Manager.AboutMainLogoBottom;
            }
        }
    }
}
