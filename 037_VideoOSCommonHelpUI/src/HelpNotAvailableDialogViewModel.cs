/*
 * Supplies the dialog's bound data: the help URL with an offline tracking parameter appended, a QR
 * code image of the unmodified URL, and a command that copies the modified URL to the clipboard.
 */
using System;
using System.Windows.Input;
using System.Windows.Media;

using QRCoder;

namespace VideoOS.Common.Help.UI
{
    public class HelpNotAvailableDialogViewModel
    {
        public string HelpUrl { get; }
        public ImageSource QrCodeImage { get; }
        public ICommand CopyToClipboardCommand { get; }

        public HelpNotAvailableDialogViewModel(string helpUrl)
        {
            if (string.IsNullOrEmpty(helpUrl))
            {
                throw new ArgumentNullException(nameof(helpUrl));
            }

            this.HelpUrl = ModifyUrl(helpUrl);
            this.QrCodeImage = GenerateQrCode(helpUrl);

            CopyToClipboardCommand = new RelayCommand(CopyToClipboard);
        }

        private void CopyToClipboard()
        {
            System.Windows.Clipboard.SetData(System.Windows.DataFormats.Text, this.HelpUrl);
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
                var query = uriBuilder.Query;
                if (query.StartsWith("?"))
                {
                    query = query.Substring(1);
                }

                uriBuilder.Query = query + "&utm_medium=Offline";
            }

            return uriBuilder.Uri.ToString();
        }

        private static ImageSource GenerateQrCode(string url)
        {
            using (var generator = new QRCodeGenerator())
            using (var data = generator.CreateQrCode(url, QRCodeGenerator.ECCLevel.Q))
            using (var code = new XamlQRCode(data))
            {
                // Renders a 148 by 148 XAML image, black on white, at error correction level Q,
                // with the quiet-zone border drawn.
                return code.GetGraphic(new System.Windows.Size(148, 148), Brushes.Black, Brushes.White, true);
            }
        }
    }
}
