using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.LicensingAddIn;

namespace VideoOS.Administration.AddIn
{
    partial class DialogViewLicenseOverview
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Type");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Activated");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn3 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Replaced");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn4 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Temporary");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn5 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Expired");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn6 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Missing");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogViewLicenseOverview));
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Type", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Activated");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Replaced");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Temporary");
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Expired");
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Missing");
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.RowLayout rowLayout2 = new Infragistics.Win.UltraWinGrid.RowLayout("LicenseInfo");
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo1 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, "Type", -1, Infragistics.Win.DefaultableBoolean.False);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo2 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, "Activated", -1, Infragistics.Win.DefaultableBoolean.False);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo3 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, "Replaced", -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo4 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, "Temporary", -1, Infragistics.Win.DefaultableBoolean.False);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo5 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, "Expired", -1, Infragistics.Win.DefaultableBoolean.False);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo6 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, "Missing", -1, Infragistics.Win.DefaultableBoolean.False);
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer1 = new VideoOS.Administration.Controls.TreeSortComparer();
            this.LicenseInfoDataSourceGrid = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.btnSiteClose = new Infragistics.Win.Misc.UltraButton();
            this.LicensedInfoLabel = new Infragistics.Win.Misc.UltraLabel();
            this.HardwareExpiryInfoLabel = new Infragistics.Win.Misc.UltraLabel();
            this.LicenseInfoGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.CertificatePanel = new System.Windows.Forms.Panel();
            this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.LabelNote = new Infragistics.Win.Misc.UltraLabel();
            this.ultraButtonHelp = new Infragistics.Win.Misc.UltraButton();
            this.ultraButtonRefresh = new Infragistics.Win.Misc.UltraButton();
            this.sitesTree = new VideoOS.Administration.AddIn.LicensingAddIn.FederatedOverviewSitesTree();
            ((System.ComponentModel.ISupportInitialize)(this.LicenseInfoDataSourceGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LicenseInfoGrid)).BeginInit();
            this.ultraPanel1.ClientArea.SuspendLayout();
            this.ultraPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sitesTree)).BeginInit();
            this.SuspendLayout();
            // 
            // LicenseInfoDataSourceGrid
            // 
            this.LicenseInfoDataSourceGrid.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn2,
            ultraDataColumn3,
            ultraDataColumn4,
            ultraDataColumn5,
            ultraDataColumn6});
            // 
            // btnSiteClose
            // 
            resources.ApplyResources(this.btnSiteClose, "btnSiteClose");
            this.btnSiteClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSiteClose.Name = "btnSiteClose";
            // 
            // LicensedInfoLabel
            // 
            appearance4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            resources.ApplyResources(appearance4, "appearance4");
            appearance4.ForceApplyResources = "FontData|";
            this.LicensedInfoLabel.Appearance = appearance4;
            resources.ApplyResources(this.LicensedInfoLabel, "LicensedInfoLabel");
            this.LicensedInfoLabel.BackColorInternal = System.Drawing.SystemColors.Window;
            this.LicensedInfoLabel.Name = "LicensedInfoLabel";
            // 
            // HardwareExpiryInfoLabel
            // 
            resources.ApplyResources(this.HardwareExpiryInfoLabel, "HardwareExpiryInfoLabel");
            appearance24.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance24.FontData, "appearance24.FontData");
            appearance24.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(appearance24, "appearance24");
            appearance24.ForceApplyResources = "FontData|";
            this.HardwareExpiryInfoLabel.Appearance = appearance24;
            this.HardwareExpiryInfoLabel.BackColorInternal = System.Drawing.SystemColors.Window;
            this.HardwareExpiryInfoLabel.Name = "HardwareExpiryInfoLabel";
            // 
            // LicenseInfoGrid
            // 
            resources.ApplyResources(this.LicenseInfoGrid, "LicenseInfoGrid");
            this.LicenseInfoGrid.DataSource = this.LicenseInfoDataSourceGrid;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            appearance3.BorderColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            this.LicenseInfoGrid.DisplayLayout.Appearance = appearance3;
            this.LicenseInfoGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridBand1.ColHeaderLines = 2;
            resources.ApplyResources(appearance5, "appearance5");
            appearance5.ForceApplyResources = "";
            ultraGridColumn1.CellAppearance = appearance5;
            resources.ApplyResources(appearance6, "appearance6");
            appearance6.ForceApplyResources = "";
            ultraGridColumn1.Header.Appearance = appearance6;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Width = 129;
            resources.ApplyResources(appearance7, "appearance7");
            appearance7.ForceApplyResources = "";
            ultraGridColumn2.CellAppearance = appearance7;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Width = 112;
            resources.ApplyResources(appearance8, "appearance8");
            appearance8.ForceApplyResources = "";
            ultraGridColumn3.CellAppearance = appearance8;
            ultraGridColumn3.CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn3.Width = 95;
            resources.ApplyResources(appearance9, "appearance9");
            appearance9.ForceApplyResources = "";
            ultraGridColumn4.CellAppearance = appearance9;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn4.Width = 104;
            appearance10.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(appearance10, "appearance10");
            appearance10.ForceApplyResources = "";
            ultraGridColumn5.CellAppearance = appearance10;
            ultraGridColumn5.Header.VisiblePosition = 4;
            ultraGridColumn5.Width = 94;
            appearance11.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(appearance11, "appearance11");
            appearance11.ForceApplyResources = "";
            ultraGridColumn6.CellAppearance = appearance11;
            ultraGridColumn6.Header.VisiblePosition = 5;
            ultraGridColumn6.Width = 115;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6});
            ultraGridBand1.Override.CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            ultraGridBand1.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
            ultraGridBand1.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            rowLayout2.ColumnInfos.AddRange(new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo[] {
            rowLayoutColumnInfo1,
            rowLayoutColumnInfo2,
            rowLayoutColumnInfo3,
            rowLayoutColumnInfo4,
            rowLayoutColumnInfo5,
            rowLayoutColumnInfo6});
            rowLayout2.RowLayoutStyle = Infragistics.Win.UltraWinGrid.RowLayoutStyle.GroupLayout;
            ultraGridBand1.RowLayouts.AddRange(new Infragistics.Win.UltraWinGrid.RowLayout[] {
            rowLayout2});
            this.LicenseInfoGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            appearance13.BackColor = System.Drawing.SystemColors.Highlight;
            resources.ApplyResources(appearance13.FontData, "appearance13.FontData");
            resources.ApplyResources(appearance13, "appearance13");
            appearance13.ForceApplyResources = "FontData|";
            this.LicenseInfoGrid.DisplayLayout.CaptionAppearance = appearance13;
            this.LicenseInfoGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.LicenseInfoGrid.DisplayLayout.MaxRowScrollRegions = 1;
            this.LicenseInfoGrid.DisplayLayout.Override.ActiveAppearancesEnabled = Infragistics.Win.DefaultableBoolean.False;
            this.LicenseInfoGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.LicenseInfoGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.LicenseInfoGrid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
            this.LicenseInfoGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.LicenseInfoGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.LicenseInfoGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.LicenseInfoGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.LicenseInfoGrid.DisplayLayout.Override.CellPadding = 0;
            this.LicenseInfoGrid.DisplayLayout.Override.ColumnSizingArea = Infragistics.Win.UltraWinGrid.ColumnSizingArea.EntireColumn;
            appearance14.BackColor = System.Drawing.SystemColors.MenuHighlight;
            appearance14.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance14.FontData, "appearance14.FontData");
            appearance14.ForeColor = System.Drawing.Color.White;
            appearance14.ForeColorDisabled = System.Drawing.Color.White;
            resources.ApplyResources(appearance14, "appearance14");
            appearance14.ForceApplyResources = "FontData|";
            this.LicenseInfoGrid.DisplayLayout.Override.HeaderAppearance = appearance14;
            this.LicenseInfoGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.LicenseInfoGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.Standard;
            appearance15.BorderColor = System.Drawing.Color.Silver;
            appearance15.ForeColorDisabled = System.Drawing.Color.Black;
            resources.ApplyResources(appearance15.FontData, "appearance15.FontData");
            resources.ApplyResources(appearance15, "appearance15");
            appearance15.ForceApplyResources = "FontData|";
            this.LicenseInfoGrid.DisplayLayout.Override.RowAppearance = appearance15;
            appearance16.ForeColorDisabled = System.Drawing.Color.White;
            resources.ApplyResources(appearance16.FontData, "appearance16.FontData");
            resources.ApplyResources(appearance16, "appearance16");
            appearance16.ForceApplyResources = "FontData|";
            this.LicenseInfoGrid.DisplayLayout.Override.RowSelectorHeaderAppearance = appearance16;
            this.LicenseInfoGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.LicenseInfoGrid.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            this.LicenseInfoGrid.DisplayLayout.Override.RowSizingArea = Infragistics.Win.UltraWinGrid.RowSizingArea.EntireRow;
            this.LicenseInfoGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.LicenseInfoGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.LicenseInfoGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.LicenseInfoGrid.DisplayLayout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.False;
            this.LicenseInfoGrid.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.LicenseInfoGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.LicenseInfoGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.LicenseInfoGrid.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.LicenseInfoGrid.Name = "LicenseInfoGrid";
            this.LicenseInfoGrid.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            // 
            // CertificatePanel
            // 
            resources.ApplyResources(this.CertificatePanel, "CertificatePanel");
            this.CertificatePanel.Name = "CertificatePanel";
            // 
            // ultraPanel1
            // 
            resources.ApplyResources(this.ultraPanel1, "ultraPanel1");
            this.ultraPanel1.ClientArea.Controls.Add(this.tableLayoutPanel1);
            this.ultraPanel1.ClientArea.Controls.Add(this.CertificatePanel);
            this.ultraPanel1.ClientArea.Controls.Add(this.LicensedInfoLabel);
            this.ultraPanel1.Name = "ultraPanel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.LicenseInfoGrid, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.LabelNote, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.HardwareExpiryInfoLabel, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // LabelNote
            // 
            resources.ApplyResources(this.LabelNote, "LabelNote");
            appearance1.BackColor = System.Drawing.Color.Transparent;
            appearance1.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.LabelNote.Appearance = appearance1;
            this.LabelNote.BackColorInternal = System.Drawing.SystemColors.Window;
            this.LabelNote.Name = "LabelNote";
            // 
            // ultraButtonHelp
            // 
            resources.ApplyResources(this.ultraButtonHelp, "ultraButtonHelp");
            this.ultraButtonHelp.Name = "ultraButtonHelp";
            this.ultraButtonHelp.Click += new System.EventHandler(this.ultraButtonHelp_Click);
            // 
            // ultraButtonRefresh
            // 
            resources.ApplyResources(this.ultraButtonRefresh, "ultraButtonRefresh");
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            this.ultraButtonRefresh.Appearance = appearance2;
            this.ultraButtonRefresh.Name = "ultraButtonRefresh";
            this.ultraButtonRefresh.Click += new System.EventHandler(this.ultraButtonRefresh_Click_1);
            // 
            // sitesTree
            // 
            resources.ApplyResources(this.sitesTree, "sitesTree");
            this.sitesTree.Name = "sitesTree";
            _override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override1.SortComparer = treeSortComparer1;
            this.sitesTree.Override = _override1;
            this.sitesTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.sitesTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.sitesTree_AfterSelect);
            // 
            // DialogViewLicenseOverview
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraButtonRefresh);
            this.Controls.Add(this.ultraButtonHelp);
            this.Controls.Add(this.btnSiteClose);
            this.Controls.Add(this.sitesTree);
            this.Controls.Add(this.ultraPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogViewLicenseOverview";
            this.ShowIcon = false;
            this.SizeChanged += new System.EventHandler(this.DialogViewLicenseOverview_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.LicenseInfoDataSourceGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LicenseInfoGrid)).EndInit();
            this.ultraPanel1.ClientArea.ResumeLayout(false);
            this.ultraPanel1.ClientArea.PerformLayout();
            this.ultraPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sitesTree)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private Infragistics.Win.UltraWinDataSource.UltraDataSource LicenseInfoDataSourceGrid;
        private FederatedOverviewSitesTree sitesTree;
        private Infragistics.Win.Misc.UltraButton btnSiteClose;
        private Infragistics.Win.Misc.UltraLabel LicensedInfoLabel;
        private Infragistics.Win.Misc.UltraLabel HardwareExpiryInfoLabel;
        private Infragistics.Win.UltraWinGrid.UltraGrid LicenseInfoGrid;
        private Panel CertificatePanel;
        private Infragistics.Win.Misc.UltraPanel ultraPanel1;
        private Infragistics.Win.Misc.UltraButton ultraButtonHelp;
        private Infragistics.Win.Misc.UltraLabel LabelNote;
        private Infragistics.Win.Misc.UltraButton ultraButtonRefresh;
        private TableLayoutPanel tableLayoutPanel1;
    }
}
