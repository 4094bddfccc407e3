using System.Drawing.Imaging;
using System.Windows.Controls;
using VideoOS.Tools.OemManager;

namespace VideoOS.Diagnostics.Tools.DiagnosticsTool.OEM
{
    public sealed class OemManager
    {
        private static VideoOS.Tools.OemManager.OemManager _manager;

        public static VideoOS.Tools.OemManager.OemManager Instance
        {
            get
            {
                if (_manager == null)
                {
                    // Set before the library's Instance is first read here, then the result is
                    // cached in _manager.
                    VideoOS.Tools.OemManager.OemManager.IsEmbeded = true;
                    _manager = VideoOS.Tools.OemManager.OemManager.Instance;
                }

                return _manager;
            }
        }


        public static void ApplyCompanyToolLogoSign(Image companyLogo)
        {
            // Converts the library's CompanyToolLogo to a PNG-encoded image source for the WPF
            // Image.
            var logoImageSource = Instance.ConvertToBitmapImageSource(Instance.CompanyToolLogo, ImageFormat.Png);
            companyLogo.Source = logoImageSource;
        }

        public static void ApplyCopyrightText(Label copyrightTextBlock, string version)
        {
            if (!string.IsNullOrEmpty(Instance.Copyright))
                copyrightTextBlock.Content = $"{Instance.Copyright} All rights reserved. Product version {version}";
            else
                copyrightTextBlock.Content = $"Product version {version}";
        }
    }
}
