using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace VideoOS.Administration.AddIn.PlatformAddIn
{
    /// <summary>
    /// Form for creating adding a server side defined <see cref="UserControl"/>, for creation of new platform items.
    /// </summary>
    /// <remarks>The requirement for using the VideoOS.Administration.AddIn.FormAddItem is
    /// that the usercontrol has defined an accessible property "Item"
    /// <example>public virtual Item Item { get; set; }</example></remarks>
    public class FormAddItem : Form
    {
        private ItemManager _itemManager;
        private UserControl _userControl;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        private Panel panel1;
        private Button buttonOK;
        private Button buttonCancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormAddItem"/> class.
        /// </summary>
        /// <param name="itemManager">The item manager.</param>
        /// <param name="userControl">The <see cref="UserControl"/> used for overriding the Item.</param>
        public FormAddItem(ItemManager itemManager, UserControl userControl)
        {
            // Arguments are checked before any controls are created.
            if (itemManager == null)
                throw new ArgumentNullException("itemManager");
            if (userControl == null)
                throw new ArgumentNullException("userControl");

            InitializeComponent();

            _itemManager = itemManager;
            _userControl = userControl;

            userControl.BackColor = BackColor;

            // This must run after InitializeComponent, because the panel's designed size comes
            // from resources. The form grows by the control's size plus the space around the
            // panel. For example, a 400-wide form with a 300-wide panel leaves 100, so a 500-wide
            // control gives a 600-wide form.
            Size = new Size(userControl.Width + (Width - panel1.Width), userControl.Height + (Height - panel1.Height));
            panel1.Size = userControl.Size;
            panel1.Controls.Add(userControl);
        }

        /// <summary>
        /// Gets or sets the heading.
        /// </summary>
        /// <value>The heading.</value>
        public string Heading
        {
            set
            {
                // Each set appends to the existing caption, so setting it twice adds the text
                // twice. The getter returns the whole caption.
                Text = Text + " " + value;
            }
            get { return Text; }
        }

        private void OnOKClick(object sender, EventArgs e)
        {
            try
            {
                // If validation returns false, the dialog stays open and no warning is shown here.
                if (_itemManager.ValidateAddUserControl(_userControl))
                {
                    // DialogResult is set before Close so the ShowDialog caller receives OK.
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            catch (ValidateAndSaveDRARIVELException validateAndSaveDRARIVELException)
            {
                // The resource string takes the exception message as {0} and a line break as {1}.
                string displayText = string.Format(CultureInfo.CurrentUICulture,
                    DRARIVELResources.AddUserControlInvalidSettings,
                    validateAndSaveDRARIVELException.Message, System.Environment.NewLine);
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, displayText, this);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormAddItem));
            panel1 = new Panel();
            buttonOK = new Button();
            buttonCancel = new Button();
            SuspendLayout();

            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";

            // 
            // buttonOK
            // 
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.Name = "buttonOK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += OnOKClick;

            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;

            // 
            // FormAddItem
            // 
            AcceptButton = buttonOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormAddItem";
            ResumeLayout(false);
        }

        #endregion
    }
}
