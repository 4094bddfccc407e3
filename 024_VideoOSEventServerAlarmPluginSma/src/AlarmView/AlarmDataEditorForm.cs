using System;
using VideoOS.Platform.Client;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// The actual Alarm Details window.
    /// </summary>
    public class AlarmDataEditorForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// The hosted WPF editor. It stays null when the form is built with the parameterless
        /// constructor.
        /// </summary>
        private AlarmDataEditor _alarmEditor;

        /// <summary>
        /// Alarm editor
        /// </summary>
        public AlarmDataEditor AlarmEditor
        {
            get { return _alarmEditor; }
        }

        /// <summary>
        /// ID of the alarm being shown. It is passed in DisposedEvent so the owner can find which
        /// form closed.
        /// </summary>
        private readonly Guid _guid;
        /// <summary>
        /// Stays true until the Shown handler completes. While it is true, OnResize skips the base
        /// handling.
        /// </summary>
        private bool _isInit = true;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Event triggered when form is getting closed.
        /// </summary>
        public event AlarmInfoDisposedHandler DisposedEvent;

        /// <summary>
        /// A reference to the <see cref="AlarmEditor"/> form object to control the alarm details view.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost _elHost;

        /// <summary>
        /// Associated Delegate to handle the Alarm Details form requirement for editing.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="args">The event data.</param>
        public delegate void AlarmInfoDisposedHandler(object sender, AlarmInfoDisposedArgs args);

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmDataEditorForm"/> class.
        /// </summary>
        /// <param name="alarm">The alarm.</param>
        /// <param name="cacheController">The cache controller.</param>
        /// <param name="configurationClientManager">The configuration client manager.</param>
        /// <param name="alarmSecurityClientManager">The alarm security client manager.</param>
        public AlarmDataEditorForm(ObservableAlarm alarm, AlarmCacheController cacheController,
            VideoOS.EventServer.Communication.Configuration.ConfigurationClientManager configurationClientManager, VideoOS.EventServer.Communication.AlarmSecurity.AlarmSecurityClientManager alarmSecurityClientManager)
        {
            // Must run first because it attaches the FormClosing and Shown handlers.
            InitializeComponent();
            _guid = alarm.ID;
            var assembly = System.Reflection.Assembly.GetAssembly(typeof(Shared.Resources.Strings.StringResources));
            // The resource name must match the embedded icon exactly. An unmatched name yields a
            // null stream, and the Icon constructor then fails.
            Icon = new System.Drawing.Icon(assembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.icn16x16_dark_alarm.ico"));

            _alarmEditor = new AlarmDataEditor(alarm, cacheController, configurationClientManager, alarmSecurityClientManager);
            // Title pattern is "{LocalId} {Message} - {Source}", e.g. "17 Motion - Camera 3".
            Text = string.Format("{0} {1} - {2}", alarm.LocalId, alarm.Message, alarm.Source);

            _elHost = new System.Windows.Forms.Integration.ElementHost
            {
                Dock = System.Windows.Forms.DockStyle.Fill,
                Child = _alarmEditor
            };

            // Both subscriptions are removed again in FormClosing.
            _alarmEditor.CloseDialog += _alarmEditor_CloseDialog;
            _alarmEditor.DataLoadError += _alarmEditor_DataLoadError;
            VideoOS.Platform.ClientControl.Instance.RegisterUIControlForAutoTheming(_alarmEditor);
            Controls.Add(_elHost);
        }

        /// <summary>
        /// Needed for GUI template conform test
        /// </summary>
        public AlarmDataEditorForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces the alarm title with the connection error text when the editor cannot load its
        /// data.
        /// </summary>
        private void _alarmEditor_DataLoadError(object sender, EventArgs e)
        {
            Text = Shared.Resources.Strings.StringResources.ServerConnectionError;
        }

        /// <summary>
        /// Override to perform lazy size limits.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnResize(EventArgs e)
        {
            // Resize events raised before the first Shown completes are ignored. Base handling
            // resumes once MinimumSize has been set.
            if (!_isInit)
                base.OnResize(e);
        }

        /// <summary>
        /// Event handler to handle the window's close event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The instance of the <see cref="T:System.Windows.Forms.FormClosingEventArgs"/> containing the event data.</param>
        private void AlarmDataEditorForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Asks only when the editor reports pending updates. A cancelled close returns early
            // and skips all the cleanup below.
            if ((AlarmEditor.UpdatesCount != 0) && (new StyledMessageBox()).Show(Shared.Resources.Strings.StringResources.AlarmEditor_ConfirmDiscardChangesText,
                Shared.Resources.Strings.StringResources.AlarmEditor_ConfirmDiscardChangesCaption, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Hand) ==
                System.Windows.Forms.DialogResult.Cancel)
            {
                e.Cancel = true; // don't close
                return;
            }
            // Unhooked before closing the editor so its CloseDialog cannot call back into this
            // form while it is closing.
            _alarmEditor.CloseDialog -= _alarmEditor_CloseDialog;
            _alarmEditor.DataLoadError -= _alarmEditor_DataLoadError;
            _alarmEditor.Close();
            if (DisposedEvent != null)
            {
                DisposedEvent(this, new AlarmInfoDisposedArgs(_guid));
            }
            if (_elHost != null)
            {
                // Disconnect events are needed so that memory can be released, otherwise
                // this Window and its controls will not be released by the garbage collector.
                if (_elHost.Child is System.Windows.FrameworkElement childFrameworkElement)
                {
                    // The host's own SizeChanged handler on the child is rebuilt by method name
                    // against the host instance. A delegate with the same target and method is
                    // needed for the removal to match. CreateDelegate throws if no such method
                    // exists.
                    var childFrameworkElement_SizeChanged = (System.Windows.SizeChangedEventHandler)Delegate.CreateDelegate(typeof(System.Windows.SizeChangedEventHandler), _elHost, "childFrameworkElement_SizeChanged");
                    childFrameworkElement.SizeChanged -= childFrameworkElement_SizeChanged;
                }
                // The child is detached before the host is disposed, so the host no longer
                // references the editor.
                _elHost.Child = null;
                _elHost.Dispose();
                _elHost.Parent = null;
                _elHost = null;
            }
        }

        /// <summary>
        /// Event handler to handle the window's shown event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        private void AlarmDataEditorForm_Shown(object sender, EventArgs e)
        {
            // Set in Shown because ActualWidth and ActualHeight are only known after layout. The
            // editor size gets a fixed margin, e.g. 600x400 gives a 615x445 minimum.
            MinimumSize = new System.Drawing.Size((int)_alarmEditor.ActualWidth + 15, (int)_alarmEditor.ActualHeight + 45);
            // If populating fails, the window closes at once and _isInit stays true.
            if (!_alarmEditor.PopulateControls())
            {
                Close();
                return;
            }
            SetFocus();
            _isInit = false;
        }

        /// <summary>
        /// Event handler to handle the close event of the alarm editor.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        private void _alarmEditor_CloseDialog(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Sets the focus
        /// </summary>
        public void SetFocus()
        {
            Focus();
            Activate();
        }

        /// <summary>
        /// Update received
        /// </summary>
        public void UpdateReceived(string errorMessage, Guid updateId)
        {
            // Requires the editor-based constructor, because AlarmEditor is null otherwise.
            AlarmEditor.UpdateReceived(errorMessage, updateId);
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
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView.AlarmDataEditorForm));
            this.SuspendLayout();
            // 
            // AlarmDataEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AlarmDataEditorForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AlarmDataEditorForm_FormClosing);
            this.Shown += new System.EventHandler(this.AlarmDataEditorForm_Shown);
            this.ResumeLayout(false);

        }
        #endregion Windows Form Designer generated code
    }
}
