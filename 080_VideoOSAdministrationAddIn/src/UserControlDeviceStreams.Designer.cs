namespace VideoOS.Administration.AddIn
{
    partial class UserControlDeviceStreams
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlDeviceStreams));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("StreamId", -1, ((object)(6950345)));
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("StreamName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LiveFeed");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LiveMode", -1, ((object)(424299866)));
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LiveDefault");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("RecordEnabled");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("RecordTo", -1, ((object)(-1597452249)));
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn121 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DefaultPlayback");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn122 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MergeEdge");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn123 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("StreamInformationColumn", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn124 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LiveModeSettingsColumn", 1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn125 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("RecordingSettingsColumn", 2);
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueList valueList1 = new Infragistics.Win.ValueList(6950345);
            Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueList valueList2 = new Infragistics.Win.ValueList(424299866);
            Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueList valueList3 = new Infragistics.Win.ValueList(-1597452249);
            Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("StreamId");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("StreamName");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn3 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("LiveFeed");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn4 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("LiveMode");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn5 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("LiveDefault");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn6 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("RecordEnabled");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn7 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("RecordTo");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn8 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("DefaultPlayback");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn9 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("MergeEdge");
            this.grpStreams = new Infragistics.Win.Misc.UltraGroupBox();
            this.txtError = new Infragistics.Win.Misc.UltraLabel();
            this.BtnDelete = new Infragistics.Win.Misc.UltraButton();
            this.BtnAdd = new Infragistics.Win.Misc.UltraButton();
            this.streamGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.streamDataSource = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.cmdSettingsXml = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.grpStreams)).BeginInit();
            this.grpStreams.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.streamGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.streamDataSource)).BeginInit();
            this.SuspendLayout();
            // 
            // grpStreams
            // 
            this.grpStreams.BackColorInternal = System.Drawing.SystemColors.Control;
            this.grpStreams.Controls.Add(this.txtError);
            this.grpStreams.Controls.Add(this.BtnDelete);
            this.grpStreams.Controls.Add(this.BtnAdd);
            this.grpStreams.Controls.Add(this.streamGrid);
            this.grpStreams.Controls.Add(this.cmdSettingsXml);
            resources.ApplyResources(this.grpStreams, "grpStreams");
            this.grpStreams.Name = "grpStreams";
            // 
            // txtError
            // 
            resources.ApplyResources(this.txtError, "txtError");
            appearance1.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "";
            this.txtError.Appearance = appearance1;
            this.txtError.Name = "txtError";
            // 
            // BtnDelete
            // 
            resources.ApplyResources(this.BtnDelete, "BtnDelete");
            this.BtnDelete.Name = "BtnDelete";
            this.BtnDelete.Click += new System.EventHandler(this.BtnDelete_Click);
            // 
            // BtnAdd
            // 
            resources.ApplyResources(this.BtnAdd, "BtnAdd");
            this.BtnAdd.Name = "BtnAdd";
            this.BtnAdd.Click += new System.EventHandler(this.BtnAdd_Click);
            // 
            // streamGrid
            // 
            resources.ApplyResources(this.streamGrid, "streamGrid");
            this.streamGrid.DataSource = this.streamDataSource;
            appearance22.BackColor = System.Drawing.SystemColors.Window;
            appearance22.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            resources.ApplyResources(appearance22.FontData, "appearance22.FontData");
            resources.ApplyResources(appearance22, "appearance22");
            appearance22.ForceApplyResources = "FontData|";
            this.streamGrid.DisplayLayout.Appearance = appearance22;
            this.streamGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridColumn1.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn1.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            resources.ApplyResources(ultraGridColumn1.Header, "ultraGridColumn13.Header");
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.MinWidth = 120;
            ultraGridColumn1.RowLayoutColumnInfo.OriginX = 0;
            ultraGridColumn1.RowLayoutColumnInfo.OriginY = 1;
            ultraGridColumn1.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(200, 0);
            ultraGridColumn1.RowLayoutColumnInfo.SpanX = 1;
            ultraGridColumn1.RowLayoutColumnInfo.SpanY = 1;
            ultraGridColumn1.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            ultraGridColumn1.Width = 152;
            ultraGridColumn1.ForceApplyResources = "Header";
            resources.ApplyResources(ultraGridColumn2.Header, "ultraGridColumn14.Header");
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.MinWidth = 120;
            ultraGridColumn2.RowLayoutColumnInfo.OriginX = 1;
            ultraGridColumn2.RowLayoutColumnInfo.OriginY = 1;
            ultraGridColumn2.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(200, 0);
            ultraGridColumn2.RowLayoutColumnInfo.SpanX = 1;
            ultraGridColumn2.RowLayoutColumnInfo.SpanY = 1;
            ultraGridColumn2.Width = 158;
            ultraGridColumn2.ForceApplyResources = "Header";
            resources.ApplyResources(ultraGridColumn3.Header, "ultraGridColumn15.Header");
            ultraGridColumn3.Header.VisiblePosition = 8;
            ultraGridColumn3.Hidden = true;
            ultraGridColumn3.MinWidth = 90;
            ultraGridColumn3.RowLayoutColumnInfo.OriginX = 2;
            ultraGridColumn3.RowLayoutColumnInfo.OriginY = 1;
            ultraGridColumn3.RowLayoutColumnInfo.SpanX = 1;
            ultraGridColumn3.RowLayoutColumnInfo.SpanY = 1;
            ultraGridColumn3.ForceApplyResources = "Header";
            ultraGridColumn4.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn4.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            resources.ApplyResources(ultraGridColumn4.Header, "ultraGridColumn16.Header");
            ultraGridColumn4.Header.VisiblePosition = 2;
            ultraGridColumn4.MinWidth = 120;
            ultraGridColumn4.RowLayoutColumnInfo.OriginX = 3;
            ultraGridColumn4.RowLayoutColumnInfo.OriginY = 1;
            ultraGridColumn4.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(200, 0);
            ultraGridColumn4.RowLayoutColumnInfo.SpanX = 1;
            ultraGridColumn4.RowLayoutColumnInfo.SpanY = 1;
            ultraGridColumn4.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            ultraGridColumn4.Width = 141;
            ultraGridColumn4.ForceApplyResources = "Header";
            resources.ApplyResources(ultraGridColumn5.Header, "ultraGridColumn17.Header");
            ultraGridColumn5.Header.VisiblePosition = 3;
            ultraGridColumn5.MinWidth = 90;
            ultraGridColumn5.RowLayoutColumnInfo.OriginX = 4;
            ultraGridColumn5.RowLayoutColumnInfo.OriginY = 1;
            ultraGridColumn5.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(90, 0);
            ultraGridColumn5.RowLayoutColumnInfo.SpanX = 1;
            ultraGridColumn5.RowLayoutColumnInfo.SpanY = 1;
            ultraGridColumn5.Width = 90;
            ultraGridColumn5.ForceApplyResources = "Header";
            resources.ApplyResources(ultraGridColumn6.Header, "ultraGridColumn18.Header");
            ultraGridColumn6.Header.VisiblePosition = 4;
            ultraGridColumn6.Hidden = true;
            ultraGridColumn6.MinWidth = 90;
            ultraGridColumn6.RowLayoutColumnInfo.OriginX = 5;
            ultraGridColumn6.RowLayoutColumnInfo.OriginY = 1;
            ultraGridColumn6.RowLayoutColumnInfo.SpanX = 1;
            ultraGridColumn6.RowLayoutColumnInfo.SpanY = 1;
            ultraGridColumn6.ForceApplyResources = "Header";
            ultraGridColumn7.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn7.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            resources.ApplyResources(ultraGridColumn7.Header, "ultraGridColumn19.Header");
            ultraGridColumn7.Header.VisiblePosition = 5;
            ultraGridColumn7.MinWidth = 120;
            ultraGridColumn7.RowLayoutColumnInfo.OriginX = 6;
            ultraGridColumn7.RowLayoutColumnInfo.OriginY = 1;
            ultraGridColumn7.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(200, 0);
            ultraGridColumn7.RowLayoutColumnInfo.SpanX = 1;
            ultraGridColumn7.RowLayoutColumnInfo.SpanY = 1;
            ultraGridColumn7.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            ultraGridColumn7.Width = 120;
            ultraGridColumn7.ForceApplyResources = "Header";
            ultraGridColumn121.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn121.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            resources.ApplyResources(ultraGridColumn121.Header, "ultraGridColumn20.Header");
            ultraGridColumn121.Header.VisiblePosition = 6;
            ultraGridColumn121.MinWidth = 90;
            ultraGridColumn121.RowLayoutColumnInfo.OriginX = 7;
            ultraGridColumn121.RowLayoutColumnInfo.OriginY = 1;
            ultraGridColumn121.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(90, 0);
            ultraGridColumn121.RowLayoutColumnInfo.SpanX = 1;
            ultraGridColumn121.RowLayoutColumnInfo.SpanY = 1;
            ultraGridColumn121.Width = 90;
            ultraGridColumn121.ForceApplyResources = "Header";
            ultraGridColumn122.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            resources.ApplyResources(ultraGridColumn122.Header, "ultraGridColumn21.Header");
            ultraGridColumn122.Header.VisiblePosition = 7;
            ultraGridColumn122.MinWidth = 90;
            ultraGridColumn122.RowLayoutColumnInfo.OriginX = 8;
            ultraGridColumn122.RowLayoutColumnInfo.OriginY = 1;
            ultraGridColumn122.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(90, 0);
            ultraGridColumn122.RowLayoutColumnInfo.SpanX = 1;
            ultraGridColumn122.RowLayoutColumnInfo.SpanY = 1;
            ultraGridColumn122.Width = 90;
            ultraGridColumn122.ForceApplyResources = "Header";
            resources.ApplyResources(ultraGridColumn123.Header, "ultraGridColumn22.Header");
            ultraGridColumn123.Header.VisiblePosition = 9;
            ultraGridColumn123.RowLayoutColumnInfo.LabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.LabelOnly;
            ultraGridColumn123.RowLayoutColumnInfo.OriginX = 0;
            ultraGridColumn123.RowLayoutColumnInfo.OriginY = 0;
            ultraGridColumn123.RowLayoutColumnInfo.SpanX = 2;
            ultraGridColumn123.RowLayoutColumnInfo.SpanY = 1;
            ultraGridColumn123.ForceApplyResources = "Header";
            resources.ApplyResources(ultraGridColumn124.Header, "ultraGridColumn23.Header");
            ultraGridColumn124.Header.VisiblePosition = 10;
            ultraGridColumn124.RowLayoutColumnInfo.LabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.LabelOnly;
            ultraGridColumn124.RowLayoutColumnInfo.OriginX = 2;
            ultraGridColumn124.RowLayoutColumnInfo.OriginY = 0;
            ultraGridColumn124.RowLayoutColumnInfo.SpanX = 3;
            ultraGridColumn124.RowLayoutColumnInfo.SpanY = 1;
            ultraGridColumn124.ForceApplyResources = "Header";
            resources.ApplyResources(ultraGridColumn125.Header, "ultraGridColumn24.Header");
            ultraGridColumn125.Header.VisiblePosition = 11;
            ultraGridColumn125.RowLayoutColumnInfo.LabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.LabelOnly;
            ultraGridColumn125.RowLayoutColumnInfo.OriginX = 5;
            ultraGridColumn125.RowLayoutColumnInfo.OriginY = 0;
            ultraGridColumn125.RowLayoutColumnInfo.SpanX = 4;
            ultraGridColumn125.RowLayoutColumnInfo.SpanY = 1;
            ultraGridColumn125.ForceApplyResources = "Header";
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn121,
            ultraGridColumn122,
            ultraGridColumn123,
            ultraGridColumn124,
            ultraGridColumn125});
            ultraGridBand1.LevelCount = 2;
            ultraGridBand1.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            ultraGridBand1.RowLayoutStyle = Infragistics.Win.UltraWinGrid.RowLayoutStyle.ColumnLayout;
            this.streamGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.streamGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.streamGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance23.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance23.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance23.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance23.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance23.FontData, "appearance23.FontData");
            resources.ApplyResources(appearance23, "appearance23");
            appearance23.ForceApplyResources = "FontData|";
            this.streamGrid.DisplayLayout.GroupByBox.Appearance = appearance23;
            appearance24.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance24.FontData, "appearance24.FontData");
            resources.ApplyResources(appearance24, "appearance24");
            appearance24.ForceApplyResources = "FontData|";
            this.streamGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance24;
            this.streamGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.streamGrid.DisplayLayout.GroupByBox.Hidden = true;
            appearance25.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance25.BackColor2 = System.Drawing.SystemColors.Control;
            appearance25.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance25.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance25.FontData, "appearance25.FontData");
            resources.ApplyResources(appearance25, "appearance25");
            appearance25.ForceApplyResources = "FontData|";
            this.streamGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance25;
            this.streamGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.streamGrid.DisplayLayout.MaxRowScrollRegions = 1;
            this.streamGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.streamGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.streamGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.streamGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.streamGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance26.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance26.FontData, "appearance26.FontData");
            resources.ApplyResources(appearance26, "appearance26");
            appearance26.ForceApplyResources = "FontData|";
            this.streamGrid.DisplayLayout.Override.CardAreaAppearance = appearance26;
            appearance27.BorderColor = System.Drawing.Color.Silver;
            appearance27.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            resources.ApplyResources(appearance27.FontData, "appearance27.FontData");
            resources.ApplyResources(appearance27, "appearance27");
            appearance27.ForceApplyResources = "FontData|";
            this.streamGrid.DisplayLayout.Override.CellAppearance = appearance27;
            this.streamGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.streamGrid.DisplayLayout.Override.CellPadding = 0;
            this.streamGrid.DisplayLayout.Override.FixedRowIndicator = Infragistics.Win.UltraWinGrid.FixedRowIndicator.None;
            appearance28.BackColor = System.Drawing.SystemColors.Control;
            appearance28.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance28.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance28.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance28.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance28.FontData, "appearance28.FontData");
            resources.ApplyResources(appearance28, "appearance28");
            appearance28.ForceApplyResources = "FontData|";
            this.streamGrid.DisplayLayout.Override.GroupByRowAppearance = appearance28;
            resources.ApplyResources(appearance29, "appearance29");
            resources.ApplyResources(appearance29.FontData, "appearance29.FontData");
            appearance29.ForceApplyResources = "FontData|";
            this.streamGrid.DisplayLayout.Override.HeaderAppearance = appearance29;
            this.streamGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.streamGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance30.BackColor = System.Drawing.SystemColors.Window;
            appearance30.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance30.FontData, "appearance30.FontData");
            resources.ApplyResources(appearance30, "appearance30");
            appearance30.ForceApplyResources = "FontData|";
            this.streamGrid.DisplayLayout.Override.RowAppearance = appearance30;
            this.streamGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.streamGrid.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            this.streamGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.streamGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.streamGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            appearance31.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(appearance31.FontData, "appearance31.FontData");
            resources.ApplyResources(appearance31, "appearance31");
            appearance31.ForceApplyResources = "FontData|";
            this.streamGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance31;
            this.streamGrid.DisplayLayout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            this.streamGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.streamGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            valueListItem5.DataValue = "00000000-0000-0000-0000-000000000000";
            resources.ApplyResources(valueListItem5, "valueListItem5");
            valueListItem5.ForceApplyResources = "";
            valueList1.Key = "StreamIds";
            valueList1.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            valueList1.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
            valueList1.ValueListItems.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem5});
            valueListItem6.DataValue = "Item0";
            resources.ApplyResources(valueListItem6, "valueListItem6");
            valueListItem6.ForceApplyResources = "";
            valueList2.Key = "LiveModeList";
            valueList2.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            valueList2.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
            valueList2.ValueListItems.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem6});
            valueListItem7.DataValue = "Item0";
            resources.ApplyResources(valueListItem7, "valueListItem7");
            valueListItem7.ForceApplyResources = "";
            valueList3.Key = "RecordToList";
            valueList3.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            valueList3.ValueListItems.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem7});
            this.streamGrid.DisplayLayout.ValueLists.AddRange(new Infragistics.Win.ValueList[] {
            valueList1,
            valueList2,
            valueList3});
            this.streamGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.streamGrid.Name = "streamGrid";
            this.streamGrid.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnUpdate;
            this.streamGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.StreamGrid_InitializeLayout);
            this.streamGrid.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.StreamGrid_CellChange);
            this.streamGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.StreamGrid_AfterSelectChange);
            ultraDataColumn1.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn1.DefaultValue = "";
            ultraDataColumn2.AllowDBNull = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn2.DefaultValue = "";
            ultraDataColumn3.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn3.DataType = typeof(bool);
            ultraDataColumn3.DefaultValue = false;
            ultraDataColumn4.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn4.DefaultValue = "";
            ultraDataColumn5.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn5.DataType = typeof(bool);
            ultraDataColumn5.DefaultValue = false;
            ultraDataColumn6.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn6.DataType = typeof(bool);
            ultraDataColumn6.DefaultValue = false;
            ultraDataColumn7.DefaultValue = "";
            ultraDataColumn8.DataType = typeof(bool);
            ultraDataColumn8.DefaultValue = false;
            ultraDataColumn9.DataType = typeof(bool);
            ultraDataColumn9.DefaultValue = false;
            this.streamDataSource.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn2,
            ultraDataColumn3,
            ultraDataColumn4,
            ultraDataColumn5,
            ultraDataColumn6,
            ultraDataColumn7,
            ultraDataColumn8,
            ultraDataColumn9});
            // 
            // cmdSettingsXml
            // 
            resources.ApplyResources(this.cmdSettingsXml, "cmdSettingsXml");
            this.cmdSettingsXml.Name = "cmdSettingsXml";
            this.cmdSettingsXml.Click += new System.EventHandler(this.CmdSettingsXml_Click);
            // 
            // UserControlDeviceStreams
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.grpStreams);
            this.Name = "UserControlDeviceStreams";
            ((System.ComponentModel.ISupportInitialize)(this.grpStreams)).EndInit();
            this.grpStreams.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.streamGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.streamDataSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox grpStreams;
        private Infragistics.Win.Misc.UltraButton cmdSettingsXml;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource streamDataSource;
        private Infragistics.Win.Misc.UltraButton BtnDelete;
        private Infragistics.Win.Misc.UltraButton BtnAdd;
        private Infragistics.Win.UltraWinGrid.UltraGrid streamGrid;
        private Infragistics.Win.Misc.UltraLabel txtError;
    }
}
