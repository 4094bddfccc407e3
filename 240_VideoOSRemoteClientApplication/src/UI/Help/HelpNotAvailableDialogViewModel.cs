/*
 * Gives the help-unavailable dialog the help URL tagged with "utm_medium=Offline", a QR code image
 * of the URL, and a command that copies the tagged URL to the clipboard.
 */
using QRCoder;
using QRCoder.Xaml;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Help
{
    public class HelpNotAvailableDialogViewModel
    {
        public string HelpUrl { get; }
        public ImageSource QrCodeImage { get; }
        public ICommand CopyToClipboardCommand { get; }

        public HelpNotAvailableDialogViewModel(string helpUrl)
        {
            // Null and empty input both throw ArgumentNullException.
            if(string.IsNullOrEmpty(helpUrl))
                throw new ArgumentNullException(nameof(helpUrl));

            HelpUrl = ModifyUrl(helpUrl);
            // The QR code encodes the URL as passed in, without the added parameter, while HelpUrl
            // and the clipboard get the tagged one.
            QrCodeImage = GenerateQrCode(helpUrl);

            CopyToClipboardCommand = new RelayCommand(CopyToClipboard);
        }

        private void CopyToClipboard()
        {
            System.Windows.Forms.Clipboard.SetData(DataFormats.Text, HelpUrl);
        }

        private static string ModifyUrl(string helpUrl)
        {
            var uriBuilder = new UriBuilder(helpUrl);
            
            if (string.IsNullOrWhiteSpace(uriBuilder.Query))
            {
                uriBuilder.Query = "utm_medium=Offline";
            }
            else
            {
                // The Query value includes its leading "?", which is removed before appending, so
                // "?topic=5" becomes "topic=5&utm_medium=Offline".
                var existingQuery = uriBuilder.Query;
                if (existingQuery.StartsWith("?")) 
                    existingQuery = existingQuery.Substring(1);

                uriBuilder.Query = existingQuery + "&utm_medium=Offline";
            }

            return uriBuilder.Uri.ToString();
        }

        private static ImageSource GenerateQrCode(string url)
        {
            using var qrGenerator = new QRCodeGenerator();

            using var qrCodeData = qrGenerator.CreateQrCode(url, QRCodeGenerator.ECCLevel.Q);

            using var qrCode = new XamlQRCode(qrCodeData);

            // Produces a 148 by 148 black-on-white image with error correction level Q; the final
            // true draws the quiet border.
            return qrCode.GetGraphic(new Size(148, 148), Brushes.Black, Brushes.White, true);
        }
    }
}
