/*
 * Dialog for the name and colour of each alarm priority, from 1 to PRIORITYMAX. It starts from the
 * shared definition in use, and Accept writes the result into its own PriorityDefinition field for
 * the caller to read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.Shared.Config;

namespace VideoOS.Central.ClientControl.Dialogs.Config.General
{
	/// <summary>
	/// The names and colours of the alarm priorities, starting from those in use.
	/// </summary>
	public class PriorityDefinitionForm : EditForm
	{
		internal PriorityDefinition PriorityDefinition = new PriorityDefinition();
		private readonly TextBox[] names;
		private readonly Button[] colors;

		public PriorityDefinitionForm() : base("Priorities")
		{
			// Falls back to this form's own new PriorityDefinition when there is no shared GUI
			// data.
			PriorityDefinition current = EnvContainer.Instance?.sharedGUIdata?.PriorityDefinition ?? PriorityDefinition;
			names = new TextBox[PriorityDefinition.PRIORITYMAX];
			colors = new Button[PriorityDefinition.PRIORITYMAX];
			for (int i = 0; i < PriorityDefinition.PRIORITYMAX; i++)
			{
				// Priorities are numbered from 1 and the arrays from 0, so index 0 holds priority
				// 1.
				names[i] = NewTextBox(current.PriorityText(i + 1));
				colors[i] = new Button { Text = "Colour...", BackColor = current.PriorityColor(i + 1) };
				colors[i].Click += new EventHandler(OnColor);
				AddRow((i + 1).ToString(), names[i]);
				AddRow(null, colors[i]);
			}
		}

		/// <summary>
		/// One handler serves every colour button; the sender identifies which priority's button
		/// was clicked.
		/// </summary>
		private void OnColor(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			using (ColorDialog dialog = new ColorDialog { Color = button.BackColor })
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
					button.BackColor = dialog.Color;
			}
		}

		protected override bool Accept()
		{
			// Stops at the first blank name with a message and keeps the dialog open. Priorities
			// before it have already been written into PriorityDefinition by then.
			for (int i = 0; i < PriorityDefinition.PRIORITYMAX; i++)
			{
				if (names[i].Text.Trim() == "")
				{
					MessageBox.Show(this, Resources.Strings.PRIORITYNAMEBLANK);
					return false;
				}
				PriorityDefinition.priorityText[i] = names[i].Text.Trim();
				PriorityDefinition.priorityColor[i] = colors[i].BackColor;
			}
			return true;
		}
	}
}
