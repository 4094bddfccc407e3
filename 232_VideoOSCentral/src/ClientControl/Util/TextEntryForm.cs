/*
 * Modal dialog that asks for one line of text under a caption label. OK and Cancel set
 * DialogResult and serve as the Accept and Cancel buttons, so Enter or Escape closes the form. The
 * Label property writes the caption, and Text reads and writes the text box instead of the window
 * title.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace VideoOS.Central.ClientControl.Util
{
    /// <summary>
    /// Summary description for TextEntryForm.
    /// </summary>
    public class TextEntryForm : Form
    {
        private IContainer components;

        private TextBox textBox;
        private Label label;
        private Button buttonCancel;
        private Button buttonOK;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextEntryForm));
            this.textBox = new System.Windows.Forms.TextBox();
            this.label = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBox
            // 
            resources.ApplyResources(this.textBox, "textBox");
            this.textBox.Name = "textBox";
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.Name = "label";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // TextEntryForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.label);
            this.Controls.Add(this.textBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextEntryForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }




        /// <summary>
        /// Constructor.
        /// </summary>
        public TextEntryForm()
            : base()
        {
            InitializeComponent();
        }



        /// <summary>
        /// Sets the text value of the label.
        /// </summary>
        public String Label { set { label.Text = value; } }


        /// <summary>
        /// Gets/Sets the text value of the dialog.
        /// </summary>
        public new String Text
        {
            // Hides Form.Text, so callers using this type get the entered text, not the title bar
            // text.
            get
            {
                return textBox.Text;
            }
            set
            {
                textBox.Text = value;
            }
        }
    }
}
