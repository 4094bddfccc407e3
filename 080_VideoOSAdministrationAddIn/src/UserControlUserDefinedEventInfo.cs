/*
 * Edits the name of one user-defined event and lets the user fire it as a test.
 * SetUserDefinedEvent fills the text box from a configuration item and looks up the matching
 * management object by the item's ID. Edits to the text box write the trimmed name back to the
 * item and raise DataChangedEvent, except while SetUserDefinedEvent is filling the box itself. The
 * test button triggers the looked-up object and reports the outcome in message boxes.
 */
#region
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
#endregion
namespace VideoOS.Administration.AddIn
{
    public class UserControlUserDefinedEventInfo : UserControl
    {
        /// <summary>
        /// Raised after name edits made by the user, but not while SetUserDefinedEvent loads an
        /// item.
        /// </summary>
        public event EventHandler DataChangedEvent;
        /// <summary>
        /// Set to true while SetUserDefinedEvent fills the text box, so the resulting ValueChanged
        /// neither renames the item nor raises DataChangedEvent.
        /// </summary>
        bool _suppressUpdateEvent;
        /// <summary>
        /// Initialize a new instance of the UserControlUserDefinedEventInfo class.
        /// </summary>
        public UserControlUserDefinedEventInfo()
        {
            InitializeComponent();
        }
        public static void Init()
        {
        }
        /// <summary>
        /// Selects the UserDefinedEvent to be edited.
        /// </summary>
        /// <param name="eventType">Configuration item.</param>
        public void SetUserDefinedEvent(Common.Integration.Configuration.EventType eventType)
        {
            _suppressUpdateEvent = true;
            _saveUserDefinedEvent = eventType;
            // Cleared first, so a null item leaves no object from an earlier selection for the
            // test button to trigger.
            _saveVmoUserDefinedEvent = null;
            if (eventType == null)
            {
                txtName.Enabled = false;
                txtName.Clear();
                btnTestEvent.Enabled = false;
            }
            else
            {
                txtName.Enabled = true;
                txtName.Text = eventType.Name;
                btnTestEvent.Enabled = true;
                // If this lookup yields null, the test button shows the must-refresh warning
                // instead of triggering.
                _saveVmoUserDefinedEvent = Client.StaticApp.App.VmoClient.Repositories.GetObjectById<Management.VmoClient.UserDefinedEvent>(_saveUserDefinedEvent.ID, false);
            }
            _suppressUpdateEvent = false;
        }
        private Common.Integration.Configuration.EventType _saveUserDefinedEvent;
        private Management.VmoClient.UserDefinedEvent _saveVmoUserDefinedEvent;
        private void OnNameValueChanged(object sender, EventArgs e)
        {
            if ((_saveUserDefinedEvent != null) && !_suppressUpdateEvent)
            {
                // Blank or whitespace-only text is ignored, so the item keeps its last non-empty
                // name. For example, "  Door  " is stored as "Door".
                if ((_saveUserDefinedEvent.Name != txtName.Text.Trim()) &&
                    (txtName.Text.Trim().Length > 0))
                    _saveUserDefinedEvent.Name = txtName.Text.Trim();
            }
            // Raised even when no item is selected or the name was not stored, as with cleared
            // text, provided a handler is attached.
            if ((DataChangedEvent != null) &&
                !_suppressUpdateEvent)
                DataChangedEvent(this, new EventArgs());
        }
        private void btnTestEvent_Click(object sender, EventArgs e)
        {
            try
            {
                if (_saveVmoUserDefinedEvent == null)
                {
                    Common.Controls.Utils.ShowMessageAsWarning(Common.Integration.OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.MsgBoxMustRefresh, this);
                    return;
                }
                // The wait cursor stays for both the trigger call and the success message box.
                using (new Common.Controls.WaitCursor())
                {
                    _saveVmoUserDefinedEvent.Trigger();
                    Common.Controls.Utils.ShowMessageOKButton(Common.Integration.OemResources.Instance.Manager.ApplicationName, Properties.Forms.MsgBoxUserDefinedEventTestFireSuccess, this);
                }
            }
            catch (Management.VmoClient.UserDefinedEventNotFoundException ex)
            {
                // A missing event shows only its exception message. Other VmoExceptions are passed
                // to the application's handler, whose result decides whether to rethrow.
                Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, ex.Message, this);
            }
            catch (Management.VmoClient.VmoException vex)
            {
                // Assume error has been reported to the user
                if (Client.StaticApp.App.ShowExceptionCheck4Rethrow(vex))
                    throw;
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlUserDefinedEventInfo));
            this.txtName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblName = new Infragistics.Win.Misc.UltraLabel();
            this.btnTestEvent = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            this.SuspendLayout();
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.MaxLength = 256;
            this.txtName.Name = "txtName";
            this.txtName.ValueChanged += new System.EventHandler(this.OnNameValueChanged);
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // btnTestEvent
            // 
            resources.ApplyResources(this.btnTestEvent, "btnTestEvent");
            this.btnTestEvent.Name = "btnTestEvent";
            this.btnTestEvent.Click += new System.EventHandler(this.btnTestEvent_Click);
            // 
            // UserControlUserDefinedEventInfo
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnTestEvent);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "UserControlUserDefinedEventInfo";
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        private System.ComponentModel.IContainer components;
        private UltraTextEditor txtName;
        private UltraLabel lblName;
        private UltraButton btnTestEvent;
    }
}
