/*
 * Shows and edits the settings of an HtmlViewItem: its URL, scaling index, client-script flag and
 * navigation-bar flag. The constructor copies the item's values into the controls. After that,
 * each control handler writes its value straight back to the item and raises UpdateEvent so
 * listeners can react. The URL box is read-only; the New button opens HtmlSetupDialog, which
 * writes the URL to the same item, and on OK the box is refreshed from it. An optional
 * ControllerManager is used only to theme that dialog.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Plugin.HtmlViewItem.resources;

namespace VideoOS.RemoteClient.Plugin.HtmlViewItem
{
	/// <summary>
	/// Summary description for HtmlPropertiesControlForm.
	/// </summary>
	public class HtmlPropertiesControlForm : ContentPropertiesControlFormBase
	{	
		private readonly HtmlViewItem _viewItem;
		private Label _urlLabel;
		private TextBox _urlTextBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button _newButton;
		private System.Windows.Forms.ComboBox _scalingComboBox;
		private System.Windows.Forms.CheckBox _addClientScriptCheckBox;
		private System.Windows.Forms.CheckBox _hideToolbarCheckBox;
        private ControllerManager _controllerManager;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds only the controls; the view item stays null and no scaling items are added.
		/// </summary>
		public HtmlPropertiesControlForm ()
		{
            InitializeComponent();
		}
        public HtmlPropertiesControlForm(HtmlViewItem viewItem)
            : this(viewItem, null)
        {
        }
        public HtmlPropertiesControlForm(HtmlViewItem viewItem, ControllerManager controllerManager)
		{
            _controllerManager = controllerManager;
			_viewItem = viewItem;
			// The resource base name is the executing assembly's name plus ".resources.Strings",
			// so an assembly named X resolves X.resources.Strings.
			_stringResourceManager = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".resources.Strings", Assembly.GetExecutingAssembly());
			InitializeComponent();

			// The position in this list is what gets stored in ViewItem.Scaling: 0 means no
			// scaling, 1 is 1280x1024, and so on up to 5 for 320x200. Reordering or inserting
			// entries changes the meaning of saved values.
			_scalingComboBox.Items.Add(Strings.NoScaling);
			_scalingComboBox.Items.Add("1280x1024");
			_scalingComboBox.Items.Add("1024x768");
			_scalingComboBox.Items.Add("800x600");
			_scalingComboBox.Items.Add("640x480");
			_scalingComboBox.Items.Add("320x200");

			_urlTextBox.Text = ViewItem.Url;
			// Scaling must be -1 to 5 here, or the combo box throws.
			_scalingComboBox.SelectedIndex = ViewItem.Scaling;
			_addClientScriptCheckBox.Checked = ViewItem.AddScript;
			_hideToolbarCheckBox.Checked = ViewItem.HideNavigationBar;

			// Attached only after the initial SelectedIndex is set, so loading the stored value
			// does not write it back or raise UpdateEvent.
			_scalingComboBox.SelectedIndexChanged += new EventHandler(_saclingComboBox_SelectedIndexChanged);
		}

		public HtmlViewItem ViewItem
		{
			get { return _viewItem; }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HtmlPropertiesControlForm));
			this._urlLabel = new System.Windows.Forms.Label();
			this._urlTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this._scalingComboBox = new System.Windows.Forms.ComboBox();
			this._newButton = new System.Windows.Forms.Button();
			this._addClientScriptCheckBox = new System.Windows.Forms.CheckBox();
			this._hideToolbarCheckBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// _urlLabel
			// 
			resources.ApplyResources(this._urlLabel, "_urlLabel");
			this._urlLabel.Name = "_urlLabel";
			// 
			// _urlTextBox
			// 
			resources.ApplyResources(this._urlTextBox, "_urlTextBox");
			this._urlTextBox.Name = "_urlTextBox";
            this._urlTextBox.ReadOnly = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1Html";
			// 
			// _scalingComboBox
			// 
			this._scalingComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this._scalingComboBox, "_scalingComboBox");
			this._scalingComboBox.Name = "_scalingComboBox";
			this._scalingComboBox.SelectedIndexChanged += new System.EventHandler(this._scalingComboBox_SelectedIndexChanged);
            this._scalingComboBox.Font = Control.DefaultFont;
			// 
			// _newButton
			// 
			resources.ApplyResources(this._newButton, "_newButton");
			this._newButton.Name = "_newButton";
			this._newButton.Click += new System.EventHandler(this._newButton_Click);
            this._newButton.Font = Control.DefaultFont;

			// 
			// _addClientScriptCheckBox
			// 
			resources.ApplyResources(this._addClientScriptCheckBox, "_addClientScriptCheckBox");
			this._addClientScriptCheckBox.Name = "_addClientScriptCheckBox";
			this._addClientScriptCheckBox.CheckedChanged += new System.EventHandler(this._addClientScriptCheckBox_CheckedChanged);
			// 
			// _hideToolbarCheckBox
			// 
			resources.ApplyResources(this._hideToolbarCheckBox, "_hideToolbarCheckBox");
			this._hideToolbarCheckBox.Name = "_hideToolbarCheckBox";
			this._hideToolbarCheckBox.CheckedChanged += new System.EventHandler(this._hideNavigationBarCheckBox_CheckedChanged);
			// 
			// HtmlPropertiesControlForm
			// 
			this.Controls.Add(this._hideToolbarCheckBox);
			this.Controls.Add(this._addClientScriptCheckBox);
			this.Controls.Add(this._newButton);
			this.Controls.Add(this._scalingComboBox);
			this.Controls.Add(this.label1);
			this.Controls.Add(this._urlTextBox);
			this.Controls.Add(this._urlLabel);
			resources.ApplyResources(this, "$this");
			this.Name = "HtmlPropertiesControlForm";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		
		public string ImageLocationText
		{
			set { _urlTextBox.Text = value; }
		}

		private void _saclingComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			ViewItem.Scaling = _scalingComboBox.SelectedIndex;
			FireUpdateEvent();
		}

		/// <summary>
		/// Backing delegate for UpdateEvent; the accessors combine and remove handlers on it by
		/// hand.
		/// </summary>
		private EventHandler UpdateEventHandler;

		public event EventHandler UpdateEvent
		{
			add
			{
				UpdateEventHandler = (EventHandler)System.Delegate.Combine(UpdateEventHandler, value);
			}
			remove
			{
				UpdateEventHandler = (EventHandler)System.Delegate.Remove(UpdateEventHandler, value);
			}
		}

		protected virtual void FireUpdateEvent()
		{
			// Null when nothing has subscribed, which is the case while the constructor sets the
			// check boxes.
			if (UpdateEventHandler != null)
				UpdateEventHandler(this, new EventArgs());
		}

		/// <summary>
		/// The dialog sets ViewItem.Url itself, so on OK this form only has to reload the text box
		/// and notify listeners.
		/// </summary>
		private void _newButton_Click(object sender, EventArgs e)
		{
			HtmlSetupDialog setupDialog = new HtmlSetupDialog(ViewItem);
			setupDialog.StartPosition = FormStartPosition.CenterScreen;
            // Without a controller manager the dialog is shown without theming.
            if (_controllerManager != null)
                _controllerManager.ThemeController.AddWinFormControl(setupDialog);
			DialogResult dialogResult = setupDialog.ShowDialog();
			if (dialogResult == DialogResult.OK)
			{
				_urlTextBox.Text = ViewItem.Url;
				FireUpdateEvent();
			}
		}

		private void _addClientScriptCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			ViewItem.AddScript = _addClientScriptCheckBox.Checked;
			FireUpdateEvent();
		}

		private void _scalingComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{

		}

		private void _hideNavigationBarCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			ViewItem.HideNavigationBar = _hideToolbarCheckBox.Checked;
			FireUpdateEvent();
		}
	}
}
