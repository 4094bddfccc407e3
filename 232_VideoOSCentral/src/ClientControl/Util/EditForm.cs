using System;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Central.ClientControl.Util
{
	/// <summary>
	/// The layout the configuration dialogs share: labelled rows above OK and Cancel. OK closes
	/// the dialog only when Accept takes the entries.
	/// </summary>
	public class EditForm : Form
	{
		private const int Margin = 8;
		private const int LabelWidth = 160;
		protected readonly Button buttonOK = new Button();
		protected readonly Button buttonCancel = new Button();
		private int nextTop = Margin;
		private int width = LabelWidth + 200;

		public EditForm(string caption)
		{
			Text = caption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;

			buttonCancel.Text = "Cancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonOK.Text = "OK";
			buttonOK.Click += new EventHandler(OnOK);
			Controls.Add(buttonOK);
			Controls.Add(buttonCancel);
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
		}

		/// <summary>
		/// Adds a row: the label and its control beside it, or (label null) the control across
		/// the dialog.
		/// </summary>
		protected void AddRow(string label, Control control)
		{
			int left = Margin;
			if (label != null)
			{
				Controls.Add(new Label { Text = label, Location = new Point(Margin, nextTop + 3), Size = new Size(LabelWidth - 4, 20) });
				left += LabelWidth;
				if (control.Width < 200)
					control.Width = 200;
			}
			control.Location = new Point(left, nextTop);
			Controls.Add(control);
			nextTop += control.Height + 6;
			width = Math.Max(width, left - Margin + control.Width);
		}

		/// <summary>
		/// Sizes the dialog to its rows, with the buttons below them.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			int top = nextTop + Margin;
			buttonCancel.Location = new Point(Margin + width - buttonCancel.Width, top);
			buttonOK.Location = new Point(buttonCancel.Left - Margin - buttonOK.Width, top);
			ClientSize = new Size(width + 2 * Margin, top + buttonOK.Height + Margin);
			base.OnLoad(e);
		}

		/// <summary>
		/// Takes the entries into the dialog's result; false keeps the dialog open.
		/// </summary>
		protected virtual bool Accept()
		{
			return true;
		}

		private void OnOK(object sender, EventArgs e)
		{
			if (Accept())
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		protected static TextBox NewTextBox(string text)
		{
			return new TextBox { Text = text ?? "" };
		}

		protected static NumericUpDown NewNumber(decimal value, decimal max)
		{
			return new NumericUpDown { Minimum = 0, Maximum = max, Value = Math.Max(0, Math.Min(max, value)) };
		}

		protected static CheckBox NewCheckBox(string text, bool check)
		{
			return new CheckBox { Text = text, Checked = check, AutoSize = true };
		}
	}
}
