/*
 * Edits a server item's video-upload channel list in a WinForms panel. FillContent loads the
 * enable flag, the channel count and the per-channel parameters into _params, and UpdateItem
 * removes the old per-channel properties before writing the current state back. The grid is bound
 * to _params through a BindingSource, so each change to the list is followed by UpdateGrid. Add,
 * Edit, Delete and Match change _params and then raise ConfigurationChangedByUser. The add/edit
 * dialog checks input through CheckPort and CheckMAC.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Admin.Mobile.Common;
using VideoOS.Mobile.Administrator.Admin.Mobile.VideoPush;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Windows.Log;
using VideoOS.Platform;
using ConfigurationChangedEventArgs = VideoOS.Mobile.Administrator.Admin.Mobile.ConfigurationChangedEventArgs;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
	public class UpstreamUserControl : BasePanelControl, IUserControl
	{
		/// <summary>
		/// Grid column positions in the order the columns are added; FirstValue and LastValue bound
		/// the range 0 to 5.
		/// </summary>
		internal enum ColumnsType
		{
			FirstValue = ChannelIndex,
			ChannelIndex = 0,
			PortNumber = 1,
			MacAddress = 2,
			Username = 3,
			CameraName = 4,
			ConfigId = 5,
			LastValue = ConfigId
		}

		public IServerParams ServerParams { get; set; }
		public IParentUserControl ParentUserControl { get; set; }
		private const ushort StartPortNumber = 40001;
		/// <summary>
		/// Indexed like ColumnsType: entry 1 (PortNumber) is VideoUploadPort and entry 4
		/// (CameraName) is VideoUploadCameraId. ChannelIndex has no stored property, hence the
		/// empty first entry.
		/// </summary>
		private static string[] _paramNames = { "", "VideoUploadPort", "VideoUploadMac", "VideoUploadUsername", "VideoUploadCameraId", "VideoUploadConfigId" };

		/// <summary>
		/// The list the grid shows and the item is saved from; the matcher receives it and the
		/// validators scan it for duplicates.
		/// </summary>
		private readonly UpstreamParamsList _params = new UpstreamParamsList();


		private readonly bool _initialized;

		private IContainer components;
		private CheckBox checkBoxEnableVideoUpStream;
		private Label labelNumberCameras;
		private GroupBox groupBoxChannelMapping;
		private DataGridView dataGridViewChannelMapping;
		private Button buttonMatch;
		private Button btnDeleteChannel;
		private Button btnAdd;
		private Label lcNumberOfChannels;
		private Button btnEdit;
		private BindingSource upstreamParamsBindingSource;
		private DataGridViewTextBoxColumn ColumnChannelIndex;
		private DataGridViewTextBoxColumn Port;
		private DataGridViewTextBoxColumn MacAddress;
		private DataGridViewTextBoxColumn ColumnUsername;
		private DataGridViewTextBoxColumn ColumnCameraName;

		public UpstreamUserControl(Mode mode)
		{
			InitializeComponent();
			buttonMatch.Visible = mode == Mode.Edit;
			_initialized = true;

			ProcessControlButtons();

			// Replaces the designer's typeof(UpstreamParams) data source with the live list, so
			// rows come from _params.
			upstreamParamsBindingSource.DataSource = _params;
		}

		public event EventHandler ConfigurationChangedByUser;

		internal void OnUserChange(object sender, EventArgs e)
		{
			if (ConfigurationChangedByUser != null)
			{
				ConfigurationChangedByUser(this, new EventArgs());
			}
		}

		public void FillContent(Item item)
		{
			try
			{
				if (item != null)
				{
					// The key spelling VideoUploadEnbled must match UpdateItem's; only the exact
					// string "True", which UpdateItem writes, checks the box.
					checkBoxEnableVideoUpStream.Checked = item.Properties["VideoUploadEnbled"] == Boolean.TrueString;
					UpdateVisuals(checkBoxEnableVideoUpStream.Checked);

					string numberCameras = item.Properties["VideoUploadCameraCount"];

					lcNumberOfChannels.Text = numberCameras;

					// When InitFromItem returns true, ConfigurationChangedByUser is raised even
					// though the user edited nothing.
					if (_params.InitFromItem(item))
						OnUserChange(this, new VideoOS.Mobile.Administrator.Admin.Mobile.ConfigurationChangedEventArgs());

					UpdateGrid();
				}
			}
			catch (Exception ex)
			{
				Windows.Log.Log.Error("UpstreamUserControl.FillContent: ", ex.Message);
				// On any failure the error is logged and the panel falls back to the cleared,
				// unchecked state with an empty list.
				UpdateGrid();
				ClearContent();
			}
		}

		/// <summary>
		/// Removes five per-channel keys for indexes 0, 1, 2 and so on, stopping at the first index
		/// with no VideoUploadConfigId key. Example: ConfigId keys at 0 and 1 give passes for 0, 1
		/// and 2. Pass 2 still removes the other four keys at index 2, and keys beyond that gap
		/// stay.
		/// </summary>
		private void ClearItem(Item item)
		{
			int idx = 0;
			bool fin = false;
			while (!fin)
			{
				string name = Definitions.GetVideoUpParamPerChannelName("VideoUploadConfigId", idx);
				if (item.Properties.ContainsKey(name))
					item.Properties.Remove(name);
				else
					fin = true;

				name = Definitions.GetVideoUpParamPerChannelName("VideoUploadUsername", idx);
				if (item.Properties.ContainsKey(name))
					item.Properties.Remove(name);

				name = Definitions.GetVideoUpParamPerChannelName("VideoUploadPort", idx);
				if (item.Properties.ContainsKey(name))
					item.Properties.Remove(name);

				name = Definitions.GetVideoUpParamPerChannelName("VideoUploadMac", idx);
				if (item.Properties.ContainsKey(name))
					item.Properties.Remove(name);

				name = Definitions.GetVideoUpParamPerChannelName("VideoUploadCameraId", idx);
				if (item.Properties.ContainsKey(name))
					item.Properties.Remove(name);

				idx++;
			}
		}

		public void UpdateItem(Item item)
		{
			try
			{
				// Old per-channel keys go first so channels deleted in the grid do not linger in
				// the item; SaveToItem then writes from _params.
				ClearItem(item);

				int idx = dataGridViewChannelMapping.RowCount;

				item.Properties["VideoUploadEnbled"] = checkBoxEnableVideoUpStream.Checked ? "True" : "False";
				item.Properties["VideoUploadCameraCount"] = idx.ToString();
				_params.SaveToItem(item);
			}
			catch (Exception ex)
			{
				Windows.Log.Log.Error("UpstreamUserControl.UpdateItem", ex.Message);
			}
		}

		public void ClearContent()
		{
			checkBoxEnableVideoUpStream.Checked = false;
			// Assigning Checked raises CheckedChanged only on a real change. Calling the handler
			// directly disables the channel controls and raises the change event even when the box
			// was already unchecked.
			CheckBoxEnableVideoUpStreamCheckedChanged(this, null);
			lcNumberOfChannels.Text = "0";
			_params.Clear();
			UpdateGrid();
		}

		public void InitDefaultValues()
		{
			ClearContent();
		}

		private void CheckBoxEnableVideoUpStreamCheckedChanged(object sender, EventArgs e)
		{
			UpdateVisuals(checkBoxEnableVideoUpStream.Checked);
			OnUserChange(sender, e);
		}

		/// <summary>
		/// Disabling the group box also disables the grid and the Add, Edit and Delete buttons
		/// inside it.
		/// </summary>
		private void UpdateVisuals(bool cameraEnabled)
		{
			labelNumberCameras.Enabled = cameraEnabled;
			groupBoxChannelMapping.Enabled = cameraEnabled;
		}

		/// <summary>
		/// Dialog validator: the text must parse as a ushort (0 to 65535) and differ from every
		/// port in _params. Example: "40001" fails when a row already uses 40001, and "70000" fails
		/// the parse. Both failures show the same message naming fieldName.
		/// </summary>
		private bool CheckPort(string port, string fieldName)
		{
			bool success = true;

			ushort val;
			if (ushort.TryParse(port, out val))
			{
				foreach (UpstreamParams param in _params)
				{
					if (val == param.Port)
					{
						success = false;
						MessageBox.Show(string.Format(Resources.AutoExportRuleForm_ButtonOkClick_FieldsNotFilledOrNotCorrect, fieldName));
						break;
					}
				}
			}
			else
			{
				success = false;
				MessageBox.Show(string.Format(Resources.AutoExportRuleForm_ButtonOkClick_FieldsNotFilledOrNotCorrect, fieldName));
			}

			return success;
		}

		public void OnActivated()
		{
		}

		public void OnDeactivated()
		{
		}

		public void Deinit()
		{
		}

		/// <summary>
		/// Runs the WinForms Validating events of child controls; the channel rules are applied in
		/// the dialog through CheckPort and CheckMAC.
		/// </summary>
		public bool ValidateData()
		{
			return ValidateChildren();
		}

		private void ButtonMatchClick(object sender, EventArgs e)
		{
			// The matcher is given the live _params list and the server identity. The modal
			// processing form is given matcher.HasCompleted, and State is read after the form
			// closes.
			var matcher = new UpstreamCameraMatcher(ServerParams, _params);
			var processingForm = new ProcessingForm(matcher.HasCompleted, null, " ");
			processingForm.ShowDialog();

			UpstreamCameraMatcher.States state = matcher.State;
			switch (state)
			{
				case UpstreamCameraMatcher.States.ErrorXpmoNotRunning:
					MessageBox.Show(Resources.UpstreamUserControl_ButtonMatchClick_UnableToMatchCamerasCheckXpmoIsStarted);
					break;
				case UpstreamCameraMatcher.States.Completed:
					if (matcher.MatchFound)
					{
						UpdateGrid();
						OnUserChange(this, null);
					}
					break;
				default:
					MessageBox.Show(Resources.UpstreamUserControl_ButtonMatchClick_UnableToMatchCameras);
					break;
			}
		}


		private void UpdateGrid()
		{
			// With false, only item values are reread; the bound type's shape is kept.
			upstreamParamsBindingSource.ResetBindings(false);
		}

		private void btnDeleteChannel_Click(object sender, EventArgs e)
		{
			DataGridViewSelectedRowCollection rows = dataGridViewChannelMapping.SelectedRows;
			// Rows are collected first because removing bound items while walking SelectedRows
			// would change that collection.
			List<UpstreamParams> idxsToRemove = new List<UpstreamParams>();
			foreach (DataGridViewRow row in rows)
			{
				UpstreamParams param = (UpstreamParams)row.DataBoundItem;
				idxsToRemove.Add(param);
			}
			foreach (UpstreamParams item in idxsToRemove)
			{
                _params.Remove(item);
            }

            // UpdateIdx runs after every removal or addition, before the grid redraws.
            _params.UpdateIdx();
            UpdateGrid();
			lcNumberOfChannels.Text = dataGridViewChannelMapping.Rows.Count.ToString();
			OnUserChange(this, null);
			ProcessControlButtons();
		}

		private void ProcessControlButtons()
		{
			btnDeleteChannel.Enabled = dataGridViewChannelMapping.SelectedRows.Count != 0;
			btnEdit.Enabled = dataGridViewChannelMapping.SelectedRows.Count == 1;
		}

		private void dataGridViewChannelMapping_SelectionChanged(object sender, EventArgs e)
		{
			ProcessControlButtons();
		}

		/// <summary>
		/// Proposes the port for a new channel: 40001 when the list is empty, otherwise the highest
		/// port plus one. Example: ports 40001 and 40005 give 40006. Freed lower ports are not
		/// reused, and a highest port of 65535 wraps to 0 in the ushort cast.
		/// </summary>
		private ushort GetAvailablePort()
		{
			List<ushort> ports = new List<ushort>();
			ushort port = StartPortNumber;
			foreach (UpstreamParams param in _params)
			{
				ports.Add(param.Port);
			}
			if (ports.Count > 0)
			{
				ports.Sort();
				port = (ushort)(ports.Last() + 1);
			}
			return port;
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
            ShowAddEditCameraForm(false);
        }

		/// <summary>
		/// Dialog validator: PhysicalAddress.Parse throws on a malformed address, and the text must
		/// not equal any existing MAC. Strings are compared exactly, so a difference only in case
		/// or separators counts as distinct.
		/// </summary>
		private bool CheckMAC(string arg, string fieldName)
		{
			bool success = true;

			try
			{
				System.Net.NetworkInformation.PhysicalAddress.Parse(arg);
				foreach (UpstreamParams param in _params)
				{
					if (arg == param.MAC)
					{
						success = false;
						MessageBox.Show(string.Format(Resources.AutoExportRuleForm_ButtonOkClick_FieldsNotFilledOrNotCorrect, fieldName));
						break;
					}
				}
			}
			catch (Exception)
			{
				success = false;
				MessageBox.Show(string.Format(Resources.AutoExportRuleForm_ButtonOkClick_FieldsNotFilledOrNotCorrect, fieldName));
			}

			return success;
		}

        private void btnEdit_Click(object sender, EventArgs e)
        {
            ShowAddEditCameraForm(true);
        }

        void ShowAddEditCameraForm(bool isEdit)
        {
            if (isEdit)
            {
                if (dataGridViewChannelMapping.SelectedRows.Count != 1)
                {
                    return;
                }
            }
            var param = isEdit ? dataGridViewChannelMapping.SelectedRows[0].DataBoundItem : new UpstreamParams { Port = GetAvailablePort() };
            UpstreamParams upstreamParams = (UpstreamParams)param;
            // For a new channel this is -1; it is used only on the edit path, where it locates the
            // selected entry.
            int idx = _params.IndexOf(upstreamParams);

            VideoPushConfig form = new VideoPushConfig();
            form.Init((UpstreamParams)param);
            form.ValidatePort = CheckPort;
            form.ValidateMAC = CheckMAC;

            DialogResult result = form.ShowDialog();
            if (result == DialogResult.OK)
            {
                UpstreamParams newUpstreamParams = form.UpstreamConfig;
                if (isEdit)
                {
                    _params[idx] = newUpstreamParams;
                    UpdateGrid();
                    OnUserChange(this, null);
                }
                else
                {
                    _params.Add(newUpstreamParams);
                    _params.UpdateIdx();
                    UpdateGrid();
                    // Adding leaves at least one row, so Match is enabled and the count label
                    // refreshed.
                    buttonMatch.Enabled = dataGridViewChannelMapping.RowCount > 0;
                    lcNumberOfChannels.Text = dataGridViewChannelMapping.Rows.Count.ToString();
                    OnUserChange(this, null);
                }
            }
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the grid is read-only and disallows adding or deleting rows. With
		/// AutoGenerateColumns off, it shows only five columns bound by DataPropertyName to
		/// UpstreamParams properties.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(UpstreamUserControl));
			checkBoxEnableVideoUpStream = new CheckBox();
			labelNumberCameras = new Label();
			groupBoxChannelMapping = new GroupBox();
			btnEdit = new Button();
			btnAdd = new Button();
			btnDeleteChannel = new Button();
			dataGridViewChannelMapping = new DataGridView();
			ColumnChannelIndex = new DataGridViewTextBoxColumn();
			Port = new DataGridViewTextBoxColumn();
			MacAddress = new DataGridViewTextBoxColumn();
			ColumnUsername = new DataGridViewTextBoxColumn();
			ColumnCameraName = new DataGridViewTextBoxColumn();
			upstreamParamsBindingSource = new BindingSource(components);
			buttonMatch = new Button();
			lcNumberOfChannels = new Label();
			groupBoxChannelMapping.SuspendLayout();
			((ISupportInitialize)dataGridViewChannelMapping).BeginInit();
			((ISupportInitialize)upstreamParamsBindingSource).BeginInit();
			SuspendLayout();
			// 
			// checkBoxEnableVideoUpStream
			// 
			resources.ApplyResources(checkBoxEnableVideoUpStream, "checkBoxEnableVideoUpStream");
			checkBoxEnableVideoUpStream.Name = "checkBoxEnableVideoUpStream";
			checkBoxEnableVideoUpStream.UseVisualStyleBackColor = true;
			checkBoxEnableVideoUpStream.CheckedChanged += CheckBoxEnableVideoUpStreamCheckedChanged;
			// 
			// labelNumberCameras
			// 
			resources.ApplyResources(labelNumberCameras, "labelNumberCameras");
			labelNumberCameras.Name = "labelNumberCameras";
			// 
			// groupBoxChannelMapping
			// 
			resources.ApplyResources(groupBoxChannelMapping, "groupBoxChannelMapping");
			groupBoxChannelMapping.Controls.Add(btnEdit);
			groupBoxChannelMapping.Controls.Add(btnAdd);
			groupBoxChannelMapping.Controls.Add(btnDeleteChannel);
			groupBoxChannelMapping.Controls.Add(dataGridViewChannelMapping);
			groupBoxChannelMapping.Name = "groupBoxChannelMapping";
			groupBoxChannelMapping.TabStop = false;
			// 
			// btnEdit
			// 
			resources.ApplyResources(btnEdit, "btnEdit");
			btnEdit.Name = "btnEdit";
			btnEdit.UseVisualStyleBackColor = true;
			btnEdit.Click += btnEdit_Click;
			// 
			// btnAdd
			// 
			resources.ApplyResources(btnAdd, "btnAdd");
			btnAdd.Name = "btnAdd";
			btnAdd.UseVisualStyleBackColor = true;
			btnAdd.Click += btnAdd_Click;
			// 
			// btnDeleteChannel
			// 
			resources.ApplyResources(btnDeleteChannel, "btnDeleteChannel");
			btnDeleteChannel.Name = "btnDeleteChannel";
			btnDeleteChannel.UseVisualStyleBackColor = true;
			btnDeleteChannel.Click += btnDeleteChannel_Click;
			// 
			// dataGridViewChannelMapping
			// 
			dataGridViewChannelMapping.AllowUserToAddRows = false;
			dataGridViewChannelMapping.AllowUserToDeleteRows = false;
			resources.ApplyResources(dataGridViewChannelMapping, "dataGridViewChannelMapping");
			dataGridViewChannelMapping.AutoGenerateColumns = false;
			dataGridViewChannelMapping.BackgroundColor = Color.WhiteSmoke;
			dataGridViewChannelMapping.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewChannelMapping.Columns.AddRange(new DataGridViewColumn[] { ColumnChannelIndex, Port, MacAddress, ColumnUsername, ColumnCameraName });
			dataGridViewChannelMapping.DataSource = upstreamParamsBindingSource;
			dataGridViewChannelMapping.Name = "dataGridViewChannelMapping";
			dataGridViewChannelMapping.ReadOnly = true;
			dataGridViewChannelMapping.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dataGridViewChannelMapping.SelectionChanged += dataGridViewChannelMapping_SelectionChanged;
			// 
			// ColumnChannelIndex
			// 
			ColumnChannelIndex.DataPropertyName = "ChannelIdx";
			ColumnChannelIndex.FillWeight = 50F;
			resources.ApplyResources(ColumnChannelIndex, "ColumnChannelIndex");
			ColumnChannelIndex.Name = "ColumnChannelIndex";
			ColumnChannelIndex.ReadOnly = true;
			// 
			// Port
			// 
			Port.DataPropertyName = "Port";
			Port.FillWeight = 50F;
			resources.ApplyResources(Port, "Port");
			Port.Name = "Port";
			Port.ReadOnly = true;
			// 
			// MacAddress
			// 
			MacAddress.DataPropertyName = "MAC";
			MacAddress.FillWeight = 150F;
			resources.ApplyResources(MacAddress, "MacAddress");
			MacAddress.Name = "MacAddress";
			MacAddress.ReadOnly = true;
			// 
			// ColumnUsername
			// 
			ColumnUsername.DataPropertyName = "UserName";
			ColumnUsername.FillWeight = 150F;
			resources.ApplyResources(ColumnUsername, "ColumnUsername");
			ColumnUsername.Name = "ColumnUsername";
			ColumnUsername.ReadOnly = true;
			// 
			// ColumnCameraName
			// 
			ColumnCameraName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			ColumnCameraName.DataPropertyName = "CameraName";
			resources.ApplyResources(ColumnCameraName, "ColumnCameraName");
			ColumnCameraName.Name = "ColumnCameraName";
			ColumnCameraName.ReadOnly = true;
			// 
			// upstreamParamsBindingSource
			// 
			upstreamParamsBindingSource.DataSource = typeof(UpstreamParams);
			// 
			// buttonMatch
			// 
			resources.ApplyResources(buttonMatch, "buttonMatch");
			buttonMatch.Name = "buttonMatch";
			buttonMatch.UseVisualStyleBackColor = true;
			buttonMatch.Click += ButtonMatchClick;
			// 
			// lcNumberOfChannels
			// 
			resources.ApplyResources(lcNumberOfChannels, "lcNumberOfChannels");
			lcNumberOfChannels.Name = "lcNumberOfChannels";
			// 
			// UpstreamUserControl
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.WhiteSmoke;
			Controls.Add(lcNumberOfChannels);
			Controls.Add(buttonMatch);
			Controls.Add(groupBoxChannelMapping);
			Controls.Add(labelNumberCameras);
			Controls.Add(checkBoxEnableVideoUpStream);
			Name = "UpstreamUserControl";
			Controls.SetChildIndex(checkBoxEnableVideoUpStream, 0);
			Controls.SetChildIndex(labelNumberCameras, 0);
			Controls.SetChildIndex(groupBoxChannelMapping, 0);
			Controls.SetChildIndex(buttonMatch, 0);
			Controls.SetChildIndex(lcNumberOfChannels, 0);
			groupBoxChannelMapping.ResumeLayout(false);
			((ISupportInitialize)dataGridViewChannelMapping).EndInit();
			((ISupportInitialize)upstreamParamsBindingSource).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
    }
}
