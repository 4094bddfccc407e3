/*
 * Shows the streams of selected devices in an editable grid and acts as both the view and the
 * model for a presenter, which holds the editing logic. The constructor passes this control to the
 * presenter in both roles. Afterwards, grid events, button clicks and the tab lifecycle overrides
 * hand control to the presenter. The presenter reads and writes the grid through small wrapper
 * classes that expose the grid, its rows and its cells as interfaces. Stream data moves as
 * StreamRowData objects: RefreshStreamGridDataSource writes them into streamDataSource, and
 * GetStreamGridDataSourceRows reads them back. The keys in ColumnNames and Constants must match
 * the column and value-list keys set in InitializeComponent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using Keys = System.Windows.Forms.Keys;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The user control for device stream information.
    /// </summary>
    public partial class UserControlDeviceStreams : TabPluginUserControlRecorder, 
                                                    IDeviceStreamsView, 
                                                    IDeviceStreamsModel
    {
        /// <summary>
        /// Created once in the constructor and used by every handler and override; all editing
        /// behaviour lives here.
        /// </summary>
        private readonly IDeviceStreamsPresenter _presenter;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserControlDeviceStreams"/> class.
        /// </summary>
        public UserControlDeviceStreams()
        {
            // Must run before the presenter is built, because the handlers below read BtnAdd,
            // BtnDelete and cmdSettingsXml.
            InitializeComponent();

            // The control passes itself twice: once as the view that owns the grid and once as the
            // model that reaches application state.
            _presenter = new DeviceStreamsPresenter(this, this);

            // These three subscriptions keep button state in step with the presenter's commands.
            // Whenever a command raises PropertyChanged, its Enabled or Visible value is copied to
            // the matching button.
            _presenter.AddStreamCommand.PropertyChanged += delegate { BtnAdd.Enabled = _presenter.AddStreamCommand.Enabled; };
            _presenter.DeleteStreamCommand.PropertyChanged += delegate { BtnDelete.Enabled = _presenter.DeleteStreamCommand.Enabled; };
            _presenter.ShowStreamsXmlCommand.PropertyChanged += delegate { cmdSettingsXml.Visible = _presenter.ShowStreamsXmlCommand.Visible; };
        }

        /// <summary>Gets the ID for the tab.
        /// </summary>
        /// <value>
        /// The short name of the ID.
        /// </value>
        public override string ID => "CamerasStreams";

        /// <summary>
        /// Gets the help index keyword for the tab.
        /// </summary>
        /// <value>
        /// The help topic.
        /// </value>
        public override string HelpTopic => "Camera_Streams";

        #region IDeviceStreamsModel Members
        /// <summary>
        /// The model members forward to the base tab class or to application-wide objects, so the
        /// presenter never touches them directly.
        /// </summary>
        int IDeviceStreamsModel.MaxNoDevicesInCommonDisplay => AdminConfig.GetMaxNoDevicesInCommonDisplay;

        bool IDeviceStreamsModel.IsDirty => IsDirty;

        Device[] IDeviceStreamsModel.Devices
        {
            get => Devices;
            set => Devices = value;
        }

        /// <summary>
        /// The tab's ID ("CamerasStreams") is checked against the active management client profile
        /// to decide whether this tab may be shown.
        /// </summary>
        bool IDeviceStreamsModel.IsTabVisibleByProfile => StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ActiveManagementClientProfile.IsElementVisible(ID);

        IFeatureManager IDeviceStreamsModel.FeatureManager => StaticApp.App.FeatureManager;

        /// <summary>
        /// Returns the modifier keys held down at the moment of the call, as reported by Windows
        /// Forms.
        /// </summary>
        Keys IDeviceStreamsModel.ModifierKeys => ModifierKeys;

        void IDeviceStreamsModel.CheckServerGenericReadPermission()
        {
            StaticApp.App.CheckServerGenericReadPermission(this);
        }

        /// <summary>
        /// Enumerates devices twice, so the caller should pass a collection that can be read more
        /// than once, such as an array.
        /// </summary>
        void IDeviceStreamsModel.EnsureDataLoadedByDevices(IEnumerable<Device> devices)
        {
            // Device track items are loaded by device ID before the hardware definitions for the
            // same devices.
            ConfigurationManager.EnsureDeviceTrackItemsLoaded(devices.Select(d => d.ID));
            ConfigurationManager.EnsureHardwareDefinitionLoadedByDevices(devices);
        }

        void IDeviceStreamsModel.SetDirty()
        {
            SetDirty();
        }
        #endregion

        #region IDeviceStreamsView Members
        /// <summary>
        /// Each read builds a new wrapper over the same grid, and its row list is a snapshot of the
        /// grid rows at that moment.
        /// </summary>
        IGridControlView IDeviceStreamsView.StreamsGrid => new GridControlView(streamGrid);

        /// <summary>
        /// The wrapper only lets the presenter set the label's visibility and text; neither can be
        /// read back.
        /// </summary>
        IControlView IDeviceStreamsView.ErrorLabel => new ControlView(txtError);

        /// <summary>
        /// Replaces every row in the data source with the given streams. BeginUpdate and EndUpdate
        /// stop the grid from repainting once for each added row.
        /// </summary>
        void IDeviceStreamsView.RefreshStreamGridDataSource(IEnumerable<StreamRowData> streams)
        {
            streamGrid.BeginUpdate();
            streamDataSource.Rows.Clear();
            foreach (var stream in streams)
            {
                var row = streamDataSource.Rows.Add();
                // The GUID is stored as a string, and GetStreamGridDataSourceRows parses it back
                // with new Guid.
                row["StreamId"]        = stream.StreamId.ToString();
                row["StreamName"]      = stream.Name                   ?? Convert.DBNull;
                // A null bool? is first boxed as a null object, so the ?? operator turns it into
                // DBNull. For example, LiveFeed = null becomes DBNull, while LiveFeed = false is
                // stored as false.
                row["LiveFeed"]        = (object)stream.LiveFeed       ?? DBNull.Value;
                row["LiveMode"]        = stream.LiveMode               ?? Convert.DBNull;
                row["LiveDefault"]     = (object)stream.LiveDefault    ?? DBNull.Value;
                row["RecordEnabled"]   = (object)stream.Record         ?? DBNull.Value;
                row["RecordTo"]        = stream.RecordTo               ?? Convert.DBNull;
                row["DefaultPlayback"] = (object)stream.DefaultPlayback ?? DBNull.Value;
                row["MergeEdge"]       = (object)stream.MergeEdge      ?? DBNull.Value;
                // The Tag keeps the source StreamRowData on the row; the values read back later
                // come from the cells, not from this Tag.
                row.Tag = stream;
            }
            streamGrid.EndUpdate();
        }

        void IDeviceStreamsView.ShowMessageAsWarning(string text)
        {
            Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, text, this);
        }

        DialogResult IDeviceStreamsView.ShowMessageYesNoCancelButtons(string text)
        {
            return Utils.ShowMessageYesNoCancelButtons(OemResources.Instance.Manager.ApplicationName, text, this);
        }

        /// <summary>
        /// The presenter passes the InitializeLayout event arguments as an untyped object, as in
        /// StreamGrid_InitializeLayout. Any other type throws InvalidCastException here. Bands[0]
        /// is the only band, because the grid uses SingleBand view.
        /// </summary>
        void IDeviceStreamsView.SetColumnHidden(string columnName, bool hidden, object initializeLayoutEventArgs)
        {
            var args = (Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs)initializeLayoutEventArgs;
            args.Layout.Bands[0].Columns[columnName].Hidden = hidden;
        }

        IEnumerable<StreamRowData> IDeviceStreamsView.GetStreamGridDataSourceRows()
        {
            // Commits any cell still being edited into streamDataSource, so the values read below
            // include the user's latest input.
            streamGrid.UpdateData();
            // Each cell is turned back into a nullable value: DBNull becomes null, and the as
            // casts also give null when a cell holds an unexpected type. ToArray reads all rows
            // now rather than lazily.
            return (from row in streamDataSource.Rows.Cast<Infragistics.Win.UltraWinDataSource.UltraDataRow>()
                   select new StreamRowData(streamId: new Guid((string)row["StreamId"]),
                                            name: Convert.IsDBNull(row["StreamName"]) ? null : row["StreamName"] as string,
                                            liveFeed: Convert.IsDBNull(row["LiveFeed"]) ? null : row["LiveFeed"] as bool?,
                                            liveMode: Convert.IsDBNull(row["LiveMode"]) ? null : row["LiveMode"] as string,
                                            liveDefault: Convert.IsDBNull(row["LiveDefault"]) ? null : row["LiveDefault"] as bool?,
                                            record: Convert.IsDBNull(row["RecordEnabled"]) ? null : row["RecordEnabled"] as bool?,
                                            recordTo: Convert.IsDBNull(row["RecordTo"]) ? null : row["RecordTo"] as string,
                                            defaultPlayback: Convert.IsDBNull(row["DefaultPlayback"]) ? null : row["DefaultPlayback"] as bool?,
                                            mergeEdge: Convert.IsDBNull(row["MergeEdge"]) ? null : row["MergeEdge"] as bool?)
                                     ).ToArray();
        }

        /// <summary>
        /// A write-only adapter that lets the presenter set a control's Visible and Text properties
        /// without referencing Windows Forms types.
        /// </summary>
        internal class ControlView : IControlView
        {
            private readonly Control _control;
            public ControlView(Control control) { _control = control; }
            public bool Visible    { set => _control.Visible = value; }
            public string Text     { set => _control.Text = value; }
        }

        /// <summary>
        /// Wraps the Infragistics grid. The _rows list is rebuilt after row insertion and deletion,
        /// whether the change comes from the grid's events or from this class's own methods, so
        /// Rows tracks the grid's current rows.
        /// </summary>
        internal class GridControlView : IGridControlView
        {
            private readonly Infragistics.Win.UltraWinGrid.UltraGrid _grid;
            private List<GridRowView> _rows;

            public bool Enabled              { set => _grid.Enabled = value; }
            public IReadOnlyList<IGridRowView> Rows => _rows;
            /// <summary>
            /// With SelectTypeRow set to Single in the layout, at most one row can be selected, so
            /// this is true exactly when a row is selected.
            /// </summary>
            public bool HasSingleRowSelected => _grid.Selected.Rows.Count == 1;

            public GridControlView(Infragistics.Win.UltraWinGrid.UltraGrid grid)
            {
                _grid = grid;
                // These handlers are attached to the grid itself, so they keep firing for as long
                // as the grid exists.
                _grid.AfterRowsDeleted += (sender, e) =>
                    _rows = _grid.Rows.Select(r => new GridRowView(r)).ToList();
                _grid.AfterRowInsert += (sender, e) =>
                    _rows = _grid.Rows.Select(r => new GridRowView(r)).ToList();
                _rows = _grid.Rows.Select(r => new GridRowView(r)).ToList();
            }

            /// <summary>
            /// Each pair's Key becomes the item's data value and its Value becomes the display
            /// text. The existing items are cleared first, so the list ends up holding exactly the
            /// given items.
            /// </summary>
            public void RefreshValueList(string valueListName, IEnumerable<KeyValuePair<string, string>> items)
            {
                var valueList = _grid.DisplayLayout.ValueLists[valueListName];
                valueList.ValueListItems.Clear();
                foreach (var kv in items)
                    valueList.ValueListItems.Add(kv.Key, kv.Value);
            }

            /// <summary>
            /// The tuple order is display text first, then data value, which is the reverse of the
            /// pairs taken by RefreshValueList. The cast assumes every data value is a string.
            /// </summary>
            public IEnumerable<(string, string)> GetValueListItems(string valueListName)
            {
                var valueList = _grid.DisplayLayout.ValueLists[valueListName];
                foreach (var item in valueList.ValueListItems)
                    yield return (item.DisplayText, (string)item.DataValue);
            }

            public IGridRowView AddNewRow()
            {
                // AddNew appends a row to the band. The returned wrapper is built before the list
                // refresh, so it is a separate object from the matching entry in Rows.
                var row = new GridRowView(_grid.Rows.Band.AddNew());
                _rows = _grid.Rows.Select(r => new GridRowView(r)).ToList();
                return row;
            }

            public void ExitEditMode()
            {
                // UpdateData commits the pending cell value before edit mode ends, so the value
                // the user typed is kept.
                _grid.UpdateData();
                _grid.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.ExitEditMode);
            }

            public void DeleteSelectedRows()
            {
                // Passing false deletes the selected rows without showing the grid's confirmation
                // prompt.
                _grid.DeleteSelectedRows(false);
                _rows = _grid.Rows.Select(r => new GridRowView(r)).ToList();
            }
        }

        /// <summary>
        /// A list of cell wrappers that can also be indexed by column key. It is built once for
        /// each row wrapper, so cells added to the row later are not included.
        /// </summary>
        internal class GridCellCollection : List<GridCellView>, IGridCellCollection
        {
            /// <summary>
            /// The column key is matched with a case-sensitive ordinal comparison. First throws
            /// InvalidOperationException when no column has that key.
            /// </summary>
            IGridCellView IGridCellCollection.this[string name] => this.First<IGridCellView>(c => StringComparer.Ordinal.Equals(name, c.ColumnName));
            IGridCellView IReadOnlyList<IGridCellView>.this[int index] => this[index];

            IEnumerator<IGridCellView> IEnumerable<IGridCellView>.GetEnumerator() => GetEnumerator();

            public GridCellCollection(IEnumerable<GridCellView> cells) : base(cells) { }
        }

        [DebuggerDisplay("{DebuggerDisplay,nq}")]
        internal class GridRowView : IGridRowView
        {
            private readonly Infragistics.Win.UltraWinGrid.UltraGridRow _row;

            /// <summary>
            /// Shows the first cell's value in the debugger, or "-" when the row has no cells, and
            /// tells null apart from DBNull.
            /// </summary>
            internal string DebuggerDisplay =>
                $"GridRowView. Column[0]: {(Cells.Count == 0 ? "-" : Cells[0].Value == null ? "null" : Convert.IsDBNull(Cells[0].Value) ? "DBNull" : Cells[0].Value.ToString())}";

            public int Index => _row.Index;
            public IGridCellCollection Cells { get; }

            public GridRowView(Infragistics.Win.UltraWinGrid.UltraGridRow row)
            {
                _row = row;
                Cells = new GridCellCollection(_row.Cells.Cast<Infragistics.Win.UltraWinGrid.UltraGridCell>().Select(c => new GridCellView(c)));
            }
        }

        [DebuggerDisplay("{DebuggerDisplay,nq}")]
        internal class GridCellView : IGridCellView
        {
            private readonly Infragistics.Win.UltraWinGrid.UltraGridCell _cell;

            internal string DebuggerDisplay =>
                $"GridCellView. ColumnName: {ColumnName}, Value: {(Value == null ? "null" : Convert.IsDBNull(Value) ? "DBNull" : Value.ToString())}";

            /// <summary>
            /// The column key is the same as the ColumnNames constant for that column, for example
            /// "RecordEnabled" for Record.
            /// </summary>
            public string ColumnName    => _cell.Column.Key;
            public object Value         { get => _cell.Value;  set => _cell.Value = value; }
            /// <summary>
            /// While a cell is being edited, EditorValue and EditorText reflect the editor's
            /// uncommitted input, whereas Value holds the committed cell value.
            /// </summary>
            public object EditorValue   => _cell.EditorResolved.Value;
            public string EditorText    => _cell.EditorResolved.CurrentEditText;
            public bool EditorEnabled
            {
                // Only AllowEdit reads as true, so any other activation state reads as false.
                // Setting false disables the cell rather than making it read-only.
                get => _cell.Activation == Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
                set => _cell.Activation = value ? Infragistics.Win.UltraWinGrid.Activation.AllowEdit
                                                : Infragistics.Win.UltraWinGrid.Activation.Disabled;
            }

            /// <summary>
            /// Uses the value list that the grid resolves for this cell, such as LiveModeList for
            /// the LiveMode column.
            /// </summary>
            public int SelectedListItemIndex => _cell.ValueListResolved.SelectedItemIndex;

            public IEnumerable<string> ValueListTexts
            {
                get
                {
                    for (int i = 0; i < _cell.ValueListResolved.ItemCount; i++)
                        yield return _cell.ValueListResolved.GetText(i);
                }
            }

            public GridCellView(Infragistics.Win.UltraWinGrid.UltraGridCell cell)
            {
                _cell = cell;
            }
        }
        #endregion

        /// <summary>
        /// Called when this plugin is initialized
        /// </summary>
        /// <param name="app">The App object related to Administration application</param>
        /// <param name="configurationManager">The configurationmanager object</param>
        /// <param name="masterImageList">The masterimagelist object used for the tree</param>
        public override void Init(App app, ConfigurationManager configurationManager, ImageList masterImageList)
        {
            // The base class is initialised first; only then is the presenter initialised.
            base.Init(app, configurationManager, masterImageList);

            _presenter.Init();
        }

        /// <summary>
        /// Do Initialize the view with information from configuration
        /// Called from selecting item in tree or when Tab/view is selected
        /// </summary>
        /// <param name="devices">Selected devices</param>
        /// <param name="hardware">Selected hardware</param>
        /// <param name="recorders">Selected recorders</param>
        /// <param name="deviceGroups">Selected display groups</param>
        /// <returns></returns>
        public override bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders, DeviceGroup[] deviceGroups)
        {
            // The base class's return value is discarded, and the presenter's answer decides the
            // result.
            base.AcceptControls(devices, hardware, recorders, deviceGroups);
            return _presenter.AcceptControls(devices, hardware, recorders, deviceGroups);
        }

        /// <summary>
        /// When the Tab/View is selected then update GUI.
        /// Called everytime the Tab/View is selected by user.
        /// </summary>
        public override void Activate()
        {
            _presenter.Activate();
        }

        /// <summary>
        /// Can be used to set default GUI state or Unregister some stuff.
        /// 
        /// Called when the Tab/View is unselected by the user.
        /// </summary>
        public override void Deactivate()
        {
            _presenter.Deactivate();
        }

        /// <summary>
        /// User press Refresh button.
        /// </summary>
        public override void RefreshData()
        {
            _presenter.RefreshData();
        }

        /// <summary>
        /// When selecting other device in tree or changing tab, this method is called
        /// so the configuration data can be stored.
        /// This method assumes the data can be stored without any user interaction.
        /// Other methods ensures that the user are notified in cases where data 
        /// input is invalid.
        /// 
        /// Called when the Tab/View is unselected by the user and "ValidateAndSave" from previous Tab/View returned true. This applies only if the tab was Activated (if one tab is activated and no other is selected Save will not be called).
        /// </summary>
        public override bool ValidateAndSave()
        {
            return _presenter.ValidateAndSave();
        }

        #region GUI event handlers
        private void StreamGrid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // At design time the presenter is skipped, so its layout changes apply only at run
            // time.
            if (!LicenseManager.UsageMode.Equals(LicenseUsageMode.Designtime))
            {
                _presenter.InitializeStreamGridLayout(e);
            }
        }

        private void StreamGrid_AfterSelectChange(object sender, Infragistics.Win.UltraWinGrid.AfterSelectChangeEventArgs e)
        {
            _presenter.SelectedStreamChanged();
        }

        private void StreamGrid_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            // While the editor holds input it considers invalid, the presenter is not notified. It
            // is called again on a later change once the input is valid.
            if (e.Cell.EditorResolved.IsInEditMode &&
                !e.Cell.EditorResolved.IsValid)
                return;

            // Only the row index and column key are passed on; the presenter reads the values
            // through the grid wrappers.
            _presenter.StreamGridCellChange(e.Cell.Row.Index, e.Cell.Column.Key);
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            _presenter.AddStreamCommand.Execute(null);
        }
        
        private void BtnDelete_Click(object sender, EventArgs e)
        {
            _presenter?.DeleteStreamCommand.Execute(null);
        }

        private void CmdSettingsXml_Click(object sender, EventArgs e)
        {
            _presenter.ShowStreamsXmlCommand.Execute(null);
        }
        #endregion

        internal static class Constants
        {
            /// <summary>
            /// These keys must equal the value-list keys set in InitializeComponent: "StreamIds",
            /// "LiveModeList" and "RecordToList".
            /// </summary>
            public const string ValueListStreams        = "StreamIds";
            public const string ValueListLiveMode       = "LiveModeList";
            public const string ValueListRecordTo       = "RecordToList";

            public const string LiveModeAlways          = "Always";
            public const string LiveModeWhenNeeded      = "WhenNeeded";
            public const string LiveModeNever           = "Never";

            /// <summary>
            /// These are static fields rather than const, because their values come from calling
            /// ToString on enum members when the class is first used.
            /// </summary>
            public static string   RecordToPrimary        = WellKnownDeviceTrackDefinition.Primary.ToString();
            public static string   RecordToSecondary      = WellKnownDeviceTrackDefinition.Secondary.ToString();
            public const string RecordToNone            = "";
        }

        /// <summary>
        /// Carries one grid row between the presenter and the grid. A null property stands for a
        /// DBNull cell.
        /// </summary>
        [DebuggerDisplay("{DebuggerDisplay,nq}")]
        internal sealed class StreamRowData
        {
            internal string DebuggerDisplay =>
                $"StreamRowData. StreamId: {StreamId}, Name: {Name ?? "null"}, LiveMode: {LiveMode ?? "null"}, RecordTo: {RecordTo ?? "null"}";

            /// <summary>
            /// Only the constructor sets the stream ID; all other fields can be changed after
            /// construction.
            /// </summary>
            public Guid    StreamId        { get; private set; }
            public string  Name            { get; set; }
            public bool?   LiveFeed        { get; set; }
            public string  LiveMode        { get; set; }
            public bool?   LiveDefault     { get; set; }
            public bool?   Record          { get; set; }
            public string  RecordTo        { get; set; }
            public bool?   DefaultPlayback { get; set; }
            public bool?   MergeEdge       { get; set; }

            public StreamRowData(Guid streamId, string name, bool? liveFeed, string liveMode, bool? liveDefault,
                                 bool? record, string recordTo, bool? defaultPlayback, bool? mergeEdge)
            {
                StreamId         = streamId;
                Name             = name;
                LiveFeed         = liveFeed;
                LiveMode         = liveMode;
                LiveDefault      = liveDefault;
                Record           = record;
                RecordTo         = recordTo;
                DefaultPlayback  = defaultPlayback;
                MergeEdge        = mergeEdge;
            }
        }

        /// <summary>
        /// The first nine keys name the data-source columns written and read by this control.
        /// </summary>
        internal static class ColumnNames
        {
            public const string StreamReferenceId  = "StreamId";
            public const string Name               = "StreamName";
            public const string Live               = "LiveFeed";
            public const string LiveMode           = "LiveMode";
            public const string LiveDefault        = "LiveDefault";
            public const string Record             = "RecordEnabled";
            public const string RecordTo           = "RecordTo";
            public const string DefaultPlayback    = "DefaultPlayback";
            public const string MergeEdge          = "MergeEdge";

            /// <summary>
            /// These three keys are label-only group headers that span the data columns.
            /// StreamInformationColumn spans columns 0–1 (StreamId and StreamName).
            /// LiveModeSettingsColumn spans columns 2–4 (LiveFeed, LiveMode and LiveDefault).
            /// RecordingSettingsColumn spans columns 5–8 (RecordEnabled, RecordTo, DefaultPlayback
            /// and MergeEdge).
            /// </summary>
            public const string StreamInformationColumn  = "StreamInformationColumn";
            public const string LiveModeSettingsColumn   = "LiveModeSettingsColumn";
            public const string RecordingSettingsColumn  = "RecordingSettingsColumn";
        }
    }
}
