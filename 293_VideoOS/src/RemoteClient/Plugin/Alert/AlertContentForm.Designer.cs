#pragma warning disable 109

namespace VideoOS.RemoteClient.Plugin.Alert
{
    internal class AlertContentForm : VideoOS.RemoteClient.Plugin.Transact.Base.TransactContentForm
    {
        private VideoOS.RemoteClient.Plugin.Transact.Base.CacheControl _cacheController;
        private int _cacheControllerSize = 0;
        private System.Collections.Generic.Dictionary<string, System.Guid> _cameraGuids = new System.Collections.Generic.Dictionary<string, System.Guid>();
        private int _currentLine = 0;
        private System.Data.DataTable _dataTable;
        private int _lastTransactionId = -1;
        private bool[] _filterDropDown;
        private System.Windows.Forms.WindowsFormsSynchronizationContext _synchronizationContext = new System.Windows.Forms.WindowsFormsSynchronizationContext();
        private System.Collections.Generic.Dictionary<string, string> _columnToXPath = new System.Collections.Generic.Dictionary<string, string>();
        private bool _filterCellChanged = false;
        private int _browseFreezeId = -1;
        private System.Collections.Generic.Dictionary<string, string> _orderBy = new System.Collections.Generic.Dictionary<string, string>();
        private VideoOS.RemoteClient.Plugin.Transact.Base.TransactViewItem _viewItem;
        private VideoOS.RemoteClient.Plugin.Transact.Base.FilterProperties _filterProperties = new VideoOS.RemoteClient.Plugin.Transact.Base.FilterProperties();
        private bool _saveFilterProperties = true;
        private bool _saveSortingProperties = true;
        private bool _updateActiveRow = true;
        private bool _settingColumnProperties = false;
        private bool _initializing = true;
        private VideoOS.RemoteClient.Plugin.Alert.AlertList _alertList = new AlertList();
        private System.Windows.Forms.ToolStrip _pageToolStrip;
        private System.Windows.Forms.ToolStripButton _dataPageDownButton;
        private System.Windows.Forms.ToolStripLabel _lineNumberLabel;
        private System.Windows.Forms.ToolStripButton _dataPageUpButton;
        private System.Windows.Forms.ToolStripButton _stopLoadingDataButton;
        private System.Windows.Forms.ToolStripLabel _loadingDataLabel;
        public event System.EventHandler UpdatePropertiesEvent;
        public event System.EventHandler CurrentLineChanged;

        public AlertContentForm(VideoOS.RemoteClient.Application.Controllers.ControllerManager.IControllerManager controllerManager)
            : base(controllerManager)
        {
            InitializeComponent();
            SetXPath();
            InitOrderBy();
            Controls.Clear();
            AddWinGridControl();
            _controllerManager.ApplicationController.ApplicationModeChangedEvent += ApplicationController_ApplicationModeChangedEvent;
            _controllerManager.ApplicationController.KeyboardEvents.KeyDownEvent += ApplicationController_KeyDownEvent;
            _alertList.DataSource.CellDataRequested += DataSource_CellDataRequested;
            _alertList.RowSelected += _alertList_RowSelected;
            _alertList.Grid.BeforeRowFilterDropDown += _ultraGrid_BeforeRowFilterDropDown;
            _alertList.Grid.FilterCellValueChanged += _Grid_FilterCellValueChanged;
            _alertList.Grid.BeforeRowFilterChanged += _Grid_BeforeRowFilterChanged;
            _alertList.Grid.BeforeSortChange += _Grid_BeforeSortChange;
            _alertList.Grid.DoubleClickRow += Grid_DoubleClickRow;
            _alertList.Grid.BeforeColumnChooserDisplayed += Grid_BeforeColumnChooserDisplayed;
            _alertList.Grid.AfterColPosChanged += Grid_AfterColPosChanged;
            _alertList.DataSource.Rows.SetCount(0);
            _alertList.Grid.DisplayLayout.LoadStyle = Infragistics.Win.UltraWinGrid.LoadStyle.LoadOnDemand;
            _alertList.Grid.DataSource = _alertList.DataSource;
            CurrentLineChanged += new System.EventHandler(AlertContentForm_CurrentLineChanged);
            SetFilterDropDown();
            HideColumns();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _controllerManager.ApplicationController.ApplicationModeChangedEvent -= ApplicationController_ApplicationModeChangedEvent;
                _controllerManager.ApplicationController.KeyboardEvents.KeyDownEvent -= ApplicationController_KeyDownEvent;
                _alertList.DataSource.CellDataRequested -= DataSource_CellDataRequested;
                _alertList.RowSelected -= _alertList_RowSelected;
                _alertList.Grid.BeforeRowFilterDropDown -= _ultraGrid_BeforeRowFilterDropDown;
                _alertList.Grid.FilterCellValueChanged -= _Grid_FilterCellValueChanged;
                _alertList.Grid.BeforeRowFilterChanged -= _Grid_BeforeRowFilterChanged;
                _alertList.Grid.BeforeSortChange -= _Grid_BeforeSortChange;
                _alertList.Grid.DoubleClickRow -= Grid_DoubleClickRow;
                _alertList.Grid.BeforeColumnChooserDisplayed -= Grid_BeforeColumnChooserDisplayed;
                _alertList.Grid.AfterColPosChanged -= Grid_AfterColPosChanged;

                _alertList.Close();
                _alertList.Dispose();

                UnloadCacheController();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public VideoOS.RemoteClient.Application.Controllers.ControllerManager.IControllerManager ControllerManager
        {
            get
            {
                return _controllerManager;
            }
        }

        private void UnloadCacheController()
        {
            _cacheController.NewDataEvent -= _cacheController_NewDataEvent;
            _cacheController.ShowErrorImage -= _cacheController_ShowErrorImage;
            _cacheController.NoServerEvent -= _cacheController_NoServerEvent;
            _cacheController.NoSourceEvent -= _cacheController_NoSourceEvent;
            _cacheController.ServerEvent -= _cacheController_ServerEvent;
            _cacheController.ReloadBrowseModeEvent -= _cacheController_ReloadBrowseModeEvent;
            _cacheController.ReloadEvent -= _cacheController_ReloadEvent;
            _cacheController.StartLoadingDataEvent -= _cacheController_StartLoadingDataEvent;
            _cacheController.StopLoadingDataEvent -= _cacheController_StopLoadingDataEvent;
        }

        private void GetFilerOperator(string value, ref Infragistics.Win.UltraWinGrid.FilterOperatorDefaultValue fodv, ref Infragistics.Win.UltraWinGrid.FilterComparisionOperator fco)
        {
            if (value == "Equals")
            {
                fodv = Infragistics.Win.UltraWinGrid.FilterOperatorDefaultValue.Equals;
                fco = Infragistics.Win.UltraWinGrid.FilterComparisionOperator.Equals;
            }
            if (value == "Like")
            {
                fodv = Infragistics.Win.UltraWinGrid.FilterOperatorDefaultValue.Like;
                fco = Infragistics.Win.UltraWinGrid.FilterComparisionOperator.Like;
            }
            if (value == "NotEquals")
            {
                fodv = Infragistics.Win.UltraWinGrid.FilterOperatorDefaultValue.NotEquals;
                fco = Infragistics.Win.UltraWinGrid.FilterComparisionOperator.NotEquals;
            }
            if (value == "StartsWith")
            {
                fodv = Infragistics.Win.UltraWinGrid.FilterOperatorDefaultValue.StartsWith;
                fco = Infragistics.Win.UltraWinGrid.FilterComparisionOperator.StartsWith;
            }
            if (value == "GreaterThanOrEqualTo")
            {
                fodv = Infragistics.Win.UltraWinGrid.FilterOperatorDefaultValue.GreaterThanOrEqualTo;
                fco = Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThanOrEqualTo;
            }
            if (value == "LessThanOrEqualTo")
            {
                fodv = Infragistics.Win.UltraWinGrid.FilterOperatorDefaultValue.LessThanOrEqualTo;
                fco = Infragistics.Win.UltraWinGrid.FilterComparisionOperator.LessThanOrEqualTo;
            }
            if (value == "LessThan")
            {
                fodv = Infragistics.Win.UltraWinGrid.FilterOperatorDefaultValue.LessThan;
                fco = Infragistics.Win.UltraWinGrid.FilterComparisionOperator.LessThan;
            }
            if (value == "Contains")
            {
                fodv = Infragistics.Win.UltraWinGrid.FilterOperatorDefaultValue.Contains;
                fco = Infragistics.Win.UltraWinGrid.FilterComparisionOperator.Contains;
            }
            if (value == "GreaterThan")
            {
                fodv = Infragistics.Win.UltraWinGrid.FilterOperatorDefaultValue.GreaterThan;
                fco = Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThan;
            }
        }

        private void LoadFilterProperties()
        {
            if (_viewItem != null)
            {
                _filterProperties = _viewItem.FilterProperties;
                if (_alertList.Grid.DisplayLayout != null && _controllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode)
                {
                    lock (_filterProperties.ColumnFilters)
                    {
                        _browseFreezeId = _filterProperties.BrowseFreeze;
                        foreach (System.Collections.Generic.KeyValuePair<string, VideoOS.RemoteClient.Plugin.Transact.Base.ColumnFilterConditions> kvp in _filterProperties.ColumnFilters)
                        {
                            _alertList.Grid.DisplayLayout.Bands[0].ColumnFilters[kvp.Value.ColumnName].FilterConditions.Clear();
                            for (int i = 0; i < kvp.Value.CompareOperator.Count; i++)
                            {
                                Infragistics.Win.UltraWinGrid.FilterOperatorDefaultValue fodv = new Infragistics.Win.UltraWinGrid.FilterOperatorDefaultValue();
                                Infragistics.Win.UltraWinGrid.FilterComparisionOperator fco = new Infragistics.Win.UltraWinGrid.FilterComparisionOperator();
                                GetFilerOperator(kvp.Value.CompareOperator[i], ref fodv, ref fco);
                                if (_alertList.Grid.DisplayLayout.Bands[0].Columns[kvp.Value.ColumnName].DataType != typeof(System.DateTime))
                                {
                                    _alertList.Grid.DisplayLayout.Rows.FilterRow.Cells[kvp.Value.ColumnName].Column.FilterOperatorDefaultValue = fodv;
                                    _alertList.Grid.DisplayLayout.Rows.FilterRow.Cells[kvp.Value.ColumnName].Value = kvp.Value.CompareValue[i];
                                    Infragistics.Win.UltraWinGrid.FilterCondition fc = new Infragistics.Win.UltraWinGrid.FilterCondition(_alertList.Grid.DisplayLayout.Bands[0].Columns[kvp.Value.ColumnName], fco, kvp.Value.CompareValue[i]);
                                    _alertList.Grid.DisplayLayout.Bands[0].ColumnFilters[kvp.Value.ColumnName].FilterConditions.Add(fc);
                                }
                                else
                                {
                                    _alertList.Grid.DisplayLayout.Rows.FilterRow.Cells[kvp.Value.ColumnName].Value = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.DropDownCustom;
                                    Infragistics.Win.UltraWinGrid.FilterCondition fc = new Infragistics.Win.UltraWinGrid.FilterCondition(_alertList.Grid.DisplayLayout.Bands[0].Columns[kvp.Value.ColumnName], fco, System.DateTime.Parse(kvp.Value.CompareValue[i]));
                                    _alertList.Grid.DisplayLayout.Bands[0].ColumnFilters[kvp.Value.ColumnName].FilterConditions.Add(fc);
                                }
                            }
                        }
                        if (_filterProperties.DateTimeFilter == VideoOS.RemoteClient.Plugin.Transact.Base.DateTimeFilterValue.Today || _filterProperties.DateTimeFilter == VideoOS.RemoteClient.Plugin.Transact.Base.DateTimeFilterValue.Weekly || _filterProperties.DateTimeFilter == VideoOS.RemoteClient.Plugin.Transact.Base.DateTimeFilterValue.All)
                        {
                            SetDateTimeDefaultFilterProperty();
                        }
                    }
                    _alertList.Grid.DisplayLayout.Bands[0].SortedColumns.Clear();
                    _saveSortingProperties = false;
                    _alertList.Grid.DisplayLayout.Bands[0].SortedColumns.Add(_filterProperties.SortColumn, _filterProperties.SortDescending);
                    _saveSortingProperties = true;
                }
            }
        }

        private void SetDateTimeDefaultFilterProperty()
        {
            if (_filterProperties.DateTimeFilter == VideoOS.RemoteClient.Plugin.Transact.Base.DateTimeFilterValue.Custom)
            {
                int columnIndex = _alertList.Grid.DisplayLayout.Bands[0].Columns["Time"].Index;
                Infragistics.Win.UltraWinGrid.UltraGridFilterCell filterCell = (Infragistics.Win.UltraWinGrid.UltraGridFilterCell)_alertList.Grid.Rows.FilterRow.Cells[columnIndex];
                filterCell.Value = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.DropDownCustom;
                filterCell.ToolTipText = (_alertList.Grid.DisplayLayout.Bands[0].ColumnFilters["Time"].ToString());
            }
            else
            {
                _alertList.Grid.DisplayLayout.Bands[0].ColumnFilters["Time"].FilterConditions.Clear();
                if (_filterProperties.DateTimeFilter == VideoOS.RemoteClient.Plugin.Transact.Base.DateTimeFilterValue.Today)
                {
                    _alertList.Grid.DisplayLayout.Bands[0].ColumnFilters["Time"].FilterConditions.Clear();
                    System.DateTime dt = (System.DateTime.Today).ToLocalTime();
                    _alertList.Grid.DisplayLayout.Bands[0].ColumnFilters["Time"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThanOrEqualTo, dt);
                    dt = new System.DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59, 999, System.DateTimeKind.Local);
                    _alertList.Grid.DisplayLayout.Bands[0].ColumnFilters["Time"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.LessThanOrEqualTo, dt);
                    int columnIndex = _alertList.Grid.DisplayLayout.Bands[0].Columns["Time"].Index;
                    Infragistics.Win.UltraWinGrid.UltraGridFilterCell filterCell = (Infragistics.Win.UltraWinGrid.UltraGridFilterCell)_alertList.Grid.Rows.FilterRow.Cells[columnIndex];
                    filterCell.Value = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.DropDownToday;
                    filterCell.ToolTipText = (_alertList.Grid.DisplayLayout.Bands[0].ColumnFilters["Time"].ToString());
                }
                else if (_filterProperties.DateTimeFilter == VideoOS.RemoteClient.Plugin.Transact.Base.DateTimeFilterValue.Weekly)
                {
                    _alertList.Grid.DisplayLayout.Bands[0].ColumnFilters["Time"].FilterConditions.Clear();
                    System.DateTime dt = (System.DateTime.Today.Subtract(System.TimeSpan.FromDays(7))).ToLocalTime();
                    _alertList.Grid.DisplayLayout.Bands[0].ColumnFilters["Time"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThanOrEqualTo, dt);
                    dt = (System.DateTime.Today).ToLocalTime();
                    dt = new System.DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59, 999, System.DateTimeKind.Local);
                    _alertList.Grid.DisplayLayout.Bands[0].ColumnFilters["Time"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.LessThanOrEqualTo, dt);
                    int columnIndex = _alertList.Grid.DisplayLayout.Bands[0].Columns["Time"].Index;
                    Infragistics.Win.UltraWinGrid.UltraGridFilterCell filterCell = (Infragistics.Win.UltraWinGrid.UltraGridFilterCell)_alertList.Grid.Rows.FilterRow.Cells[columnIndex];
                    filterCell.Value = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.DropDownWeek;
                    filterCell.ToolTipText = (_alertList.Grid.DisplayLayout.Bands[0].ColumnFilters["Time"].ToString());
                }
                else if (_filterProperties.DateTimeFilter == VideoOS.RemoteClient.Plugin.Transact.Base.DateTimeFilterValue.All)
                {
                    _alertList.Grid.DisplayLayout.Bands[0].ColumnFilters["Time"].ClearFilterConditions();
                }
            }
        }

        private void InitOrderBy()
        {
            _orderBy["Time"] = " TRANSACTION_LINES.LineTime ";
            _orderBy["Alert"] = string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'varchar(max)') ", _columnToXPath["Alert"]);
            _orderBy["Alert Type"] = string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'int') ", _columnToXPath["Alert Type"]);
            _orderBy["Source"] = string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'varchar(max)')", _columnToXPath["Source"]);
            _orderBy["Device"] = string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'varchar(max)')", _columnToXPath["Device"]);
            _orderBy["Location"] = string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'varchar(max)')", _columnToXPath["Location"]);
            _orderBy["Rule"] = string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'varchar(max)')", _columnToXPath["Rule"]);
            _orderBy["Rule Type"] = string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'varchar(max)')", _columnToXPath["Rule Type"]);
            _orderBy["Object Type"] = string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'varchar(max)')", _columnToXPath["Object Type"]);
            _orderBy["Object"] = string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'varchar(max)')", _columnToXPath["Object"]);
            _orderBy["Vendor"] = string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'varchar(max)')", _columnToXPath["Vendor"]);
            _orderBy["Transaction Line ID"] = " TRANSACTION_LINES.id ";
            _orderBy["Alert Description"] = string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'varchar(max)')", _columnToXPath["Alert Description"]);
            _orderBy["Object Confidence"] = string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'float')", _columnToXPath["Object Confidence"]);
        }

        private void SetXPath()
        {
            string nameSpace = "declare namespace ns=\"http://tempuri.org/Alert.xsd\";";
            
            _columnToXPath["Time"] = nameSpace + " (/ns:Alert/@TimeStamp)";
            _columnToXPath["Alert"] = nameSpace + " (/ns:Alert/@Name)";
            _columnToXPath["Alert Type"] = nameSpace + " (/ns:Alert/@Type)";
            _columnToXPath["Source"] = nameSpace + " (/ns:Alert/ns:Source/ns:Server/@Name)";
            _columnToXPath["Device"] = nameSpace + " (/ns:Alert/ns:Source/ns:Device/@Name)";
            _columnToXPath["Location"] = nameSpace + " (/ns:Alert/ns:Source/ns:Device/ns:Location/@Name)";
            _columnToXPath["Rule"] = nameSpace + " (/ns:Alert/ns:Rule/@Name)";
            _columnToXPath["Rule Type"] = nameSpace + " (/ns:Alert/ns:Rule/@Type)";
            _columnToXPath["Object"] = nameSpace + " (/ns:Alert/ns:Object/@Name)";
            _columnToXPath["Object Type"] = nameSpace + " (/ns:Alert/ns:Object/@Type)";
            _columnToXPath["Vendor"] = nameSpace + " (/ns:Alert/ns:Vendor/@Name)";
            _columnToXPath["Alert Description"] = nameSpace + " (/ns:Alert/ns:Description)";
            _columnToXPath["Object Confidence"] = nameSpace + " (/ns:Alert/ns:Object/@Confidence)";
        }

        private void HideFiltering()
        {
            _alertList.Grid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            _alertList.Grid.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.Default;
            _alertList.Grid.DisplayLayout.Override.RowFilterAction = Infragistics.Win.UltraWinGrid.RowFilterAction.HideFilteredOutRows;
        }

        private void ShowFiltering()
        {
            _alertList.Grid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            _alertList.Grid.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            _alertList.Grid.DisplayLayout.Override.RowFilterAction = Infragistics.Win.UltraWinGrid.RowFilterAction.HideFilteredOutRows;
            _alertList.Grid.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
            _alertList.Grid.DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.None;
            _alertList.Grid.DisplayLayout.Bands[0].Columns["Object Confidence"].FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Edit;
        }

        private void ShowSorting()
        {
            if (_alertList.Grid.DisplayLayout != null)
            {
                _alertList.Grid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.ExternalSortSingle;
            }
        }

        private void ShowScrollbar()
        {
            if (_alertList.Grid.DisplayLayout != null)
            {
                _alertList.Grid.DisplayLayout.RowScrollRegions[0].Scrollbar = Infragistics.Win.UltraWinGrid.Scrollbar.Show;
                _alertList.Grid.DisplayLayout.RowScrollRegions[0].SizingMode = Infragistics.Win.UltraWinGrid.SizingMode.Free;
            }
        }

        private void ShowGrid()
        {
            if (_alertList.Grid.Visible == false)
            {
                _alertList.Grid.Visible = true;
                _alertList.AlertListErrorLabel.Visible = false;
                if (_controllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode || _controllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.SetupMode)
                {
                    StartLive();
                }
            }
        }

        private void HideGrid()
        {
            _alertList.Grid.Visible = false;
            _alertList.AlertListErrorLabel.Text = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.TransactConnectionLostMessageText;
            _alertList.AlertListErrorLabel.Visible = true;
        }

        private void HideGridNoSource()
        {
            if (_alertList.Grid.Visible == true)
            {
                _alertList.Grid.Visible = false;
                _alertList.AlertListErrorLabel.Text = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.TransactOnSourceMessageText;
                _alertList.AlertListErrorLabel.Visible = true;
            }
        }

        private void HideColumns()
        {
            _alertList.Grid.DisplayLayout.Bands[0].Columns["Object Type"].Hidden = true;
            _alertList.Grid.DisplayLayout.Bands[0].Columns["Alert Type"].Hidden = true;
            _alertList.Grid.DisplayLayout.Bands[0].Columns["Source"].Hidden = true;
            _alertList.Grid.DisplayLayout.Bands[0].Columns["Transaction Line ID"].Hidden = true;
            _alertList.Grid.DisplayLayout.Bands[0].Columns["Transaction Line ID"].ExcludeFromColumnChooser = Infragistics.Win.UltraWinGrid.ExcludeFromColumnChooser.True;
            _alertList.Grid.DisplayLayout.Bands[0].Columns["Alert Description"].Hidden = true;
            _alertList.Grid.DisplayLayout.Bands[0].Columns["Object Confidence"].Hidden = true;
        }

        private void SetFilterDropDown()
        {
            _filterDropDown = new bool[_alertList.Grid.DisplayLayout.Bands[0].Columns.Count];
            for (int i = 0; i < _alertList.Grid.DisplayLayout.Bands[0].Columns.Count; i++)
            {
                _filterDropDown[i] = false;
            }
        }

        private void ResetFilterDropDown()
        {
            for (int i = 0; i < _alertList.DataSource.Band.Columns.Count; i++)
            {
                _filterDropDown[i] = false;
            }
        }

        private void AddWinGridControl()
        {
            _alertList.Dock = System.Windows.Forms.DockStyle.Fill;
            Controls.Add(_alertList);
            CreateTable();
            SetEqualColumnWidth();
            SetCellSelectionAction();
            SetDateTimeDisplayFormat();
            SetFilterProperties(_alertList.Grid.DisplayLayout);
            SetToolStrip();
            if (_controllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode || _controllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.SetupMode)
            {
                StartLive();
            }
        }

        private void SetToolStrip()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertContentForm));

            _pageToolStrip = new System.Windows.Forms.ToolStrip();
            //
            // _pageToolStrip
            //
            this._pageToolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._pageToolStrip.Location = new System.Drawing.Point(5, 265);
            this._pageToolStrip.Name = "_pageToolStrip";
            this._pageToolStrip.Size = new System.Drawing.Size(406, 25);
            this._pageToolStrip.TabIndex = 5;
            this._pageToolStrip.Text = "PageToolStrip";
            this._lineNumberLabel = new System.Windows.Forms.ToolStripLabel();
            this._dataPageUpButton = new System.Windows.Forms.ToolStripButton();
            this._stopLoadingDataButton = new System.Windows.Forms.ToolStripButton();
            this._loadingDataLabel = new System.Windows.Forms.ToolStripLabel();
            this._dataPageDownButton = new System.Windows.Forms.ToolStripButton();
  
            this._pageToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._dataPageUpButton,this._lineNumberLabel,
            this._dataPageDownButton, this._stopLoadingDataButton, this._loadingDataLabel});

            // 
            // _dataPageUpButton
            // 
            this._dataPageUpButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._dataPageUpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._dataPageUpButton.Image = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.nextpage_button;
            this._dataPageUpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._dataPageUpButton.Name = "NextButton";
            this._dataPageUpButton.Size = new System.Drawing.Size(23, 22);
            this._dataPageUpButton.Click +=new System.EventHandler(_dataPageUpButton_Click);
            this._dataPageUpButton.Text = "Next";
            // 
            // _lineNumberLabel
            // 
            this._lineNumberLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._lineNumberLabel.Name = "toolStripLabel1";
            this._lineNumberLabel.Size = new System.Drawing.Size(42, 22);
            this._lineNumberLabel.Text = "0 - 100";

            // 
            // _dataPageDownButton
            // 
            this._dataPageDownButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._dataPageDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._dataPageDownButton.Image = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.previouspage_button;
            this._dataPageDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._dataPageDownButton.Name = "PreviousButton";
            this._dataPageDownButton.Size = new System.Drawing.Size(23, 22);
            this._dataPageDownButton.Click +=new System.EventHandler(_dataPageDownButton_Click);
            this._dataPageDownButton.Text = "Previous";
                        
            //
            // _stopLoadingDataButton
            //
            this._stopLoadingDataButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._stopLoadingDataButton.Image = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.stop_loading_button;
            this._stopLoadingDataButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._stopLoadingDataButton.Name = "StopLoadingButton";
            this._stopLoadingDataButton.Size = new System.Drawing.Size(23, 22);
            this._stopLoadingDataButton.Text = "Stop loading";
            this._stopLoadingDataButton.Click +=new System.EventHandler(_stopLoadingDataButton_Click);
            this._stopLoadingDataButton.Visible = false;

            //
            // _loadingDataLabel
            //
            this._loadingDataLabel.Name = "LoadingLabel";
            this._loadingDataLabel.Size = new System.Drawing.Size(59, 22);
            this._loadingDataLabel.Text = "Loading...";
            this._loadingDataLabel.Visible = false;
            
            // 
            // PageToolStrip
            // 
            Controls.Add(_pageToolStrip);
        }
        
        private void SetCellSelectionAction()
        {
            foreach (Infragistics.Win.UltraWinGrid.UltraGridColumn column in _alertList.Grid.DisplayLayout.Bands[0].Columns)
            {
                column.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            }
        }

        private void SetDateTimeDisplayFormat()
        {
            if (_alertList.Grid.DisplayLayout != null)
            {
                _alertList.Grid.DisplayLayout.Bands[0].Columns["Time"].Format = "yyyy-MM-dd HH:mm:ss";
            }
        }

        private void CreateTable()
        {
            _dataTable = new System.Data.DataTable(VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.TableNameText);
            AddColumns(_dataTable);
            _alertList.Grid.DataSource = _dataTable;
            _alertList.Grid.DisplayLayout.Bands[0].Columns[0].Header.Caption = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.TableColumnTimeStampText;
            _alertList.Grid.DisplayLayout.Bands[0].Columns[1].Header.Caption = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.TableColumnAlertText;
            _alertList.Grid.DisplayLayout.Bands[0].Columns[2].Header.Caption = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.TableColumnAlertTypeText;
            _alertList.Grid.DisplayLayout.Bands[0].Columns[3].Header.Caption = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.TableColumnSourceText;
            _alertList.Grid.DisplayLayout.Bands[0].Columns[4].Header.Caption = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.TableColumnDeviceText;
            _alertList.Grid.DisplayLayout.Bands[0].Columns[5].Header.Caption = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.TableColumnLocationText;
            _alertList.Grid.DisplayLayout.Bands[0].Columns[6].Header.Caption = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.TableColumnRuleText;
            _alertList.Grid.DisplayLayout.Bands[0].Columns[7].Header.Caption = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.TableColumnRuleTypeText;
            _alertList.Grid.DisplayLayout.Bands[0].Columns[8].Header.Caption = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.TableColumnObjectText;
            _alertList.Grid.DisplayLayout.Bands[0].Columns[9].Header.Caption = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.TableColumnObjectTypeText;
            _alertList.Grid.DisplayLayout.Bands[0].Columns[10].Header.Caption = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.TableColumnAlertDescriptionText;
            _alertList.Grid.DisplayLayout.Bands[0].Columns[11].Header.Caption = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.TableColumnObjectConfidenceText;
            _alertList.Grid.DisplayLayout.Bands[0].Columns[12].Header.Caption = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.TableColumnVendorText;
            _alertList.Grid.DisplayLayout.Bands[0].Columns[13].Header.Caption = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.TableColumnTransactionLineIDText;
        }

        private void AddColumns(System.Data.DataTable dt)
        {
            dt.Columns.Add("Time", typeof(System.DateTime));
            dt.Columns.Add("Alert", typeof(string));
            dt.Columns.Add("Alert Type", typeof(int));
            dt.Columns.Add("Source", typeof(string));
            dt.Columns.Add("Device", typeof(string));
            dt.Columns.Add("Location", typeof(string));
            dt.Columns.Add("Rule", typeof(string));
            dt.Columns.Add("Rule Type", typeof(string));
            dt.Columns.Add("Object", typeof(string));
            dt.Columns.Add("Object Type", typeof(string));
            dt.Columns.Add("Alert Description", typeof(string));
            dt.Columns.Add("Object Confidence", typeof(double));
            dt.Columns.Add("Vendor", typeof(string));
            dt.Columns.Add("Transaction Line ID", typeof(int));
            foreach (System.Data.DataColumn column in dt.Columns)
            {
                column.ReadOnly = true;
            }
            SetScrollStyle();
        }

        private void SetColumnProperties()
        {
            _settingColumnProperties = true;
            if ((_viewItem != null) && (_viewItem.ColumnProperties != null) 
                && (_alertList.Grid.DisplayLayout != null) && _viewItem.ColumnProperties.VisiblePosition.Count == _alertList.Grid.DisplayLayout.Bands[0].Columns.Count)
            {
                foreach (System.Collections.Generic.KeyValuePair<string,int> kvp in _viewItem.ColumnProperties.VisiblePosition)
                {
                    _alertList.Grid.DisplayLayout.Bands[0].Columns[kvp.Key].Hidden = _viewItem.ColumnProperties.Visible[kvp.Key];
                    _alertList.Grid.DisplayLayout.Bands[0].Columns[kvp.Key].Header.VisiblePosition = kvp.Value;
                    _alertList.Grid.DisplayLayout.Bands[0].Columns[kvp.Key].Width = _viewItem.ColumnProperties.ColumnWidth[kvp.Key];
                }
            }            
            _settingColumnProperties = false;
        }

        /// <summary>
        /// Set up the UltraWinGrid for Property Filtering
        /// </summary>
        /// <param name="layout"></param>
        private void SetFilterProperties(Infragistics.Win.UltraWinGrid.UltraGridLayout layout)
        {
            /* Set when the grid applies a change to a filter */
            layout.Override.FilterEvaluationTrigger = Infragistics.Win.UltraWinGrid.FilterEvaluationTrigger.OnLeaveCell;
            
            /* Set which operators the operator drop-down menus on the filter interface offer */
            layout.Bands[0].Columns[0].FilterOperatorDropDownItems = Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.All | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.StartsWith;
            layout.Bands[0].Columns[1].FilterOperatorDropDownItems = Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Equals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.NotEquals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.StartsWith | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Contains;
            layout.Bands[0].Columns[2].FilterOperatorDropDownItems = Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Equals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.NotEquals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.StartsWith | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Contains;
            layout.Bands[0].Columns[3].FilterOperatorDropDownItems = Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Equals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.NotEquals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.StartsWith | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Contains;
            layout.Bands[0].Columns[4].FilterOperatorDropDownItems = Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Equals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.NotEquals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.StartsWith | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Contains;
            layout.Bands[0].Columns[5].FilterOperatorDropDownItems = Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Equals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.NotEquals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.StartsWith | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Contains;
            layout.Bands[0].Columns[6].FilterOperatorDropDownItems = Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Equals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.NotEquals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.StartsWith | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Contains;
            layout.Bands[0].Columns[7].FilterOperatorDropDownItems = Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Equals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.NotEquals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.StartsWith | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Contains;
            layout.Bands[0].Columns[8].FilterOperatorDropDownItems = Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Equals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.NotEquals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.StartsWith | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Contains;
            layout.Bands[0].Columns[9].FilterOperatorDropDownItems = Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Equals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.NotEquals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.StartsWith | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Contains;
            layout.Bands[0].Columns[10].FilterOperatorDropDownItems = Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Equals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.NotEquals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.StartsWith | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Contains;
            layout.Bands[0].Columns[11].FilterOperatorDropDownItems = Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.StartsWith | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.GreaterThan;
            layout.Bands[0].Columns[11].FilterOperatorDefaultValue = Infragistics.Win.UltraWinGrid.FilterOperatorDefaultValue.GreaterThan;
            layout.Bands[0].Columns[12].FilterOperatorDropDownItems = Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Equals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.NotEquals | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.StartsWith | Infragistics.Win.UltraWinGrid.FilterOperatorDropDownItems.Contains;

            /* Turn off the clearing filter UI */
            layout.Bands[0].Columns[0].FilterClearButtonVisible = Infragistics.Win.DefaultableBoolean.False;

            /* A custom filter drop down must be used for date columns */
            layout.Bands[0].Columns[0].FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Combo;
            layout.Bands[0].Columns[1].FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Edit;
            layout.Bands[0].Columns[2].FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Edit;
            layout.Bands[0].Columns[3].FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Edit;
            layout.Bands[0].Columns[4].FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Edit;
            layout.Bands[0].Columns[5].FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Edit;
            layout.Bands[0].Columns[6].FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Edit;
            layout.Bands[0].Columns[7].FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Edit;
            layout.Bands[0].Columns[8].FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Edit;
            layout.Bands[0].Columns[9].FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Edit;
            layout.Bands[0].Columns[10].FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Edit;
            layout.Bands[0].Columns[11].FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Edit;
            layout.Bands[0].Columns[11].FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Edit;
            layout.Bands[0].Columns[12].FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Edit;

            layout.Bands[0].Columns[0].FilterOperatorLocation = Infragistics.Win.UltraWinGrid.FilterOperatorLocation.WithOperand;

            layout.Override.FilterOperatorDefaultValue = Infragistics.Win.UltraWinGrid.FilterOperatorDefaultValue.StartsWith;

            layout.LoadStyle = Infragistics.Win.UltraWinGrid.LoadStyle.LoadOnDemand;
            layout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.Vertical;
            layout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            layout.ScrollBarLook.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.WindowsVista;
            layout.ScrollBarLook.Appearance.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            layout.ScrollBarLook.Appearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            layout.ScrollBarLook.ButtonAppearance.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            layout.PriorityScrolling = true;

            layout.Bands[0].Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.ExternalSortSingle;
        }


        private void SetScrollStyle()
        {
            _alertList.Grid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Deferred;
            _alertList.Grid.DisplayLayout.Override.TipStyleScroll = Infragistics.Win.UltraWinGrid.TipStyle.Show;
        }

        private void SetEqualColumnWidth()
        {
            _alertList.Grid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
        }

        private void HideHighlightedRowColor()
        {
            if (_alertList.Grid.DisplayLayout != null)
            {
                _alertList.Grid.DisplayLayout.Appearances.Clear();
                _alertList.Grid.DisplayLayout.Appearances.Add("HideHighlighted");
                _alertList.Grid.DisplayLayout.Appearances["HideHighlighted"].BackColor = System.Drawing.Color.White;
                _alertList.Grid.DisplayLayout.Override.ActiveRowAppearance = _alertList.Grid.DisplayLayout.Appearances["HideHighlighted"];
            }
        }

        private void ShowHighlightedRowColor()
        {
            if (_alertList.Grid.DisplayLayout != null)
            {
                _alertList.Grid.DisplayLayout.Appearances.Clear();
                _alertList.Grid.DisplayLayout.Appearances.Add("ShowHighlighted");
                _alertList.Grid.DisplayLayout.Appearances.Add("ShowActiveFilterRow");
                _alertList.Grid.DisplayLayout.Appearances.Add("ShowCurrentLineRow");
                _alertList.Grid.DisplayLayout.Appearances["ShowHighlighted"].BackColor = System.Drawing.Color.FromArgb(0xFF, 0xBE, 0xBE, 0xBE);
                _alertList.Grid.DisplayLayout.Appearances["ShowActiveFilterRow"].BackColor = System.Drawing.Color.FromArgb(0xFF, 0xFF, 0xFF, 0x00);
                _alertList.Grid.DisplayLayout.Appearances["ShowCurrentLineRow"].BackColor = System.Drawing.Color.FromArgb(0xFF, 0xFF, 0x00, 0xFF);
                _alertList.Grid.DisplayLayout.Override.ActiveRowAppearance = _alertList.Grid.DisplayLayout.Appearances["ShowHighlighted"];
            }
        }

        protected void StartLive()
        {
            _pageToolStrip.Hide();
            _alertList.Grid.KeyActionMappings.Clear();
            if (_cacheController != null)
            {
                _cacheController.Filtering = false;
                setOrderBy("", Infragistics.Win.UltraWinGrid.SortIndicator.None);
                _cacheController.goLive();
            }
            SelectTopRow();
            SortDataOnTime();
            if (_alertList.Grid.DisplayLayout != null)
            {
                _alertList.Grid.DisplayLayout.RowScrollRegions[0].Scrollbar = Infragistics.Win.UltraWinGrid.Scrollbar.Hide;
                HideFiltering();
                _alertList.Grid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
                _alertList.Grid.DisplayLayout.Bands[0].Columns[0].Header.Column.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.None;

            }
            UpdateCameraToTopRow();
            UpdateAlertImage();
            HideHighlightedRowColor();
        }

        private void SelectTopRow()
        {
            if (_alertList.Grid.Rows != null && _alertList.Grid.Rows.Count > 0)
            {
                if (_alertList.Grid.ActiveRow != null)
                {
                    _alertList.Grid.ActiveRow.Activated = false;
                }
                _alertList.Grid.Rows[0].Selected = true;
                if (_alertList.Grid.ActiveRowScrollRegion.ScrollPosition != 0)
                {
                    _alertList.Grid.ActiveRowScrollRegion.Scroll(Infragistics.Win.UltraWinGrid.RowScrollAction.First);
                }
            }
        }

        public System.Guid GetGuid(string imageServer, string deviceName)
        {
            System.Guid guid = System.Guid.Empty;
            System.Net.IPAddress[] addresses = System.Net.Dns.GetHostAddresses(imageServer);
            if (!_cameraGuids.TryGetValue(imageServer + "." + deviceName, out guid))
            {
                foreach (VideoOS.Shared.ServerAPI.Recorder recorder in _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.Recorders)
                {
                    foreach (System.Net.IPAddress address in addresses)
                    {
                        if (recorder.HostName == address.ToString())
                        {
                            foreach (VideoOS.Shared.ServerAPI.Camera c in recorder.Cameras)
                            {
                                if (c.Name == deviceName)
                                {
                                    guid = c.DeviceId;
                                    _cameraGuids.Add(imageServer + "." + c.Name, c.DeviceId);
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            return guid;
        }

        private void filterRow(bool save)
        {
            _saveFilterProperties = save;
            Infragistics.Win.UltraWinGrid.FilterRowEventArgs e = new Infragistics.Win.UltraWinGrid.FilterRowEventArgs(_alertList.Grid.DisplayLayout.Rows.FilterRow, false);
            _ultraGrid_FilterRow(this, e);
            _saveFilterProperties = true;
        }

        private void UpdateBrowseFreeze()
        {
            if (_cacheController != null)
            {
                _browseFreezeId = _cacheController.GetNewLineId();
                _viewItem.FilterProperties.BrowseFreeze = _browseFreezeId;
            }
        }

        protected void StartReload()
        {
            SetColumnProperties();
            if (_controllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode)
            {
                StartBrowse();
            }
        }

        protected void StartBrowse()
        {
            _pageToolStrip.Show();
            _alertList.Grid.KeyActionMappings.Reset();
            if (_cacheController != null)
            {
                UpdateBrowseFreeze();
                _cacheController.Filtering = true;
            }
            if (_alertList != null && _alertList.Grid != null && _alertList.Grid.Rows != null)
            {
                if (_viewItem != null)
                {
                    LoadFilterProperties();
                }
                ShowScrollbar();
                ShowFiltering();
                ShowSorting();
            }
            UpdateActiveRow();
            ResetFilterDropDown();
            ShowHighlightedRowColor();
        }

        private void UpdateCamera()
        {
            if (_alertList.Grid.ActiveRow != null)
            {
                try
                {
                    System.Guid guid = new System.Guid();
                    if (_alertList.Grid.ActiveRow.Cells["Transaction Line ID"].Value != null)
                    {
                        int lineId = ((int)(_alertList.Grid.ActiveRow.Cells["Transaction Line ID"].Value));
                        VideoOS.RemoteClient.Plugin.Transact.Base.AlertLine alertLine = _cacheController.Cache.GetAlertLine(lineId);
                        if (alertLine != null && alertLine.Alert != null && alertLine.Alert.Source != null && alertLine.Alert.Source.Device != null)
                        {
                            guid = new System.Guid(alertLine.Alert.Source.Device.GUID);
                        }
                    }
                    if (System.Guid.Empty != guid)
                    {
                        VideoOS.RemoteClient.Application.Actions.ActionsManager.Invoke(typeof(VideoOS.RemoteClient.Application.Actions.SetCameraViewItemCameraAction), 0, guid.ToString());
                    }
                }
                catch
                {
                }
            }
        }

        protected void StartSetup()
        {
            StartLive();
        }

        public void SetViewItem(VideoOS.RemoteClient.Plugin.Transact.Base.TransactViewItem viewItem)
        {
            _viewItem = viewItem;
        }

        public void SetCacheController(VideoOS.RemoteClient.Plugin.Transact.Base.CacheControl cacheControl)
        {
            _cacheController = cacheControl;
            _cacheController.NewDataEvent += _cacheController_NewDataEvent;
            _cacheController.ShowErrorImage += _cacheController_ShowErrorImage;
            _cacheController.NoServerEvent += _cacheController_NoServerEvent;
            _cacheController.NoSourceEvent += _cacheController_NoSourceEvent;
            _cacheController.ServerEvent += _cacheController_ServerEvent;
            _cacheController.ReloadBrowseModeEvent += _cacheController_ReloadBrowseModeEvent;
            _cacheController.ReloadEvent += _cacheController_ReloadEvent;
            _cacheController.StartLoadingDataEvent += _cacheController_StartLoadingDataEvent;
            _cacheController.StopLoadingDataEvent += _cacheController_StopLoadingDataEvent;

            LoadData();
        }

        protected virtual void FireUpdatePropertiesEvent()
        {
            if (UpdatePropertiesEvent != null)
            {
                UpdatePropertiesEvent(this, new System.EventArgs());
            }
        }

        private void LoadData()
        {
            if (_controllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode)
            {
                StartBrowse();
            }
        }

        private void UpdateCameraToTopRow()
        {
            try
            {
                if (_alertList.Grid.Rows != null && _alertList.Grid.Rows.Count > 0)
                {
                    System.Guid guid = new System.Guid();
                    object lineIdObject = _alertList.Grid.Rows[0].Cells["Transaction Line ID"].Value;
                    if (lineIdObject != null)
                    {
                        int lineId = (int)(lineIdObject);
                        VideoOS.RemoteClient.Plugin.Transact.Base.AlertLine alertLine = _cacheController.Cache.GetAlertLine(lineId);
                        if (alertLine != null && alertLine.Alert != null && alertLine.Alert.Source != null && alertLine.Alert.Source.Device != null)
                        {
                            try
                            {
                                guid = new System.Guid(alertLine.Alert.Source.Device.GUID);
                            }
                            catch (System.FormatException)
                            {
                            }
                        }
                    }
                    if (System.Guid.Empty != guid)
                    {
                        VideoOS.RemoteClient.Application.Actions.ActionsManager.Invoke(typeof(VideoOS.RemoteClient.Application.Actions.SetCameraViewItemCameraAction), 0, guid.ToString());
                    }
                }
            }
            catch
            {
            }
        }

        private void UpdateAlertImage()
        {
            try
            {
                if (_controllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode)
                {
                    if (_cacheController.Cache.AlertLines.Count > _cacheController.Cache.CurrentLine && _cacheController.Cache.CurrentLine >= 0)
                    {
                        int lineId = _cacheController.Cache.AlertLines[_cacheController.Cache.CurrentLine].LineId;
                        VideoOS.Common.AlertAPI.Alert alert = _cacheController.Cache.AlertLines[_cacheController.Cache.CurrentLine].Alert;
                        if (alert != null)
                        {
                            VideoOS.RemoteClient.Plugin.Alert.UpdateHelper.GetInstance().FireUpdateAlertImageEvent(lineId, alert);
                        }
                    }
                }
                else
                {
                    if (_alertList.Grid.Rows.Count > 0)
                    {
                        object lineIdObject = _alertList.Grid.Rows[0].Cells["Transaction Line ID"].Value;
                        if (lineIdObject != null)
                        {
                            VideoOS.RemoteClient.Plugin.Transact.Base.AlertLine alertLine = _cacheController.Cache.GetAlertLine((int)lineIdObject);
                            if (alertLine != null && alertLine.Alert != null)
                            {
                                VideoOS.RemoteClient.Plugin.Alert.UpdateHelper.GetInstance().FireUpdateAlertImageEvent((int)(_alertList.Grid.Rows[0].Cells["Transaction Line ID"].Value), alertLine.Alert);
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        private void UpdatePageButtons()
        {
            if (_cacheController.Cache.CurrentPage != 0)
            {
                _dataPageDownButton.Enabled = true;
            }
            else
            {
                _dataPageDownButton.Enabled = false;
            }
            if (_cacheController.Cache.AlertLines.Count != _cacheController.PageSize)
            {
                _dataPageUpButton.Enabled = false;
            }
            else
            {
                _dataPageUpButton.Enabled = true;
            }
            int startValue = _cacheController.Cache.CurrentPage * _cacheController.PageSize;
            int endValue = startValue + _cacheController.Cache.AlertLines.Count;
            if (_cacheController.Cache.AlertLines.Count > 0)
            {
                startValue = startValue + 1;
            }
            _lineNumberLabel.Text = startValue + " - " + endValue;
        }

        private void GotNewData(bool newCache)
        {
            if (newCache)
            {
                _alertList.Grid.Refresh();
                UpdatePageButtons();
            }
            if (_cacheControllerSize != _cacheController.Cache.AlertLines.Count)
            {
                _cacheControllerSize = _cacheController.Cache.AlertLines.Count;
                _alertList.DataSource.Rows.SetCount(_cacheController.Cache.AlertLines.Count);
            }
            else if (_currentLine != _cacheController.Cache.CurrentLine && _cacheController.Cache.CurrentLine >= 0)
            {
                _currentLine = _cacheController.Cache.CurrentLine;
                if (CurrentLineChanged != null)
                {
                    CurrentLineChanged(this, null);
                }
            }
            if (_controllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode || _controllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.SetupMode)
            {
                if (_cacheController.Cache.AlertLines.Count > 0 && _cacheController.Cache.AlertLines.Count > _cacheController.Cache.CurrentLine && _cacheController.Cache.CurrentLine >= 0)
                {
                    int lineId = _cacheController.Cache.AlertLines[_cacheController.Cache.CurrentLine].TransactionId;
                    if (lineId != _lastTransactionId)
                    {
                        _lastTransactionId = lineId;
                        UpdateActiveRow();
                    }
                }
            }
        }

        private void UpdateActiveRow()
        {
            if (_alertList.Grid.Rows != null && _alertList.Grid.Rows.Count > 0 && _alertList.Grid.Rows.Count> _currentLine && _currentLine >= 0)
            {
                Infragistics.Win.UltraWinGrid.UltraGridRow row = _alertList.Grid.Rows[_currentLine];
                _alertList.Grid.ActiveRow = row;
                _alertList.Grid.Invalidate();
                UpdateCamera();
                UpdateAlertImage();
            }
        }

        private void SortDataOnTime()
        {
            if (_alertList.Grid.DisplayLayout != null)
            {
                _alertList.Grid.DisplayLayout.Bands[0].SortedColumns.Clear();
                _alertList.Grid.DisplayLayout.Bands[0].SortedColumns.Add("Time", true);
            }
        }

        private void escapeString(ref string value)
        {
            value = value.Replace("/", "//");
            value = value.Replace("%", "/%");
            value = value.Replace("[", "/[");
            value = value.Replace("]", "/]");
            value = value.Replace("^", "/^");
        }

        private void addFilterCondition(string compareValue, string comparisionOperator, string column, ref string condition)
        {
            string columnType = _alertList.Grid.DisplayLayout.Bands[0].Columns[column].DataType.Name;
            if (compareValue != null)
            {
                compareValue = compareValue.Replace("'", "''");
            }
            string previousCondition = condition;
            if (condition != "")
            {
                condition += " AND ";
            }
            if (comparisionOperator == "Like")
            {
                if (columnType == "String")
                {
                    escapeString(ref compareValue);
                    condition += string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'varchar(max)') LIKE '%{1}%' ESCAPE '/' ", _columnToXPath[column], compareValue);
                }
                else if (columnType == "UInt32")
                {
                    condition += string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'int') LIKE '%{1}%' ", _columnToXPath[column], compareValue);
                }
            }
            else if (comparisionOperator == "StartsWith")
            {
                if (columnType == "String")
                {
                    escapeString(ref compareValue);
                    condition += string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'varchar(max)') LIKE '{1}%' ESCAPE '/' ", _columnToXPath[column], compareValue);
                }
                else if (columnType == "UInt32")
                {
                    condition += string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'int') LIKE '{1}%' ", _columnToXPath[column], compareValue);
                }
                else if (columnType == "DateTime")
                {
                    System.DateTime tmp;
                    if (!System.DateTime.TryParse(compareValue, out tmp))
                    {
                        compareValue = "00-00-0000";
                    }
                    string[] date = compareValue.Split('-');
                    condition += string.Format(" datepart(year,TRANSACTION_LINES.LineTime) = '{0}' AND datepart(month,TRANSACTION_LINES.LineTime) = '{1}' AND datepart(day,TRANSACTION_LINES.LineTime) = '{2}' ", date[2], date[1], date[0]);
                }
            }
            else if (comparisionOperator == "Equals")
            {
                if (columnType == "String")
                {
                    condition += string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'varchar(max)') = '{1}' ", _columnToXPath[column], compareValue);
                }
                else if (columnType == "UInt32")
                {
                    condition += string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'int') = '{1}' ", _columnToXPath[column], compareValue);
                }
            }
            else if (comparisionOperator == "NotEquals")
            {
                if (columnType == "String")
                {
                    condition += string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'varchar(max)') != '{1}' ", _columnToXPath[column], compareValue);
                }
                else if (columnType == "UInt32")
                {
                    condition += string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'int') != '{1}' ", _columnToXPath[column], compareValue);
                }
                else if (columnType == "DateTime")
                {
                    string[] date = compareValue.Split('-');
                    condition += string.Format(" datepart(year,TRANSACTION_LINES.LineTime) != '{0}' AND datepart(month,TRANSACTION_LINES.LineTime) != '{1}' AND datepart(day,TRANSACTION_LINES.LineTime) != '{2}' ", date[2], date[1], date[0]);
                }
            }
            else if (comparisionOperator == "GreaterThanOrEqualTo")
            {
                if (columnType == "DateTime")
                {
                    condition += string.Format(" TRANSACTION_LINES.LineTime >= '{0}' ", compareValue);
                }
            }
            else if (comparisionOperator == "LessThanOrEqualTo")
            {
                if (columnType == "DateTime")
                {
                    condition += string.Format(" TRANSACTION_LINES.LineTime <= '{0}' ", compareValue);
                }
            }
            else if (comparisionOperator == "GreaterThan")
            {
                if (columnType == "Double")
                {
                    condition += string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'float') > '{1}' ", _columnToXPath[column], compareValue);
                }
            }
            else if (comparisionOperator == "LessThan")
            {
                if (columnType == "Double")
                {
                    condition += string.Format(" GenericXmlInfo.Xml.value(' {0}[1]', 'float') < '{1}' ", _columnToXPath[column], compareValue);
                }
            }
            if (condition == previousCondition + " AND ")
            {
                condition = previousCondition;
            }
        }

        private void Grid_BeforeColumnChooserDisplayed(object sender, Infragistics.Win.UltraWinGrid.BeforeColumnChooserDisplayedEventArgs e)
        {
            if (e.Dialog.Visible == true)
            {
                e.Dialog.Close();
                e.Dialog.Dispose();
                e.Cancel = true;
                return;
            }
            if (_alertList != null)
            {
                System.Drawing.Point location = _alertList.PointToScreen(_alertList.Location);
                location.Y = location.Y + 25;
                e.Dialog.Location = location;
                e.Dialog.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            }
        }

        private void _cacheController_ShowErrorImage(object sender, System.EventArgs e)
        {
            VideoOS.RemoteClient.Plugin.Alert.UpdateHelper.GetInstance().FireUpdateAlertImageEvent(-1, null);
        }

        private void Grid_DoubleClickRow(object sender, Infragistics.Win.UltraWinGrid.DoubleClickRowEventArgs e)
        {
            if (e.Row.IsFilterRow == false)
            {
                FireDoubleClickEvent(e);
            }
        }

        private void ApplicationController_KeyDownEvent(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return && _controllerManager.ApplicationController != null && _controllerManager.ApplicationController.SelectedViewItem != null && _controllerManager.ApplicationController.SelectedViewItem.GetType() == typeof(VideoOS.RemoteClient.Plugin.Transact.Base.TransactViewItem))
            {
                if (_alertList != null && _alertList.Grid != null && _alertList.Grid.ActiveCell != null && _alertList.Grid.ActiveCell.IsFilterRowCell == true)
                {
                    ((VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController)_controllerManager.ApplicationController).ToggleViewItemMaximizedStateRequest(_controllerManager.ApplicationController.SelectedViewItem);
                    filterRow(true);
                }
            }
        }

        private void DataSource_CellDataRequested(object sender, Infragistics.Win.UltraWinDataSource.CellDataRequestedEventArgs e)
        {
            if (_cacheController.Cache != null && e.Row.Index - _cacheController.Cache.CacheStart >= 0 && e.Row.Index - _cacheController.Cache.CacheStart < _cacheController.Cache.AlertLines.Count)
            {
                if (_updateActiveRow && _alertList != null && _alertList.Grid != null && _alertList.Grid.Rows != null && _alertList.Grid.Rows.Count > 0)
                {
                    _updateActiveRow = false;
                    UpdateActiveRow();
                }
                VideoOS.RemoteClient.Plugin.Transact.Base.AlertLine currentLine = _cacheController.Cache.AlertLines[e.Row.Index - _cacheController.Cache.CacheStart];
                switch (e.Column.Key)
                {
                    case "Time":
                        {
                            e.Data = currentLine.TimeStamp.ToLocalTime();
                            break;
                        }
                    case "Alert":
                        {
                            e.Data = currentLine.Alert.Name;
                            break;
                        }
                    case "Alert Type":
                        {
                            if (currentLine.Alert.TypeSpecified)
                            {
                                e.Data = currentLine.Alert.Type;
                            }
                            break;
                        }
                    case "Alert Description":
                        {
                            if (currentLine.Alert.Description != null)
                            { 
                                e.Data = currentLine.Alert.Description;
                            }
                            break;
                        }
                    case "Source":
                        {
                            if (currentLine.Alert.Source != null && currentLine.Alert.Source.Server != null)
                            {
                                e.Data = currentLine.Alert.Source.Server.Name;
                            }
                            break;
                        }
                    case "Device":
                        {
                            if (currentLine.Alert.Source != null && currentLine.Alert.Source.Device != null)
                            {
                                e.Data = currentLine.Alert.Source.Device.Name;
                            }
                            break;
                        }
                    case "Location":
                        {
                            if (currentLine.Alert.Source != null && currentLine.Alert.Source.Device != null && currentLine.Alert.Source.Device.Location != null)
                            {
                                e.Data = currentLine.Alert.Source.Device.Location.Name;
                            }
                            break;
                        }
                    case "Rule":
                        {
                            if (currentLine.Alert.Rule != null)
                            {
                                e.Data = currentLine.Alert.Rule.Name;
                            }
                            break;
                        }
                    case "Rule Type":
                        {
                            if (currentLine.Alert.Rule != null && currentLine.Alert.Rule.Type != null)
                            {
                                e.Data = currentLine.Alert.Rule.Type;
                            }
                            break;
                        }
                    case "Object Type":
                        {
                            if (currentLine.Alert.Object != null && currentLine.Alert.Object[0] != null && currentLine.Alert.Object[0].Type != null)
                            {
                                e.Data = currentLine.Alert.Object[0].Type;
                            }
                            break;
                        }
                    case "Object": 
                        {
                            if (currentLine.Alert.Object != null && currentLine.Alert.Object[0] != null)
                            {
                                e.Data = currentLine.Alert.Object[0].Name;
                            }
                            break;
                        }
                    case "Vendor": 
                        {
                            if (currentLine.Alert.Vendor != null)
                            {
                                e.Data = currentLine.Alert.Vendor.Name;
                            }
                            break;
                        }
                    case "Transaction Line ID":
                        {
                            e.Data = currentLine.LineId;
                            break;
                        }
                    case "Object Confidence":
                        {
                            if (currentLine.Alert.Object != null && currentLine.Alert.Object[0] != null && currentLine.Alert.Object[0].ConfidenceSpecified)
                            {
                                e.Data = currentLine.Alert.Object[0].Confidence;
                            }
                            break;
                        }
                }
            }
            e.CacheData = false;
        }

        private void ApplicationController_ApplicationModeChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeChangedEventArgs e)
        {
            switch (e.ApplicationMode)
            {
                case VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode:
                    {
                        StartLive();
                        break;
                    }
                case VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode:
                    {
                        StartBrowse();
                        break;
                    }
                case VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.SetupMode:
                    {
                        StartSetup();
                        break;
                    }
            }
        }

        private void _alertList_RowSelected(object sender, AlertList.RowSelectedEventArgs e)
        {
            if (_controllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode || _initializing == true)
            {
                if (_controllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode && e.Index >= 0)
                {
                    ShowHighlightedRowColor();
                    _cacheController.updateCurrentLine(e.Index - _cacheController.Cache.CacheStart);
                    UpdateCamera();
                    _initializing = false;
                }
            }
        }

        private bool isVisibleOnScreen(Infragistics.Win.UltraWinGrid.UltraGridRow row, Infragistics.Win.UltraWinGrid.RowScrollRegion sr)
        {
            for (int i = 0; i < sr.VisibleRows.Count; i++)
            {
                Infragistics.Win.UltraWinGrid.VisibleRow vr = sr.VisibleRows[i];
                Infragistics.Win.UltraWinGrid.UltraGridRow r = vr.Row;
                if ((row != null) && (r == row) && (row.GetUIElement(sr) != null))
                {
                    return true;
                }
            }
            return false;
        }

        private void AlertContentForm_CurrentLineChanged(object sender, System.EventArgs e)
        {
            if (_alertList.Grid.ActiveRow != null)
            {
                _alertList.Grid.ActiveRow.Activated = false;
            }
            _alertList.Grid.Selected.Rows.Clear();
            if (_alertList.Grid.Rows != null)
            {
                if (_currentLine >= 0 && _currentLine < _alertList.Grid.Rows.Count && _alertList.Grid.Rows.Count > 0)
                {
                    Infragistics.Win.UltraWinGrid.UltraGridRow row = _alertList.Grid.Rows[_currentLine];
                    _alertList.Grid.ActiveRow = row;
                }
                UpdateAlertImage();
                UpdateCamera();
            }
        }

        private delegate void StartLoadingDataDelegate();

        private void StartLoadingData()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new StartLoadingDataDelegate(StartLoadingData));
                return;
            }
            _loadingDataLabel.Visible = true;
            _stopLoadingDataButton.Visible = true;
        }

        private delegate void StopLoadingDataDelegate();

        private void StopLoadingData()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new StopLoadingDataDelegate(StopLoadingData));
                return;
            }
            _loadingDataLabel.Visible = false;
            _stopLoadingDataButton.Visible = false;
            UpdatePageButtons();
        }

        private void _stopLoadingDataButton_Click(object sender, System.EventArgs e)
        {
            _cacheController.StopDataLoad();
        }

        private void _cacheController_StopLoadingDataEvent(object sender, System.EventArgs e)
        {
            StopLoadingData();
        }

        private void _cacheController_StartLoadingDataEvent(object sender, System.EventArgs e)
        {
            StartLoadingData();
        }

        private void _cacheController_NewDataEvent(object sender, VideoOS.RemoteClient.Plugin.Transact.Base.NewDataEventArgs e)
        {
            _synchronizationContext.Post(new System.Threading.SendOrPostCallback(delegate { GotNewData(e.NewCache); }), null);
        }

        private void _cacheController_ServerEvent(object sender, System.EventArgs e)
        {
            _synchronizationContext.Post(new System.Threading.SendOrPostCallback(delegate { ShowGrid(); }), null);
        }

        private void _cacheController_NoServerEvent(object sender, System.EventArgs e)
        {
            _synchronizationContext.Post(new System.Threading.SendOrPostCallback(delegate { HideGrid(); }), null);
        }

        private void _cacheController_NoSourceEvent(object sender, System.EventArgs e)
        {
            _synchronizationContext.Post(new System.Threading.SendOrPostCallback(delegate { HideGridNoSource(); }), null);
        }

        private void _cacheController_ReloadEvent(object sender, System.EventArgs e)
        {
            _synchronizationContext.Post(new System.Threading.SendOrPostCallback(delegate { StartReload(); }), null);
        }

        private void _cacheController_ReloadBrowseModeEvent(object sender, System.EventArgs e)
        {
            _synchronizationContext.Post(new System.Threading.SendOrPostCallback(delegate { StartBrowse(); }), null);
        }

        private void Grid_AfterColPosChanged(object sender, Infragistics.Win.UltraWinGrid.AfterColPosChangedEventArgs e)
        {
            if (_settingColumnProperties == false)
            {
                VideoOS.RemoteClient.Plugin.Transact.Base.ColumnProperties colProperties = new VideoOS.RemoteClient.Plugin.Transact.Base.ColumnProperties();
                foreach (Infragistics.Win.UltraWinGrid.UltraGridColumn column in _alertList.Grid.DisplayLayout.Bands[0].Columns)
                {
                    colProperties.VisiblePosition.Add(column.Key, column.Header.VisiblePosition);
                    colProperties.ColumnWidth.Add(column.Key, column.Width);
                    colProperties.Visible.Add(column.Key, column.Hidden);
                }
                _viewItem.ColumnProperties = colProperties;
                FireUpdatePropertiesEvent();
            }
        }

        private void _dataPageDownButton_Click(object sender, System.EventArgs e)
        {           
            if (_cacheController.Cache.CurrentPage > 0)
            {                
                _cacheController.UpdatePage(_cacheController.Cache.CurrentPage - 1);
                _dataPageDownButton.Enabled = false;
                _dataPageUpButton.Enabled = false;
            }
        }

        private void _dataPageUpButton_Click(object sender, System.EventArgs e)
        {
            _cacheController.UpdatePage(_cacheController.Cache.CurrentPage + 1);
            _dataPageUpButton.Enabled = false;
            _dataPageDownButton.Enabled = false;
        }

        private void addFilterDropDown(Infragistics.Win.UltraWinGrid.BeforeRowFilterDropDownEventArgs e, System.Collections.Generic.List<object> values)
        {            
            foreach (object value in values)
            {
                e.ValueList.ValueListItems.Add(value, value.ToString());                
            }
        }

        private void _ultraGrid_BeforeRowFilterDropDown(object sender, Infragistics.Win.UltraWinGrid.BeforeRowFilterDropDownEventArgs e)
        {
            if (e.Column.DataType == typeof(System.DateTime))
            {
                DateTimeFilter.DateTimeFilterForm dateTimeFilter = new DateTimeFilter.DateTimeFilterForm(e.Column, _filterProperties);
                dateTimeFilter.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                System.Drawing.Rectangle rect = ((Infragistics.Win.UltraWinGrid.UltraGrid)sender).ActiveCell.GetUIElement().Rect;
                System.Drawing.Point p = ((Infragistics.Win.UltraWinGrid.UltraGrid)sender).PointToScreen(rect.Location);
                p.Y += rect.Height;
                dateTimeFilter.Location = p;
                dateTimeFilter.ShowDialog();
                dateTimeFilter.Hide();
                _alertList.Focus();
                e.ValueList.ResetValueListItems();
                Infragistics.Win.UltraWinGrid.UltraGridFilterCell filterCell = (Infragistics.Win.UltraWinGrid.UltraGridFilterCell)_alertList.Grid.Rows.FilterRow.Cells[e.Column.Index];
                filterCell.ToolTipText = "";
                _filterCellChanged = true;
                if (_filterProperties.DateTimeFilter == VideoOS.RemoteClient.Plugin.Transact.Base.DateTimeFilterValue.Today)
                {
                    e.ValueList.ValueListItems.Add(VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.DropDownToday);
                    SetDateTimeDefaultFilterProperty();
                    _Grid_BeforeRowFilterChanged(this, null);
                }
                else if (_filterProperties.DateTimeFilter == VideoOS.RemoteClient.Plugin.Transact.Base.DateTimeFilterValue.Weekly)
                {
                    e.ValueList.ValueListItems.Add(VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.DropDownWeek);
                    SetDateTimeDefaultFilterProperty();
                    _Grid_BeforeRowFilterChanged(this, null);
                }
                else if (_filterProperties.DateTimeFilter == VideoOS.RemoteClient.Plugin.Transact.Base.DateTimeFilterValue.All)
                {
                    SetDateTimeDefaultFilterProperty();
                    _Grid_BeforeRowFilterChanged(this, null);
                }
                else
                {
                    if (e.Column.Band.ColumnFilters[e.Column.Index].FilterConditions.Count != 0)
                    {
                        e.ValueList.ValueListItems.Add(VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.DropDownCustom);
                        filterCell.Value = VideoOS.RemoteClient.Plugin.Alert.Properties.Resources.DropDownCustom;
                        filterCell.ToolTipText = (e.Column.Band.ColumnFilters[e.Column.Index].ToString());
                        _Grid_BeforeRowFilterChanged(this, null);
                    }
                }
                filterCell.Row.Activate();
                e.Cancel = true;
            }
            else
            {
                e.ValueList.ValueListItems.Clear();
                if (!_filterDropDown[e.Column.Index])
                {
                    System.Collections.Generic.List<object> values = _cacheController.getFilterDropDown(_columnToXPath[e.Column.Key], (e.Column.DataType));
                    addFilterDropDown(e, values);
                }
            }
        }

        private bool nearCacheEnd(int position)
        {
            if ((position > _cacheController.Cache.CacheStart + _cacheController.Cache.AlertLines.Count - _cacheController.PullSize) && (_cacheController.Cache.CacheDbMaxCount != _cacheController.Cache.CacheStart + _cacheController.Cache.AlertLines.Count))
            {
                return true;
            }
            return false;
        }

        private bool nearCacheStart(int position)
        {
            if ((position < _cacheController.Cache.CacheStart + 1) && (_cacheController.Cache.CacheStart != 0))
            {
                return true;
            }
            return false;
        }

        private int getLineId(int index)
        {
            int lineId = -1;
            if (_alertList.Grid.Rows[index].Cells["Transaction Line ID"].Value != null)
            {
                lineId = (int)_alertList.Grid.Rows[index].Cells["Transaction Line ID"].Value;
            }
            return lineId;
        }

        private bool outsideCache(int position)
        {
            if (position <= _cacheController.Cache.CacheStart - 1 || position >= _cacheController.Cache.CacheStart + _cacheController.Cache.AlertLines.Count)
            {
                return true;
            }
            return false;
        }

        private void _Grid_BeforeRowFilterChanged(object sender, Infragistics.Win.UltraWinGrid.BeforeRowFilterChangedEventArgs e)
        {            
            if (_filterCellChanged)
            {
                filterRow(true);
                _filterCellChanged = false;
            }
            if (e != null)
            {
                e.Cancel = true;
            }
        }

        private void _Grid_FilterCellValueChanged(object sender, Infragistics.Win.UltraWinGrid.FilterCellValueChangedEventArgs e)
        {
            _filterCellChanged = true;
            Infragistics.Win.UltraWinGrid.UltraGridFilterCell cell = e.FilterCell;
            Infragistics.Win.EmbeddableEditorBase editor = cell.EditorResolved;           
            if (e.FilterCell.Column.DataType.FullName == "System.DateTime")
            {
                if (((string)(e.FilterCell.Value) == null))
                {
                    SetDateTimeDefaultFilterProperty();
                }
                return;
            }
            _alertList.Grid.DisplayLayout.Bands[0].ColumnFilters[e.FilterCell.Column.Index].FilterConditions.Clear();
            if (editor.IsInEditMode && editor.CurrentEditText != "")
            {
                _alertList.Grid.DisplayLayout.Bands[0].ColumnFilters[e.FilterCell.Column.Index].FilterConditions.Add(e.FilterCell.FilterOperator, (object)(editor.CurrentEditText));
            }
            _cacheController.filterCondition = SetFilterConditions(_alertList.Grid.DisplayLayout.Bands[0].ColumnFilters);
            if (e.FilterCell.DroppedDown)
            {
                _filterCellChanged = false;
                filterRow(true);
            }
        }
        
        private void setOrderBy(string key, Infragistics.Win.UltraWinGrid.SortIndicator sortIndicator)
        {
            string orderByFront = " ORDER BY ";
            string orderByBack = " ORDER BY ";
            if (key != "")
            {
                orderByFront += _orderBy[key];
                orderByBack += _orderBy[key];
                if (sortIndicator == Infragistics.Win.UltraWinGrid.SortIndicator.Ascending)
                {
                    orderByFront += " DESC ";
                }
                else
                {
                    orderByBack += " DESC ";
                }
                if (key != "Time")
                {
                    orderByFront += ", " + _orderBy["Time"];
                    orderByBack += ", " + _orderBy["Time"] + " DESC ";
                }
            }
            else
            {
                orderByFront += _orderBy["Time"];
                orderByBack += _orderBy["Time"] + " DESC ";
            }
            _cacheController.OrderByFront = orderByFront;
            _cacheController.OrderByBack = orderByBack;
        }

        private void _Grid_BeforeSortChange(object sender, Infragistics.Win.UltraWinGrid.BeforeSortChangeEventArgs e)
        {
            if (_cacheController != null && e.SortedColumns.Count != 0)
            {
                if (_controllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode)
                {
                    setOrderBy(e.SortedColumns[0].Key, e.SortedColumns[0].SortIndicator);
                    lock (_cacheController)
                    {
                        if (e.SortedColumns[0].DataType == typeof(System.DateTime) && e.SortedColumns[0].SortIndicator == Infragistics.Win.UltraWinGrid.SortIndicator.Descending)
                        {
                            _cacheController.SortedOnTime = true;
                        }
                        else
                        {
                            _cacheController.SortedOnTime = false;
                        }

                    }
                    if (_saveSortingProperties)
                    {
                        _filterProperties.SortColumn = e.SortedColumns[0].Key;
                        if (e.SortedColumns[0].SortIndicator == Infragistics.Win.UltraWinGrid.SortIndicator.Descending)
                        {
                            _filterProperties.SortDescending = true;
                        }
                        else
                        {
                            _filterProperties.SortDescending = false;
                        }
                        _viewItem.FilterProperties = _filterProperties;
                        FireUpdatePropertiesEvent();
                    }
                    filterRow(false);
                }
                else
                {
                    if (e.SortedColumns[0].Key != "Time")
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        private string SetFilterConditions(Infragistics.Win.UltraWinGrid.ColumnFiltersCollection columnFilters)
        {
            string condition = "";
            System.Collections.Generic.Dictionary<string, VideoOS.RemoteClient.Plugin.Transact.Base.ColumnFilterConditions> columnFilterCondition = new System.Collections.Generic.Dictionary<string, VideoOS.RemoteClient.Plugin.Transact.Base.ColumnFilterConditions>();
            for (int i = 0; i < columnFilters.Count; i++)
            {
                object item = columnFilters.GetItem(i);
                Infragistics.Win.UltraWinGrid.ColumnFilter columnFilter = (Infragistics.Win.UltraWinGrid.ColumnFilter)item;
                VideoOS.RemoteClient.Plugin.Transact.Base.ColumnFilterConditions newColumnFilterCondition = new VideoOS.RemoteClient.Plugin.Transact.Base.ColumnFilterConditions();
                newColumnFilterCondition.ColumnName = columnFilter.Column.Key;

                Infragistics.Win.UltraWinGrid.FilterConditionsCollection filterConditions = columnFilter.FilterConditions;

                for (int j = 0; j < filterConditions.Count; j++)
                {
                    Infragistics.Win.UltraWinGrid.FilterCondition filterCondition = (Infragistics.Win.UltraWinGrid.FilterCondition)filterConditions.GetItem(j);
                    Infragistics.Win.UltraWinGrid.UltraGridColumn column = filterCondition.Column;
                    if (filterCondition.CompareValue.GetType() == typeof(System.DateTime))
                    {
                        System.DateTime tmp = (System.DateTime)filterCondition.CompareValue;
                        newColumnFilterCondition.CompareOperator.Add(filterCondition.ComparisionOperator.ToString());
                        newColumnFilterCondition.CompareValue.Add(tmp.ToString("yyyy-MM-dd HH:mm:ss.fffzzz"));
                        tmp = tmp.ToUniversalTime();
                        addFilterCondition(tmp.ToString("yyyy-MM-dd HH:mm:ss:fff"), filterCondition.ComparisionOperator.ToString(), filterCondition.Column.Key, ref condition);
                    }
                    else
                    {
                        addFilterCondition(filterCondition.CompareValue.ToString(), filterCondition.ComparisionOperator.ToString(), filterCondition.Column.Key, ref condition);
                        newColumnFilterCondition.CompareOperator.Add(filterCondition.ComparisionOperator.ToString());
                        newColumnFilterCondition.CompareValue.Add(filterCondition.CompareValue.ToString());
                    }
                }
                columnFilterCondition[newColumnFilterCondition.ColumnName] = newColumnFilterCondition;
            }
            if (_saveFilterProperties)
            {
                _filterProperties.ColumnFilters = columnFilterCondition;
                _viewItem.FilterProperties = _filterProperties;
                FireUpdatePropertiesEvent();
            }
            if (condition != "" && _browseFreezeId != -1)
            {
                condition = condition + " AND ";
            }
            if (_browseFreezeId != -1)
            {
                condition += string.Format(" TRANSACTION_LINES.id <= {0} ", _browseFreezeId);
            }
            return condition;
        }

        private void _ultraGrid_FilterRow(object sender, Infragistics.Win.UltraWinGrid.FilterRowEventArgs e)
        {
            if (e == null)
            {
                _cacheController.filterCondition = "";
                _cacheController.FilterDataUpdate();
                return;
            }
            if (e.Row.IsFilterRow)
            {
                _cacheController.filterCondition = SetFilterConditions(e.Row.ParentCollection.ColumnFilters);
                _cacheController.FilterDataUpdate();
            }
        }
    }
}
