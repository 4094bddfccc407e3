using System;
using System.Windows.Forms;
using VideoOS.Event.PlatformPlugin.Client.AlarmView;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView.Dialogs
{
	/// <summary>
	/// Form to host AlarmDataEditor UserControl
	/// </summary>
	public partial class AlarmDataEditorForm : System.Windows.Forms.Form
	{
		public delegate void AlarmInfoDisposedHandler(object sender, AlarmInfoDisposedArgs args);
		public event AlarmInfoDisposedHandler DisposedEvent;
		
		private AlarmDataEditor _alarmEditor;
        private Guid _guid;
        private System.Windows.Forms.Integration.ElementHost _elHost;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="alarm"></param>
        /// <param name="cacheController"></param>
        /// <param name="configurationClientManager"></param>
        public AlarmDataEditorForm(ObservableAlarm alarm, AlarmCacheController cacheController, VideoOS.Event.PlatformPlugin.Shared.ConfigurationClientManager configurationClientManager)
        {
            InitializeComponent();
            // Kept so DisposedEvent can report which alarm this form edited after the editor is
            // closed.
            _guid = alarm.ID;

            Icon = new System.Drawing.Icon(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(@"VideoOS.Event.PlatformPlugin.Resources.Icons.icn16x16_dark_alarm.ico"));
            
            // Create user control to put in form
 			_alarmEditor = new AlarmDataEditor(alarm, cacheController, configurationClientManager);
            
            // Set form title
			Text = string.Format("{0} {1} - {2}", alarm.LocalId, alarm.Message, alarm.Source);

            //
            // ElementHost contains the WPF user control
            //
		    _elHost = new System.Windows.Forms.Integration.ElementHost();
		    _elHost.Dock = DockStyle.Fill;
		    _elHost.Child = _alarmEditor;

            _alarmEditor.CloseDialog += _alarmEditor_CloseDialog;
            _alarmEditor.DataLoadError += _alarmEditor_DataLoadError;
            // Registered after the handlers are attached so theming applies to the fully wired
            // control.
            ClientControl.Instance.RegisterUIControlForAutoTheming(_alarmEditor);
			
			Controls.Add(_elHost);
		}

        void _alarmEditor_DataLoadError(object sender, System.EventArgs e)
        {
            Text = Resources.Strings.StringResources.GetAlarmDataSettingsError;
        }

		private bool _isInit = true;

		/// <summary>
		/// Resize handling is suppressed until the Shown handler completes, so layout does not run
		/// while the minimum size is still being set.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			if (_isInit == false)
				base.OnResize(e);
		}

		/// <summary>
		/// When the form is closing - clean up
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AlarmDataEditorForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Any pending update counts as unsaved; the user is asked before discarding.
			if (AlarmEditor.UpdatesCount != 0)
			{
                StyledMessageBox yesNoForm = new StyledMessageBox();
                DialogResult dialogResult = yesNoForm.Show(Resources.Strings.StringResources.AlarmEditor_ConfirmDiscardChangesText,
                    Resources.Strings.StringResources.AlarmEditor_ConfirmDiscardChangesCaption,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Hand);
                // The box offers only Yes and No, so this Cancel branch is reached only if the
                // styled box returns Cancel itself.
                if (dialogResult == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
			}

			// Handlers are removed before closing the editor so it cannot call back into a closing
			// form.
			_alarmEditor.CloseDialog -= _alarmEditor_CloseDialog;
			_alarmEditor.DataLoadError -= _alarmEditor_DataLoadError;
			_alarmEditor.Close();
			
			// save to notify registrant of the form - to release the form as well
			if (DisposedEvent != null)
				DisposedEvent(this, new AlarmInfoDisposedArgs(_guid));

			// clean up the UI host
			if (_elHost != null)
			{
                //remove any delegates pointing towards content on WPF object, 
                //so that WPF doesn't trigger handlers of an object that is being disposed.
			    var uiElement = _elHost.Child as System.Windows.FrameworkElement;
			    if (uiElement != null)
			    {
                    // Binds to the host's non-public handler by name; the SizeChanged subscription
                    // the host made is removed so the WPF child does not call into the disposed
                    // host.
                    System.Windows.SizeChangedEventHandler handler = (System.Windows.SizeChangedEventHandler)
                                            Delegate.CreateDelegate(typeof(System.Windows.SizeChangedEventHandler),
                                                _elHost, "childFrameworkElement_SizeChanged");
                    uiElement.SizeChanged -= handler;
			    }
			  
                _elHost.Child = null;
			    _elHost.Dispose();
				_elHost.Parent = null;
				_elHost = null;
			}
		}

		/// <summary>
		/// The form has been shown. Setup the control and generate content.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AlarmDataEditorForm_Shown(object sender, EventArgs e)
		{
			// Margins of 15 and 45 pixels allow for the form border and title bar around the WPF
			// content, e.g. 400x300 content gives a 415x345 minimum.
			MinimumSize = new System.Drawing.Size((int) _alarmEditor.ActualWidth + 15, (int) _alarmEditor.ActualHeight + 45);

			// If the editor cannot load its data the form closes immediately and _isInit stays
			// true.
			if (!_alarmEditor.PopulateControls())
			{
				Close();
				return;
			}

			SetFocus();
			_isInit = false;
		}

		/// <summary>
		/// The editor control signals a close, probably to do about stuff done in the control.
		/// It will keep the values in the control, unless the user will close the form.
		/// </summary>
		private void _alarmEditor_CloseDialog(object sender, EventArgs e)
		{
			Close();
		}

		#region public methods
		/// <summary>
		/// Form and user control to get the focus
		/// </summary>
		public void SetFocus()
		{
			this.Focus();
			Activate();
		}

		public void UpdateReceived(string errorMessage, Guid updateId)
		{
			AlarmEditor.UpdateReceived(errorMessage, updateId);
		}

        public AlarmDataEditor AlarmEditor
        {
            get
            {
                return _alarmEditor;
            }
        }

		#endregion
	}
}
