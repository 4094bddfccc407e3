/*
 * Defines three font sizes valued 12, 16 and 20, with no zero member, and a contract that returns
 * an icon image for a size and client theme.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using VideoOS.Platform.Client;

namespace VideoOS.Transact.ClientPlugin.ReceiptControl
{
	[SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
	public enum FontSize
	{
		Small = 12,
		Medium = 16,
		Large = 20
	}

	public interface IFontSizeIconProvider
	{
		Image GetImage(FontSize fontSize, ThemeType themeType);
	}
}
