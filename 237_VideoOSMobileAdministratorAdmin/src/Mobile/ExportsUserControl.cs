/*
 * Edits the export settings of a mobile server item and tracks the server's export folder state.
 * FillContent applies defaults, then the item's properties; UpdateItem writes the controls back as
 * strings; user edits raise ConfigurationChangedByUser. OnActivated starts a CycleTaskMember
 * running RefreshTaskFunc, which queries the server through ServerConnector for the codec list and
 * the export folder or move status, and hands the results to the UI thread with Invoke. The
 * _needToRefresh flags are shared between the UI thread and that task: they decide what the next
 * run fetches, and a failed query sets its flag again. ServerParams must be set before
 * OnActivated, and OnDeactivated stops the task.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Admin.Mobile.Common;
using VideoOS.Mobile.Administrator.Admin.Mobile.Exports;
using VideoOS.Mobile.Administrator.Admin.Mobile.Validators;
using VideoOS.Mobile.Administrator.Migration.UserControls;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.SDK.Portable.Server.Base;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.Utilities.UI;
using VideoOS.Platform;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
  public partial class ExportsUserControl : BasePanelControl, IUserControl
  {
    #region Variables

    /// <summary>
    /// Display text for each ExportInitType value.
    /// </summary>
    private readonly Dictionary<ExportInitType, string> _exportInitTypes = new Dictionary<ExportInitType, string>
    {
      { ExportInitType.Automatic, Resources.ExportUserControl_ExportType_Automatic },
      { ExportInitType.Manual , Resources.ExportUserControl_ExportType_Manual },
      { ExportInitType.Unknown, Resources.ExportUserControl_ExportType_Unknown }
    };

    /// <summary>
    /// Text for each folder state, used both as the location button's caption and as the progress
    /// bar's text. Any state passed to UpdateExportLocationUi must be a key here, or the lookup
    /// throws.
    /// </summary>
    private readonly Dictionary<ChangeFolderStates, string> _changeFolderStrings = new Dictionary<ChangeFolderStates, string>
    {
      { ChangeFolderStates.Change, Resources.ExportsUserControl_UpdateChangeLocationDirStatus_Change },
      { ChangeFolderStates.Waiting, Resources.ExportsUserControl_UpdateMoveProgress_Waiting },
      { ChangeFolderStates.Processing, Resources.ExportUserControl_ChangeExportLocation_Processing },
      { ChangeFolderStates.Unreachable, Resources.BaseUserControl_Status_Unreachable }
    };

    public event EventHandler ConfigurationChangedByUser;
    /// <summary>
    /// Set by UpdateChangeLocationDirStatus on every folder poll that reaches the server.
    /// ButtonExportLocationClick reads its ComputerName, so it is null until the first such poll.
    /// </summary>
    private SDK.Portable.Server.Registration.ServerData _serverData;

    private IServerParams _serverParams;
    /// <summary>
    /// The codec name is kept apart from the combo box because the list is cleared and refilled
    /// from the server. UpdateAviCodecList reselects this name once the list arrives.
    /// </summary>
    private string _selectedCodecName = "";
    private readonly Mode _mode;

    private readonly NumericValidator _numericValidator;
    private readonly PathValidator _pathValidator;
    private bool _needToRefreshAviCodecsList;
    private bool _needToRefreshExportFolder;
    private CycleTaskMember _refreshTask;

    /// <summary>
    /// True while UpdateAviCodecs fills the combo box, so that selecting a codec in code does not
    /// count as a user change.
    /// </summary>
    private bool _aviCodecsAreInUpdate;

    #endregion

    public ExportsUserControl(Mode mode)
    {
      InitializeComponent();

      _mode = mode;
      // The validator is given callbacks that choose which boxes are numeric (the two delete
      // limits) and whether zero is allowed, which CanHaveZero always refuses.
      _numericValidator = new NumericValidator(IsValidatedTextBox, CanHaveZero);
      _pathValidator = new PathValidator(GetPathFieldName);

      customProgressBarMoving.DisplayStyle = ProgressBarDisplayText.CustomText;
      buttonExportLocation.Text = Resources.ExportsUserControl_UpdateChangeLocationDirStatus_Change;
    }

    #region Refresh function for background update

    /// <summary>
    /// Each flag is cleared before its work runs, so a failure inside that work can set it again
    /// and the next run retries.
    /// </summary>
    private void RefreshTaskFunc()
    {
      if (_needToRefreshExportFolder)
      {
        _needToRefreshExportFolder = false;
        RefreshExportFolderFunc();
      }
      if (_needToRefreshAviCodecsList)
      {
        _needToRefreshAviCodecsList = false;
        RefreshAviCodecsListFunc();
      }
    }

    private void RefreshExportFolderFunc()
    {
      ServerConnector.UpdateState updateState = ServerConnector.UpdateState.Initial;
      try
      {
        // The callback runs only on a connection. The location itself is read only when no move is
        // pending; otherwise the flag makes the next run poll the status again.
        updateState = ServerConnector.Connect(ServerParams,
          ((connection, serverData) =>
          {
            ChangeFolderStates folderState = UpdateChangeLocationDirStatus(connection, serverData);
            if (folderState == ChangeFolderStates.Change) UpdateExportLocation(connection, serverData);
            else _needToRefreshExportFolder = true;
          }));
      }
      catch (Exception) { updateState = ServerConnector.UpdateState.Initial; }
      // An exception counts as Initial. Any state below Processed shows the folder as unreachable
      // with an empty path and schedules a retry.
      if (updateState < ServerConnector.UpdateState.Processed)
      {
        UpdateExportLocationUi(ServerParams.ServerId, ChangeFolderStates.Unreachable, string.Empty);
        _needToRefreshExportFolder = true;
      }
    }

    /// <summary>
    /// Failures are swallowed and the flag is not set again, so the codec list is requested only
    /// once per activation.
    /// </summary>
    private void RefreshAviCodecsListFunc()
    {
      try
      {
        ServerConnector.Connect(ServerParams, UpdateAviCodecs);
      }
      catch (Exception)
      {
      }
    }

    #endregion


    #region Event handlers
    /// <summary>
    /// Also wired straight to TextChanged of both numeric boxes, so every keystroke there notifies
    /// listeners.
    /// </summary>
    internal void OnUserChange(object sender, EventArgs e)
    {
      if (ConfigurationChangedByUser != null)
      {
        ConfigurationChangedByUser(this, new EventArgs());
      }

    }
    #endregion

    #region IUserControl interface
    public IServerParams ServerParams
    {
      get
      {
        return _serverParams;
      }
      set
      {
        // The investigations control gets the same server parameters.
        _serverParams = value;
        investigationsUserControl.ServerParams = value;
      }
    }

    public IBaseUserControl ParentUserControl { get; set; }

    /// <summary>
    /// Defaults are applied first, so any property the item lacks keeps its default. Setting
    /// Checked or SelectedIndex here fires the change handlers, so loading can itself raise
    /// ConfigurationChangedByUser.
    /// </summary>
    public void FillContent(Item item)
    {
      try
      {
        InitDefaultValues();

        if (item != null)
        {
          var checker = new PropertyChecker(item.Properties);
          checker.Check("ExportsEnabled", (bool value) => checkBoxExportEnabled.Checked = value, null);
          checker.Check("ExportsIncludeTimestamps", (bool value) => checkBoxIncludeTimestamps.Checked = value, null);
          checker.Check("ExportsAviCodec", (string value) => _selectedCodecName = value, null);
          checker.Check("ExportsLocation", (string value) => textBoxExportLocation.Text = value, null);
          checker.Check("ExportsDeleteOlderEnabled", (bool value) => checkBoxDeleteOlder.Checked = value, null);
          checker.Check("ExportsDeleteOlderDays", (string value) => textBoxDeleteOlder.Text = value, null);
          checker.Check("ExportsLimitSizeEnabled", (bool value) => checkBoxDeleteBigger.Checked = value, null);
          checker.Check("True", (string value) => textBoxDeleteBigger.Text = value, null);
          checker.Check("ExportsLimitSizeMbValue", (string value) => textBoxDeleteBigger.Text = value, null);
          checker.Check("ExportsViewOtherUsers", (bool value) => checkBoxViewOtherUsersExports.Checked = value, null);
          // Index 0 stands for "True" and index 1 for anything else, which matches how UpdateItem
          // writes it back.
          checker.Check("ExportsLeaveFailedExportData", (string value) => cbFailedExportData.SelectedIndex = value == "True" ? 0 : 1, null);
        }

        // Enabled states are applied only after all values are loaded, since they depend on the
        // checkboxes.
        UpdateExportEnabled();
      }
      catch (System.Exception exp)
      {
        MessageBox.Show("ExportsUserControl.FillContent (0): " + exp.Message);
      }
    }

    /// <summary>
    /// Booleans are stored as "True" or "False"; text boxes and the codec name are stored as they
    /// are.
    /// </summary>
    public void UpdateItem(Item item)
    {
      item.Properties["ExportsEnabled"] = checkBoxExportEnabled.Checked ? "True" : "False";
      item.Properties["ExportsIncludeTimestamps"] = checkBoxIncludeTimestamps.Checked ? "True" : "False";
      item.Properties["ExportsAviCodec"] = _selectedCodecName;
      item.Properties["ExportsLocation"] = textBoxExportLocation.Text;
      item.Properties["ExportsDeleteOlderEnabled"] = checkBoxDeleteOlder.Checked ? "True" : "False";
      item.Properties["ExportsDeleteOlderDays"] = textBoxDeleteOlder.Text;
      item.Properties["ExportsLimitSizeEnabled"] = checkBoxDeleteBigger.Checked ? "True" : "False";
      item.Properties["ExportsLimitSizeMbValue"] = textBoxDeleteBigger.Text;
      item.Properties["ExportsViewOtherUsers"] = checkBoxViewOtherUsersExports.Checked ? "True" : "False";
      item.Properties["ExportsLeaveFailedExportData"] = cbFailedExportData.SelectedIndex == 0 ? "True" : "False";
    }

    /// <summary>
    /// Unlike InitDefaultValues, this leaves exports disabled and both numeric boxes empty.
    /// </summary>
    public void ClearContent()
    {
      checkBoxExportEnabled.Checked = false;
      checkBoxIncludeTimestamps.Checked = false;
      _selectedCodecName = "";
      ClearAviCodecList();
      textBoxExportLocation.Text = "";
      checkBoxDeleteOlder.Checked = false;
      textBoxDeleteOlder.Text = "";
      checkBoxDeleteBigger.Checked = false;
      textBoxDeleteBigger.Text = "";
      checkBoxViewOtherUsersExports.Checked = false;
      cbFailedExportData.SelectedIndex = 0;
    }
    /// <summary>
    /// The codec name only takes effect when the server's codec list arrives and contains it;
    /// otherwise UpdateAviCodecList selects the first entry.
    /// </summary>
    public void InitDefaultValues()
    {
      checkBoxExportEnabled.Checked = true;
      checkBoxIncludeTimestamps.Checked = true;
      _selectedCodecName = "Intel IYUV codec";
      ClearAviCodecList();
      textBoxExportLocation.Text = string.Empty;
      checkBoxDeleteOlder.Checked = false;
      textBoxDeleteOlder.Text = @"30";
      checkBoxDeleteBigger.Checked = true;
      textBoxDeleteBigger.Text = @"2000";
      checkBoxViewOtherUsersExports.Checked = false;
      cbFailedExportData.SelectedIndex = 0;
    }
    #endregion

    #region UI functions

    /// <summary>
    /// Enables or disables every setting with the master checkbox.
    /// </summary>
    private void UpdateExportEnabled()
    {
      bool enable = checkBoxExportEnabled.Checked;
      checkBoxIncludeTimestamps.Enabled = enable;
      labelAviCodec.Enabled = enable;
      comboBoxAviCodec.Enabled = enable;
      labelExportLocation.Enabled = enable;
      textBoxExportLocation.Enabled = enable;
      buttonExportLocation.Enabled = enable;
      checkBoxDeleteOlder.Enabled = enable;
      textBoxDeleteOlder.Enabled = enable;
      labelDeleteOlder.Enabled = enable;
      checkBoxDeleteBigger.Enabled = enable;
      textBoxDeleteBigger.Enabled = enable;
      labelDeleteBigger.Enabled = enable;
      labelFailedExportData.Enabled = enable;
      cbFailedExportData.Enabled = enable;
      checkBoxViewOtherUsersExports.Enabled = enable;

      // When enabled, each delete limit re-applies its own checkbox, so the days box stays
      // disabled while delete-older is unchecked.
      if (enable)
      {
        UpdateEnabledCodecList();

        UpdateDeleteOlderChecked();
        UpdateDeleteBiggerChecked();
      }
    }

    private void UpdateEnabledCodecList()
    {
      if (comboBoxAviCodec.Items.Count > 0) comboBoxAviCodec.Enabled = true;
    }

    private void UpdateDeleteOlderChecked()
    {
      bool enable = checkBoxDeleteOlder.Checked;
      textBoxDeleteOlder.Enabled = enable;
      labelDeleteOlder.Enabled = enable;
    }
    private void UpdateDeleteBiggerChecked()
    {
      bool enable = checkBoxDeleteBigger.Checked;
      textBoxDeleteBigger.Enabled = enable;
      labelDeleteBigger.Enabled = enable;
    }

    private void CheckBoxExportEnabledCheckedChanged(object sender, EventArgs e)
    {
      UpdateExportEnabled();
      OnUserChange(sender, e);
    }

    private void CheckBoxIncludeTimestampsCheckedChanged(object sender, EventArgs e)
    {
      OnUserChange(sender, e);
    }

    /// <summary>
    /// Clearing the list fires this with SelectedIndex -1, which makes the indexer throw. The catch
    /// then keeps the previously remembered codec name.
    /// </summary>
    private void ComboBoxAviCodecSelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        _selectedCodecName = comboBoxAviCodec.Items[comboBoxAviCodec.SelectedIndex].ToString();
      }
      catch { }
      // No change is reported while UpdateAviCodecs refills the list. The flag is set before the
      // synchronous Invoke, so it is still true here.
      if (!_aviCodecsAreInUpdate) OnUserChange(sender, e);
    }

    private void cbFailedExportData_SelectedIndexChanged(object sender, EventArgs e)
    {
      OnUserChange(sender, e);
    }

    private void CheckBoxDeleteOlderCheckedChanged(object sender, EventArgs e)
    {
      UpdateDeleteOlderChecked();
      OnUserChange(sender, e);
    }

    private void CheckBoxDeleteBiggerCheckedChanged(object sender, EventArgs e)
    {
      UpdateDeleteBiggerChecked();
      OnUserChange(sender, e);
    }

    private void CheckBoxViewOtherUsersExportsCheckedChanged(object sender, EventArgs e)
    {
      OnUserChange(sender, e);
    }

    /// <summary>
    /// The server counts as local when its computer name matches this machine, which picks the
    /// dialog's mode. The text box changes only if the user chose a different path and the server
    /// accepted it. Errors are swallowed.
    /// </summary>
    private void ButtonExportLocationClick(object sender, EventArgs e)
    {
      try
      {
        bool isLocalServer = Environment.MachineName == _serverData.ComputerName;
        ExportsLocationForm folder = new ExportsLocationForm(isLocalServer);
        folder.SelectedPath = textBoxExportLocation.Text;
        if (folder.ShowDialog() == DialogResult.OK &&
          textBoxExportLocation.Text != folder.SelectedPath)
        {
          if (SetExportLocation(folder.SelectedPath, folder.OldExports))
            textBoxExportLocation.Text = folder.SelectedPath;
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// A null selection means every export is to be deleted. Returns the Yes or No button the user
    /// pressed.
    /// </summary>
    private DialogResult ConfirmDeletion(ListView listView, System.Collections.IEnumerable selectedItems)
    {
      StringBuilder sb = new StringBuilder().AppendLine(Resources.ExportsUserControl_DeleteItems_FollowingItemsWillBeDeleted);
      if (selectedItems != null)
      {
        foreach (ListViewItem item in selectedItems)
        {
          sb.Append(Environment.NewLine);
          sb.Append(item.Text);
        }
      }
      else
      {
        sb.Append(Environment.NewLine);
        sb.Append(Resources.ExportsUserControl_DeleteItems_AllExports);
      }
      sb.AppendLine(Environment.NewLine);
      sb.Append(Resources.ExportsUserControl_DeleteItems_ConfirmationMessage);
      var mbResult = MessageBox.Show(sb.ToString(), Resources.ExportsUserControl_DeleteItems_DeletionConfirmation, MessageBoxButtons.YesNo);
      return mbResult;
    }

    #endregion

    #region IUserControl implementation

    public void OnActivated()
    {
      // The task is created on every activation, and OnDeactivated needs it.
      _refreshTask = new CycleTaskMember(RefreshTaskFunc, null, null, 1000);
      _refreshTask.StartTask();

      // The UI is reset to an empty, unreachable state first; both flags make the task's first run
      // fetch the codecs and the folder.
      ClearAviCodecList();
      ClearExportsLocation();
      _needToRefreshAviCodecsList = true;
      _needToRefreshExportFolder = true;

      investigationsUserControl.Activate();
    }

    public void OnDeactivated()
    {
      // Must follow OnActivated, since _refreshTask is null otherwise.
      _refreshTask.SignalTaskToStop();
      _refreshTask = null;
      investigationsUserControl.Deactivate();
    }

    public void Deinit()
    {
    }

    public bool ValidateData()
    {
      // Goes through this class's override, which validates only the active text box when there is
      // one.
      return ValidateChildren();
    }

    #endregion

    /// <summary>
    /// Can be called from any thread. The button stays disabled with the unreachable caption until
    /// a poll reports a folder state.
    /// </summary>
    private void ClearExportsLocation()
    {
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(ClearExportsLocation));
        return;
      }
      textBoxExportLocation.Text = string.Empty;
      buttonExportLocation.Enabled = false;
      buttonExportLocation.Text = Resources.BaseUserControl_Status_Unreachable;
    }

    /// <summary>
    /// Runs inside a ServerConnector callback with a 10-second request timeout. The finally block
    /// clears the update flag even if the request or the list update throws.
    /// </summary>
    internal void UpdateAviCodecs(SDK.Portable.Server.Base.Connection.Connection connection,
                                         SDK.Portable.Server.Registration.ServerData serverData)
    {
      _aviCodecsAreInUpdate = true;
      try
      {
        TimeSpan timeOut = new TimeSpan(0, 0, 10);
        var configResponse = connection.Server.GetConfiguration(null, ConfigurationHelper.ExportAviCodecId, timeOut);
        var enumValueInfo = new EnumValueInfo(configResponse.ConfigurationItem.ValueInfos);
        UpdateAviCodecList(enumValueInfo, connection.ServerCapabilities.ServerId);
      }
      finally
      {
        _aviCodecsAreInUpdate = false;
      }
    }

    internal void ClearAviCodecList()
    {
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(() => { ClearAviCodecList(); }));
        return;
      }
      comboBoxAviCodec.Items.Clear();
    }

    /// <summary>
    /// Results for a server other than the current ServerParams are dropped, since the selection
    /// may have changed while the query ran. Items are appended without clearing, so the list
    /// relies on ClearAviCodecList having run first.
    /// </summary>
    internal void UpdateAviCodecList(EnumValueInfo codecList, Guid serverId)
    {
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(() => { UpdateAviCodecList(codecList, serverId); }));
        return;
      }

      if (serverId.Equals(ServerParams.ServerId))
      {
        foreach (var codec in codecList.Values)
        {
          comboBoxAviCodec.Items.Add(codec);
        }

        // With values ["A", "B", "Intel IYUV codec"] and that name remembered, index is 2. An
        // unknown name falls back to index 0.
        int index = codecList.Values.IndexOf(_selectedCodecName);
        if (index < 0)
          index = 0;
        if (comboBoxAviCodec.Items.Count > 0) comboBoxAviCodec.SelectedIndex = index;
      }
    }

    private void UpdateExportLocation(SDK.Portable.Server.Base.Connection.Connection connection, SDK.Portable.Server.Registration.ServerData data)
    {
      // A null response counts as unreachable and the flag schedules another read. Otherwise the
      // first string value is the folder path.
      var response = connection.Server.GetConfiguration("Export/Location", ConfigurationHelper.ExportDirLocationId, new TimeSpan(0, 0, 0, 30));
      var folderState = ChangeFolderStates.Change;
      string folderName = string.Empty;
      if (response != null)
      {
        StringValueInfo stringValueInfo = new StringValueInfo(response.ConfigurationItem.ValueInfos);
        folderName = stringValueInfo.Values[0];
      }
      else
      {
        folderState = ChangeFolderStates.Unreachable;
        _needToRefreshExportFolder = true;
      }
      UpdateExportLocationUi(connection.ServerCapabilities.ServerId, folderState, folderName);
    }

    /// <summary>
    /// Returns true only when the connection reached Processed. The button then shows Waiting, and
    /// the flag always makes the next run poll the new folder state.
    /// </summary>
    private bool SetExportLocation(string selectedPath, VideoOS.Mobile.Portable.MetaChannel.CommEntries.OldExportsConfig oldExports)
    {
      bool changed = false;
      var state = ServerConnector.Connect(ServerParams,
        ((connection, data) => SetExportLocation(connection, data, selectedPath, oldExports)));
      if (state != ServerConnector.UpdateState.Processed)
      {
        UpdateExportLocationUi(ServerParams.ServerId, ChangeFolderStates.Unreachable, textBoxExportLocation.Text);
      }
      else
      {
        UpdateExportLocationUi(ServerParams.ServerId, ChangeFolderStates.Waiting, textBoxExportLocation.Text);
        changed = true;
      }
      _needToRefreshExportFolder = true;

      return changed;
    }

    /// <summary>
    /// Sends the new path together with an Export/OldExports entry that tells the server how to
    /// handle existing exports, as one ArrayOpt configuration item.
    /// </summary>
    private void SetExportLocation(SDK.Portable.Server.Base.Connection.Connection connection, SDK.Portable.Server.Registration.ServerData serverData, string newLocation,
      VideoOS.Mobile.Portable.MetaChannel.CommEntries.OldExportsConfig oldExports)
    {
      var timeOut = new TimeSpan(0, 0, 10);
      var configItem = new ConfigurationItem { ID = ConfigurationHelper.ExportDirLocationId.ToString(), Name = "Export/Location" };
      var stringValueInfo = new StringValueInfo { Values = new List<string> { newLocation } };
      var valueInfos = stringValueInfo.ToValueInfo();
      valueInfos.Add(new ValueInfo { Name = "Export/OldExports", Value = oldExports.ToString() });
      configItem.SetValueType(ConfigurationItem.ValueTypes.ArrayOpt);
      configItem.ValueInfos = valueInfos;

      connection.Server.SetConfiguration(configItem, timeOut);
    }

    /// <summary>
    /// Move progress decides the state: at most 0 is Waiting, 1 to 100 is Processing, and 101 or
    /// more is Change. For example 57 gives Processing and 101 gives Change. Without a move status
    /// it falls back to the old-exports status, where "Yes" means Waiting.
    /// </summary>
    private ChangeFolderStates UpdateChangeLocationDirStatus(SDK.Portable.Server.Base.Connection.Connection connection, SDK.Portable.Server.Registration.ServerData serverData)
    {
      _serverData = serverData;

      var folderState = ChangeFolderStates.Unreachable;

      int currentProgress = 0;
      // The current text is passed through, so the path shown stays the same while only the status
      // changes.
      string folderName = textBoxExportLocation.Text;
      var response = connection.Server.GetConfiguration(
        "Investigation/InvestigationMoveStatus",
        ConfigurationHelper.InvestigationsMoveStatusId,
        new TimeSpan(0, 0, 30));
      if (response != null)
      {
        currentProgress = new IntegerValueInfo(response.ConfigurationItem.ValueInfos).Value;
        if (currentProgress <= 0) folderState = ChangeFolderStates.Waiting;
        else if (currentProgress < 101) folderState = ChangeFolderStates.Processing;
        else folderState = ChangeFolderStates.Change;
      }
      else
      {
        response = connection.Server.GetConfiguration(
          "Export/OldExportsProcessingStatus",
          ConfigurationHelper.ExportOldExportsProcessingStatusId,
          new TimeSpan(0, 0, 30));
        if (response != null)
        {
          var infos = new StringValueInfo(response.ConfigurationItem.ValueInfos);
          folderState = infos.Values[0] == "Yes"
            ? ChangeFolderStates.Waiting
            : ChangeFolderStates.Change;
        }
      }
      // Response is null here only when both queries failed; the state stays Unreachable and
      // another poll is scheduled.
      if (response == null)
      {
        _needToRefreshExportFolder = true;
      }

      UpdateExportLocationUi(connection.ServerCapabilities.ServerId, folderState, folderName, currentProgress);
      return folderState;
    }

    /// <summary>
    /// Can be called from any thread; the work is done on the UI thread.
    /// </summary>
    private void UpdateExportLocationUi(Guid serverId, ChangeFolderStates folderState, string folderName, int? progress = null)
    {
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(() => { UpdateExportLocationUi(serverId, folderState, folderName, progress); }));
        return;
      }

      // The folder can be changed only when no move is pending and exports are enabled.
      buttonExportLocation.Enabled = folderState == ChangeFolderStates.Change && checkBoxExportEnabled.Checked;
      buttonExportLocation.Text = _changeFolderStrings[folderState];
      textBoxExportLocation.Text = folderName;
      UpdateMoveProgress(folderState, progress);
    }

    /// <summary>
    /// The bar shows only while a move is waiting or processing.
    /// </summary>
    private void UpdateMoveProgress(ChangeFolderStates folderState, int? progress)
    {
      customProgressBarMoving.CustomText = _changeFolderStrings[folderState];
      bool wasVisible = customProgressBarMoving.Visible;

      customProgressBarMoving.Visible = folderState == ChangeFolderStates.Waiting || folderState == ChangeFolderStates.Processing;
      bool isVisible = customProgressBarMoving.Visible;

      if (progress != null)
      {
        var props = (int)progress;
        // The progress is clamped into Minimum..Maximum, so the 101 that means finished never goes
        // past the bar's range.
        props = Math.Min(props, customProgressBarMoving.Maximum);
        props = Math.Max(props, customProgressBarMoving.Minimum);
        customProgressBarMoving.Value = props;
      }
      else if (isVisible && !wasVisible)
      {
        // With no progress reported, a bar that has just appeared starts at 0 and does not show an
        // old value.
        customProgressBarMoving.Value = 0;
      }
    }

    #region Exports List sorting
    /// <summary>
    /// Lets the list view's sorter switch to the clicked column and then re-sorts. Errors are
    /// ignored.
    /// </summary>
    private void ListViewExportsColumnClick(object sender, ColumnClickEventArgs e)
    {
      try
      {
        var lView = (ListView)sender;
        var sorter = lView.ListViewItemSorter as ListViewColumnSorterExt;
        if (sorter != null)
        {
          sorter.OnColumnSelected(e.Column);
        }
        lView.Sort();
      }
      catch (Exception) { }
    }

    #endregion Exports List sorting

    #region Validation routines

    private void NumericFieldEnter(object sender, EventArgs e)
    {
      _numericValidator.FieldEnter(sender);
    }

    private void NumericFieldValidating(object sender, CancelEventArgs e)
    {
      _numericValidator.FieldValidating(sender, "");
    }

    private bool IsValidatedTextBox(TextBox tBox)
    {
      // Only these two boxes hold numbers.
      return tBox == textBoxDeleteOlder || tBox == textBoxDeleteBigger;
    }

    private bool IsPathFieldTextBox(TextBox tBox)
    {
      return tBox == textBoxExportLocation;
    }

    /// <summary>
    /// Gives the label text used when a path error is reported, and an empty name for any other
    /// box.
    /// </summary>
    private string GetPathFieldName(TextBox tBox)
    {
      if (tBox == textBoxExportLocation) return labelExportLocation.Text;
      return string.Empty;
    }

    private bool CanHaveZero(TextBox tBox)
    {
      return false;
    }

    /// <summary>
    /// When a text box has focus, only that box is checked, with the path or the numeric rules.
    /// Otherwise the base class validates all children.
    /// </summary>
    public override bool ValidateChildren()
    {
      if (ActiveControl is TextBox)
      {
        var tb = (TextBox)ActiveControl;

        if (IsPathFieldTextBox(tb))
        {
          return _pathValidator.PathFieldValidating(tb);
        }
        return _numericValidator.FieldValidating(tb, "");
      }

      return base.ValidateChildren();
    }

    #endregion
  }
}
