using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using VideoOS.Platform.Admin;
using VideoOS.Utilities.Validation;

namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.ToolsOptions
{
    /// <summary>
    /// This class is used to display the Control for the Incidents Panel of the tools/options dialog
    /// </summary>
    public class IncidentsOptionsDialogControl : ToolsOptionsDialogUserControl
    {
        #region Public Methods & Constructors
        #region Fields

        private ElementHost _incidentsOptionsViewHost;

        #endregion Fields

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="incidentsOptionsViewModel"></param>
        public IncidentsOptionsDialogControl(IncidentsOptionsViewModel incidentsOptionsViewModel)
        {
            // Rejects a missing view model before any child control is created.
            incidentsOptionsViewModel.NullCheck(nameof(incidentsOptionsViewModel));

            InitializeComponent();
            // Transparent so the background of the hosting options dialog shows through.
            BackColor = Color.Transparent;

            // The ElementHost embeds the WPF view in this Windows Forms control. Docking with Fill
            // makes the view follow the size of the page.
            _incidentsOptionsViewHost = new ElementHost();
            _incidentsOptionsViewHost.Parent = this;
            _incidentsOptionsViewHost.Dock = DockStyle.Fill;
            _incidentsOptionsViewHost.Child = new IncidentsOptionsView(incidentsOptionsViewModel);
            Controls.Add(_incidentsOptionsViewHost);
        }

        /// <summary>
        /// This is called to free up memory when the container closes it.
        /// </summary>
        public override void Close()
        {
            // The null check and the reset to null make repeated Close calls do nothing after the
            // first.
            if (_incidentsOptionsViewHost != null)
            {
                _incidentsOptionsViewHost.Dispose();
                _incidentsOptionsViewHost = null;
            }
        }

        #endregion Public Methods & Constructors - End

        #region Protected Methods - Start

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

        #endregion Protected Methods - End

        #region Private Methods - Start

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 31F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            Name = "IncidentsOptionsDialogControl";
            Size = new System.Drawing.Size(640, 440);
            ResumeLayout(false);
        }

        private IContainer components = null;

        #endregion Windows Form Designer generated code

        #endregion Private Methods - End
    }
}
