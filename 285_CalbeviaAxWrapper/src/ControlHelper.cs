using System.Drawing;
using System.Windows.Forms;

namespace Calbevia.AxWrapper
{
	/// <summary>
	/// Fonts of a hosted control: a host that sets no ambient font hands none, and the control keeps
	/// its own; a family keeps the control's size.
	/// </summary>
	internal static class ControlHelper
	{
		internal static Font DefaultFont
		{
			get { return Control.DefaultFont; }
		}

		internal static Font GetAxFont(Control control, Font font)
		{
			return font ?? control.Font;
		}

		internal static Font GetAxFont(Control control, string familyName, FontStyle style)
		{
			return new Font(familyName, control.Font.Size, style);
		}
	}
}
