/*
 * Wizard page with four labelled inputs whose values are exchanged with the installer as a string
 * dictionary. SetParameters merges incoming pairs into _parameters. On its first non-null call it
 * also ties each label's text to the parameter key at the same position, then writes each value
 * into the control held in that label's Tag. The change handlers copy later user edits back into
 * _parameters through that label-to-key map, and CollectParameters hands out that same dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace VideoOS.Installer.SamplePlugin
{
    /// <summary>
    /// Sample Custom ControlPage
    /// </summary>
    public class SampleControl : VideoOS.Installer.UI.Framework.WizardPageBase
    {
        private IContainer components;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.TextBox textBoxParam1;
        private System.Windows.Forms.Label labelParam1;
        private System.Windows.Forms.Label labelParam4;
        private System.Windows.Forms.Label labelParam2;
        private System.Windows.Forms.ComboBox comboBoxParam2;
        private System.Windows.Forms.TextBox textBoxParam3;
        private System.Windows.Forms.Label labelParam3;
        private System.Windows.Forms.Label labelHeadLine;
        /// <summary>
        /// Maps label text to parameter key and is filled once by SetParameters; a null value marks
        /// a label with no matching parameter.
        /// </summary>
        private Dictionary<string, string> _dictionary;
        private Dictionary<string, string> _parameters;
        private List<Label> labels;
        /// <summary>
        /// Handlers ignore changes until the first SetParameters call with parameters ends. The designer's "32"
        /// text and the values SetParameters pushes in both fire change events before _dictionary
        /// has its keys.
        /// </summary>
        private bool _isInitialization = true;
        
        public SampleControl()
        {
            InitializeComponent();
            // List order sets the pairing: labelParam1 takes the first parameter key, and
            // labelParam4 (the check box) takes the fourth.
            this.labels = new List<Label>
                {
                    labelParam1,
                    labelParam2,
                    labelParam3,
                    labelParam4
                };

            _dictionary = new Dictionary<string, string>();
            _parameters = new Dictionary<string, string>();
        }

        //changed by the gui, gui must be included intro dictrionary
        //only making model which goes with the gui is transmited
        private void textBoxParam1_TextChanged(object sender, EventArgs e)
        {
            // After the first SetParameters every label text is a key here, so the lookup finds an
            // entry; null means there were fewer parameters than labels and the edit is dropped.
            if (!_isInitialization && this._dictionary[this.labelParam1.Text] != null)
            {
                this._parameters[this._dictionary[this.labelParam1.Text]] = this.textBoxParam1.Text;
            }
        }

        private void comboBoxParam2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_isInitialization && this._dictionary[this.labelParam2.Text] != null)
            {
                this._parameters[this._dictionary[this.labelParam2.Text]] = this.comboBoxParam2.SelectedItem.ToString();
            }
        }

        private void textBoxParam3_TextChanged(object sender, EventArgs e)
        {
            if (!_isInitialization && this._dictionary[this.labelParam3.Text] != null)
            {
                this._parameters[this._dictionary[this.labelParam3.Text]] = this.textBoxParam3.Text;
            }
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (!_isInitialization && this._dictionary[this.labelParam4.Text] != null)
            {
                // Boolean.ToString yields "True" or "False".
                this._parameters[this._dictionary[this.labelParam4.Text]] = this.checkBox1.Checked.ToString();
            }
        }

        public override Dictionary<string, string> CollectParameters()
        {
            // Returns the field itself, not a copy, so later edits on the page show up in what the
            // caller holds.
            return _parameters;
        }

        public override void SetParameters(Dictionary<string, string> parameters)
        {
            if (parameters != null)
            {
                foreach (KeyValuePair<string, string> item in parameters)
                {
                    // Keys already present are overwritten and new ones are added; keys missing
                    // from this call keep their old values.
                    _parameters[item.Key] = item.Value;
                }

                if (this._isInitialization)
                {
                    for (int i = 0; i < this.labels.Count; i++)
                    {
                        // Pairs by position: with parameters {A, B, C, D}, labelParam1 gets A,
                        // labelParam2 gets B, labelParam3 gets C and labelParam4 gets D.
                        _dictionary.Add(this.labels[i].Text, this.GetKey(parameters, i));
                    }
                }

                //take modelling from transmited data and NOT view, completly separate model from gui and nothing is needed
                int j = 0;
                CheckBox tmpCheckBox;
                Control tmpControl;

                foreach (KeyValuePair<string, string> item in parameters)
                {
                    // Only the exact lowercase strings go to the check box's Checked state; any
                    // other value, including "True", is written to the tagged control's Text,
                    // which for the check box is its caption.
                    if ((item.Value == "true" || item.Value == "false") && this.labels[j].Tag is CheckBox)
                    {
                        tmpCheckBox = this.labels[j].Tag as CheckBox;

                        try
                        {
                            tmpCheckBox.Checked = System.Convert.ToBoolean(item.Value);
                        }
                        catch (System.InvalidCastException)
                        {
                            // Not possible to convert string parameter to a boolean
                            // can for instance happen if label contains another name than what is expected
                        }
                    }
                    else
                    {
                        tmpControl = this.labels[j].Tag as Control;
                        tmpControl.Text = item.Value;
                    }
                    j++;

                    // for merge case: PageParameters has corrupted content, too many parameters are transmitted so that loop would access out of scope labels list
                    if (j >= this.labels.Count)
                        break;
                }
                // Set only in the non-null branch, so a null call leaves edits ignored and the
                // mapping still unbuilt.
                this._isInitialization = false;
            }
        }

        /// <summary>
        /// Returns the key at position j in enumeration order, or null when the dictionary has j or
        /// fewer entries; for example, three parameters leave labelParam4 mapped to null.
        /// </summary>
        private string GetKey(Dictionary<string, string> parameters, int j)
        {
            int i = 0;
            foreach (KeyValuePair<string, string> item in parameters)
            {
                if (i == j)
                {
                    return item.Key;
                }
                i++;
            }
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each parameter label's Tag holds its input control, which SetParameters uses to reach
        /// it, and PageName matches the name CreateInstance accepts.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.textBoxParam1 = new System.Windows.Forms.TextBox();
            this.labelParam1 = new System.Windows.Forms.Label();
            this.labelParam2 = new System.Windows.Forms.Label();
            this.comboBoxParam2 = new System.Windows.Forms.ComboBox();
            this.labelParam4 = new System.Windows.Forms.Label();
            this.labelParam3 = new System.Windows.Forms.Label();
            this.textBoxParam3 = new System.Windows.Forms.TextBox();
            this.labelHeadLine = new System.Windows.Forms.Label();
            this.WizardPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // WizardPage
            // 
            this.WizardPage.Controls.Add(this.labelHeadLine);
            this.WizardPage.Controls.Add(this.textBoxParam3);
            this.WizardPage.Controls.Add(this.labelParam3);
            this.WizardPage.Controls.Add(this.checkBox1);
            this.WizardPage.Controls.Add(this.comboBoxParam2);
            this.WizardPage.Controls.Add(this.labelParam4);
            this.WizardPage.Controls.Add(this.labelParam2);
            this.WizardPage.Controls.Add(this.labelParam1);
            this.WizardPage.Controls.Add(this.textBoxParam1);
            this.WizardPage.FlowId = new System.Guid("45984772-2c05-466c-adb8-fbca0067e62e");
            this.WizardPage.Size = new System.Drawing.Size(445, 319);
            //
            // checkBox1
            //
            this.checkBox1.AutoSize = true;
            this.checkBox1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBox1.Location = new System.Drawing.Point(124, 169);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(85, 18);
            this.checkBox1.TabIndex = 10;
            this.checkBox1.Text = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = false;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // textBoxParam1
            // 
            this.textBoxParam1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.textBoxParam1.Location = new System.Drawing.Point(124, 63);
            this.textBoxParam1.Name = "textBoxParam1";
            this.textBoxParam1.Size = new System.Drawing.Size(197, 22);
            this.textBoxParam1.TabIndex = 14;
            this.textBoxParam1.Text = "32";
            this.textBoxParam1.TextChanged += new System.EventHandler(this.textBoxParam1_TextChanged);
            // 
            // labelParam1
            // 
            this.labelParam1.AutoSize = true;
            this.labelParam1.Font = new System.Drawing.Font("Tahoma", 9.0F);
            this.labelParam1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelParam1.Location = new System.Drawing.Point(35, 63);
            this.labelParam1.Name = "labelParam1";
            this.labelParam1.Size = new System.Drawing.Size(70, 14);
            this.labelParam1.TabIndex = 14;
            this.labelParam1.Tag = this.textBoxParam1;
            this.labelParam1.Text = "Parameter1";
            // 
            // labelParam2
            // 
            this.labelParam2.AutoSize = true;
            this.labelParam2.Font = new System.Drawing.Font("Tahoma", 9.0F);
            this.labelParam2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelParam2.Location = new System.Drawing.Point(35, 101);
            this.labelParam2.Name = "labelParam2";
            this.labelParam2.Size = new System.Drawing.Size(70, 14);
            this.labelParam2.TabIndex = 15;
            this.labelParam2.Tag = this.comboBoxParam2;
            this.labelParam2.Text = "Parameter2";
            // 
            // comboBoxParam2
            //
            this.comboBoxParam2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxParam2.FormattingEnabled = true;
            this.comboBoxParam2.Items.AddRange(new object[]
                {
                    "Foo",
                    "Bar",
                    "FooBar"
                });
            this.comboBoxParam2.Location = new System.Drawing.Point(124, 101);
            this.comboBoxParam2.Name = "comboBoxParam2";
            this.comboBoxParam2.Size = new System.Drawing.Size(242, 24);
            this.comboBoxParam2.TabIndex = 17;
            this.comboBoxParam2.SelectedIndexChanged += new System.EventHandler(this.comboBoxParam2_SelectedIndexChanged);
            // 
            // labelParam4
            // 
            this.labelParam4.AutoSize = true;
            this.labelParam4.Font = new System.Drawing.Font("Tahoma", 9.0F);
            this.labelParam4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelParam4.Location = new System.Drawing.Point(35, 170);
            this.labelParam4.Name = "labelParam4";
            this.labelParam4.Size = new System.Drawing.Size(70, 14);
            this.labelParam4.TabIndex = 16;
            this.labelParam4.Tag = this.checkBox1;
            this.labelParam4.Text = "Parameter4";
            // 
            // labelParam3
            // 
            this.labelParam3.AutoSize = true;
            this.labelParam3.Font = new System.Drawing.Font("Tahoma", 9.0F);
            this.labelParam3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelParam3.Location = new System.Drawing.Point(35, 141);
            this.labelParam3.Name = "labelParam3";
            this.labelParam3.Size = new System.Drawing.Size(70, 14);
            this.labelParam3.TabIndex = 18;
            this.labelParam3.Tag = this.textBoxParam3;
            this.labelParam3.Text = "Parameter3";
            // 
            // textBoxParam3
            // 
            this.textBoxParam3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.textBoxParam3.Location = new System.Drawing.Point(124, 133);
            this.textBoxParam3.Name = "textBoxParam3";
            this.textBoxParam3.Size = new System.Drawing.Size(197, 22);
            this.textBoxParam3.TabIndex = 19;
            this.textBoxParam3.Text = "32";
            this.textBoxParam3.TextChanged += new System.EventHandler(this.textBoxParam3_TextChanged);
            // 
            // labelHeadLine
            // 
            this.labelHeadLine.AutoSize = true;
            this.labelHeadLine.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHeadLine.Location = new System.Drawing.Point(38, 15);
            this.labelHeadLine.Name = "labelHeadLine";
            this.labelHeadLine.Size = new System.Drawing.Size(151, 18);
            this.labelHeadLine.TabIndex = 20;
            this.labelHeadLine.Text = "Sample Plugin Page";
            // 
            // SampleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SampleControl";
            this.PageName = "SamplePage";
            this.Size = new System.Drawing.Size(445, 319);
            this.WizardPage.ResumeLayout(false);
            this.WizardPage.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
