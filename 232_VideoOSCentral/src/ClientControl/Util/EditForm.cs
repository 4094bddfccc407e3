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
		private readonly TableLayoutPanel rows = new TableLayoutPanel();
		protected readonly Button buttonOK = new Button();
		protected readonly Button buttonCancel = new Button();

		public EditForm(string caption)
		{
			Text = caption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			Padding = new Padding(8);

			rows.ColumnCount = 2;
			rows.AutoSize = true;
			rows.Dock = DockStyle.Fill;

			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.AutoSize = true;
			buttons.Dock = DockStyle.Bottom;
			buttonCancel.Text = "Cancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonOK.Text = "OK";
			buttonOK.Click += new EventHandler(OnOK);
			buttons.Controls.Add(buttonCancel);
			buttons.Controls.Add(buttonOK);

			Controls.Add(rows);
			Controls.Add(buttons);
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
		}

		/// <summary>
		/// Adds a row: the label (none when null) and its control.
		/// </summary>
		protected void AddRow(string label, Control control)
		{
			if (label != null)
				rows.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
			control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			if (control.Width < 200 && !(control is CheckBox))
				control.Width = 200;
			rows.Controls.Add(control);
			if (label == null)
				rows.SetColumnSpan(control, 2);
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
