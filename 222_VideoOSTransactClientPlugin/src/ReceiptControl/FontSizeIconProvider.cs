using System.Drawing;
using VideoOS.Platform.Client;

namespace VideoOS.Transact.ClientPlugin.ReceiptControl
{
    /// <summary>
    /// The font size button's picture. The icons are not in the source: a blank 16x16 placeholder
    /// stands for each size and theme.
    /// </summary>
    internal sealed class FontSizeIconProvider : IFontSizeIconProvider
    {
        public Image GetImage(FontSize fontSize, ThemeType themeType)
        {
            return new Bitmap(16, 16);
        }
    }
}
