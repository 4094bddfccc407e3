/*
 * Checks that WinFormThemeTool recolours a form and its child controls. After SetTheme(1), a
 * second ThemeWinFormControl pass with the same tool must give the already themed controls the new
 * theme's colours.
 */
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Common.UIThemes;
using Xunit;

namespace VideoOS.Tests.UIThemes
{
	public class WinFormThemeToolTests
	{
		[Fact]
		public void SetThemeThenThemingAFormRecoloursItsControls()
		{
			var tool = new WinFormThemeTool();
			using (var form = new Form())
			{
				var label = new Label();
				var textBox = new TextBox();
				var button = new Button();
				form.Controls.AddRange(new Control[] { label, textBox, button });

				// The first pass uses the tool's initial theme: form background 30,30,30 and label
				// text in white.
				tool.ThemeWinFormControl(form);
				Assert.Equal(Color.FromArgb(30, 30, 30).ToArgb(), form.BackColor.ToArgb());
				Assert.Equal(Color.White.ToArgb(), label.ForeColor.ToArgb());

				// The theme switch as the client's theme controller does it: the tool changes its
				// colours, then the controls are themed again.
				tool.SetTheme(1);
				tool.ThemeWinFormControl(form);

				Assert.Equal(Color.FromArgb(229, 229, 229).ToArgb(), form.BackColor.ToArgb());
				Assert.Equal(Color.FromArgb(49, 49, 49).ToArgb(), label.ForeColor.ToArgb());
				Assert.Equal(Color.White.ToArgb(), textBox.BackColor.ToArgb());
				// After the switch the button is flat and has a background image.
				Assert.Equal(FlatStyle.Flat, button.FlatStyle);
				Assert.NotNull(button.BackgroundImage);
			}
		}
	}
}
