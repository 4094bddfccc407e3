using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// Panel with a print button
    /// </summary>
    internal class PrintPanelControlForm : PanelControlFormBase
    {
        /// <summary>
        /// Layout and text come from the resources applied in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button _printButton;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Create a new PrintPanelControlForm.
        /// </summary>
        public PrintPanelControlForm() : base(new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".UI.Panel.Controls.PrintPanelControl.resources.Strings", Assembly.GetExecutingAssembly()))
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Set after InitializeComponent has applied the form resources. The caption comes from
            // PrintPanelControlResources, not the ResourceManager passed to the base.
            Caption = PrintPanelControlResources.ControlCaptionText;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintPanelControlForm));
            this.label1 = new System.Windows.Forms.Label();
            this._printButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _contentsPanel
            // 
            resources.ApplyResources(this._contentsPanel, "_contentsPanel");
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1PrintPanel";
            // 
            // _printButton
            // 
            resources.ApplyResources(this._printButton, "_printButton");
            this._printButton.Name = "_printButton";
            this._printButton.Click += new System.EventHandler(this._printButton_Click);
            this._printButton.Font = System.Windows.Forms.Control.DefaultFont;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.label1);
            this.Controls.Add(this._printButton);
            this.Name = "PrintPanelControlForm";
            this.Controls.SetChildIndex(this._contentsPanel, 0);
            this.Controls.SetChildIndex(this._printButton, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.ResumeLayout(false);
        }
        #endregion

#region Component Event Definitions
        /// <summary>
        /// Backing delegate for PrintActivatedEvent; null while nobody has subscribed.
        /// </summary>
        private EventHandler PrintActivated;

        /// <summary>
        /// Occurs when the print button has been clicked
        /// </summary>
        public event EventHandler PrintActivatedEvent
        {
            add { PrintActivated += value; }
            remove { PrintActivated -= value; }
        }

        /// <summary>
        /// Notify anybody who subscribed that the print button was pressed
        /// </summary>
        protected virtual void FirePrintActivatedEvent()
        {
            // Raised only when at least one handler is attached.
            if (PrintActivated != null)
            {
                PrintActivated(this, new EventArgs());
            }
        }
#endregion //Component Event Definitions

        /// <summary>
        /// Is the Print Button enabled.
        /// </summary>
        public bool EnablePrintButton
        {
            // While disabled, the button raises no Click, so PrintActivatedEvent does not fire.
            get { return _printButton.Enabled; }
            set { _printButton.Enabled = value; }
        }

        private void _printButton_Click(object sender, EventArgs e)
        {
            FirePrintActivatedEvent();
        }
    }
}
