/*
 * Edits the parameters of a plug-in server configuration in a dialog with one label and text box
 * row per parameter. The constructor lays out the rows in parameter Order and, while the dialog is
 * open, stores each row's TextBox in that parameter's Parameter field. ClickOK reads the boxes
 * back, parses int-typed parameters, and closes with OK. The caller then reads the edited
 * configuration from ServerConfiguration.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using VideoOS.Central.Shared.Command;
using VideoOS.Central.Shared;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.ExceptionDialog;

namespace VideoOS.Central.ClientControl.Controls.General
{
	/// <summary>
	/// Summary description for PlugInConfigForm.
	/// </summary>
	internal class PlugInConfigForm : Form
	{
        private PlugInServerConfiguration _plugInServerConfiguration;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxPlugInType;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Y position of the next row; rows start at 64 pixels and step down by 28.
		/// </summary>
		private int _nextY = 64;

		internal PlugInConfigForm(PlugInServerConfiguration config, string name)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            _plugInServerConfiguration = config;
			this.Text = EnvContainer.Instance.sharedGUIdata.stringResourceManager.GetString("Plugin_Configuration") + " " + name;
			textBoxPlugInType.Text = name;

            // SortedList orders parameters by Order, and two parameters with the same Order make
            // Add throw.
            SortedList sortedList = new SortedList();
            foreach (VideoOS.Central.PlugIn.PlugInParameter parameter in _plugInServerConfiguration.Parameters)
                sortedList.Add(parameter.Order, parameter);

            // Rows are created from the lowest Order up, so their top-to-bottom order matches
            // Order. Each parameter's current value is shown as text, and the parameter then holds
            // the TextBox.
            while (sortedList.Count > 0)
            {
                VideoOS.Central.PlugIn.PlugInParameter parameter = (VideoOS.Central.PlugIn.PlugInParameter)sortedList.GetByIndex(0);
                sortedList.RemoveAt(0);
                parameter.Parameter = CreateInputFields(parameter.Label, parameter.Parameter.ToString());
            }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Adds one row at _nextY and grows the form by the same 28 pixels so the row fits.
		/// Example: the third row sits at 64 + 2*28 = 120. Returns the TextBox for the caller to
		/// keep.
		/// </summary>
		private object CreateInputFields(string label, string defaultValue)
		{
			//
			// label1
			//
			System.Windows.Forms.Label label1 = new Label();

			this.groupBox1.Controls.Add(label1);
			label1.Location = new System.Drawing.Point(16, _nextY);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(128, 23);
			label1.TabIndex = 1;
			label1.Text = label;

			//
			// textBox1
			//
			System.Windows.Forms.TextBox textBox1 = new TextBox();

			this.groupBox1.Controls.Add(textBox1);
			textBox1.Location = new System.Drawing.Point(152, _nextY);
			textBox1.Name = "textBox1";
			textBox1.Size = new System.Drawing.Size(192, 20);
			textBox1.TabIndex = 0;
			textBox1.Text = defaultValue;
			
			_nextY += 28;
			this.Height += 28;

			return textBox1;
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlugInConfigForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.textBoxPlugInType = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.textBoxPlugInType);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// textBoxPlugInType
			// 
			resources.ApplyResources(this.textBoxPlugInType, "textBoxPlugInType");
			this.textBoxPlugInType.Name = "textBoxPlugInType";
			this.textBoxPlugInType.ReadOnly = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = false;
			this.button1.Click += new System.EventHandler(this.ClickOK);
			// 
			// button2
			// 
			resources.ApplyResources(this.button2, "button2");
			this.button2.Name = "button2";
			this.button2.Click += new System.EventHandler(this.ClickCancel);
			// 
			// PlugInConfigForm
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PlugInConfigForm";
			this.ShowIcon = false;
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// User has pressed the OK button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ClickOK(object sender, EventArgs e)
        {
            foreach (VideoOS.Central.PlugIn.PlugInParameter parameter in _plugInServerConfiguration.Parameters)
            {
                TextBox textBox1 = (TextBox)parameter.Parameter;
                // Int parameters must parse with NumberStyles.Integer, which allows surrounding
                // spaces and a leading sign but no thousands separator: " -5 " gives -5, while
                // "1,000" fails. On failure or overflow an error is shown and the dialog stays
                // open.
                if (parameter.Type == typeof(int))
                {
                    try
                    {
                        int _sleepTime = int.Parse(textBox1.Text, System.Globalization.NumberStyles.Integer);
                        parameter.Parameter = _sleepTime;
                    }
                    catch (Exception)
                    {
                        ExceptionDialog.Utils.ShowMessageAsError(Resources.Strings.ERROR, parameter.Label + " - " +
                            Resources.Strings.InvalidInteger, this);
                        return;
                    }
                }
                else
                    parameter.Parameter = textBox1.Text;
            }
            
            this.DialogResult = DialogResult.OK;
			this.Close();
        }

        /// <summary>
		/// User has pressed the Cancel button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ClickCancel(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Get the server configuration that is set after the dialog has been closed with OK
        /// </summary>
        internal PlugInServerConfiguration ServerConfiguration
        {
            // Only after OK does each parameter hold its int or string value; before that it holds
            // its TextBox.
            get { return _plugInServerConfiguration; }
        }
    }
}
