using System.Drawing;
using System.Drawing.Printing;

namespace VideoOS.Central.ClientControl.Dialogs.Print
{
	/// <summary>
	/// The area of a page that the print layout may use: the page inside its margins.
	/// </summary>
	internal class PrinterBounds
	{
		internal readonly Rectangle Bounds;

		internal int Left => Bounds.Left;

		internal int Top => Bounds.Top;

		internal int Width => Bounds.Width;

		internal int Height => Bounds.Height;

		internal PrinterBounds(PrintPageEventArgs e)
		{
			Bounds = e.MarginBounds;
		}
	}
}
