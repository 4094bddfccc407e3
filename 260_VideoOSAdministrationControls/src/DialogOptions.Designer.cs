using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using VideoOS.Common.Controls;
using Infragistics.Win.UltraWinTabControl;

using Infragistics.Win.UltraWinGrid;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// An Options dialog to edit all client side settings
    /// </summary>
    public partial class DialogOptions : HelpForm
    {

        /// <summary>
        /// The Appearance and other locals stay in use by the controls they are assigned to, so
        /// they must not be disposed here.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000")]
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogOptions));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem39 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem40 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem38 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem24 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem26 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem25 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem9 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem10 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem11 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode1 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode2 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode3 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode6 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.Override ultraTreeOv1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.UltraWinTree.Override ultraOv1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem22 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem23 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("RangeStartKey");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("RangeEndKey");
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("RangeStartKey");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("RangeEndKey");
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle37 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle38 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle39 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle40 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle41 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle42 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle43 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle44 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle45 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle46 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle47 = new System.Windows.Forms.DataGridViewCellStyle();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab7 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab11 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab8 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab9 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab10 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.groupManagementClientSettings = new Infragistics.Win.Misc.UltraGroupBox();
            this.cbAllowInsecureConnection = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbGenerateSmartSearchData = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cmbLanguage = new System.Windows.Forms.ComboBox();
            this.lblLanguage = new Infragistics.Win.Misc.UltraLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.chkEnableLiveMulticast = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbMotionDetection = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cmbMaxPreviews = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.groupRecorderSettings = new Infragistics.Win.Misc.UltraGroupBox();
            this.cbUseDefaultPresetAsPTZHome = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbPausePatrollingInterval = new System.Windows.Forms.ComboBox();
            this.cbManualPtzInterval = new System.Windows.Forms.ComboBox();
            this.tbManualPtzNumber = new System.Windows.Forms.NumericUpDown();
            this.tbPausePatrollingNumber = new System.Windows.Forms.NumericUpDown();
            this.cbExclusivePtzInterval = new System.Windows.Forms.ComboBox();
            this.tbExclusivePtzNumber = new System.Windows.Forms.NumericUpDown();
            this.lblPausePatrollingTimeout = new Infragistics.Win.Misc.UltraLabel();
            this.lblResewrvedPtzTimeout = new Infragistics.Win.Misc.UltraLabel();
            this.lblIgnoreDeviceCommunicationTimeout = new Infragistics.Win.Misc.UltraLabel();
            this.cmbDeviceTimeout = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblPtzManualTimeout = new Infragistics.Win.Misc.UltraLabel();
            this.TabPageControlSystemLogs = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.grMainLogSettings = new Infragistics.Win.Misc.UltraGroupBox();
            this.cbDisableLegacySecurity = new System.Windows.Forms.CheckBox();
            this.grLogSettings = new Infragistics.Win.Misc.UltraGroupBox();
            this.cmbLogLevel = new System.Windows.Forms.ComboBox();
            this.labelLogFilter = new System.Windows.Forms.Label();
            this.txtFramesBeforeLogging = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.txtPlaybackSequenceLength = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.txtDaysToKeep = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblRecords = new Infragistics.Win.Misc.UltraLabel();
            this.lblFramesBeforeLogging = new Infragistics.Win.Misc.UltraLabel();
            this.chkUserAccessLogging = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.lblSecounds = new Infragistics.Win.Misc.UltraLabel();
            this.lblPlaybackSeqLength = new Infragistics.Win.Misc.UltraLabel();
            this.chkEnabled = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.lblDaysToKeepLogEntries = new Infragistics.Win.Misc.UltraLabel();
            this.treeLogs = new Infragistics.Win.UltraWinTree.UltraTree();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.gbEmailSettings = new System.Windows.Forms.GroupBox();
            this.chkSmtpUseSsl = new System.Windows.Forms.CheckBox();
            this.txtSmtpPort = new System.Windows.Forms.TextBox();
            this.lblSmtpPort = new System.Windows.Forms.Label();
            this.lblSmtpPassword = new System.Windows.Forms.Label();
            this.txtSMTPPassword = new System.Windows.Forms.TextBox();
            this.lblSmtpUsername = new System.Windows.Forms.Label();
            this.txtSMTPUsername = new System.Windows.Forms.TextBox();
            this.chkSMTPLogon = new System.Windows.Forms.CheckBox();
            this.txtSMTPSender = new System.Windows.Forms.TextBox();
            this.lblSmtpMailAddress = new System.Windows.Forms.Label();
            this.txtSMTPServer = new System.Windows.Forms.TextBox();
            this.lblSmtpServer = new System.Windows.Forms.Label();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.gpVideoSettings = new Infragistics.Win.Misc.UltraGroupBox();
            this.txtDataRate = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.txtKeyFrame = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblQuality = new Infragistics.Win.Misc.UltraLabel();
            this.lblQualityInPercent = new Infragistics.Win.Misc.UltraLabel();
            this.lblWait = new Infragistics.Win.Misc.UltraLabel();
            this.btnAbout = new Infragistics.Win.Misc.UltraButton();
            this.btnConfigure = new Infragistics.Win.Misc.UltraButton();
            this.lblDataRate = new Infragistics.Win.Misc.UltraLabel();
            this.lblKeyFrame = new Infragistics.Win.Misc.UltraLabel();
            this.chkDataRate = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkKeyFrame = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.sbQuality = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            this.cboCompressor = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblCompressor = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.cmbIPProtocolVersion = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.btnIPRangeAdd = new Infragistics.Win.Misc.UltraButton();
            this.btnIPRangeRemove = new Infragistics.Win.Misc.UltraButton();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
            this.gridIPRange = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.dsIPRange = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
            this.txtBookmarkPostTime = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.ultraLabel13 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel12 = new Infragistics.Win.Misc.UltraLabel();
            this.txtBookmarkPreTime = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
            this.txtBookmarkIDPrefix = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel11 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl8 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraGroupBox4 = new Infragistics.Win.Misc.UltraGroupBox();
            this.chkShowInfoOnEnableEdgeStorage = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraTabPageControl12 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.gBoxRedirectUri = new System.Windows.Forms.GroupBox();
            this.gridRedirectUri = new System.Windows.Forms.DataGridView();
            this.RedirectUriIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RedirectUriValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnRedirectUriRemove = new System.Windows.Forms.Button();
            this.btnRedirectUriEdit = new System.Windows.Forms.Button();
            this.btnRedirectUriAdd = new System.Windows.Forms.Button();
            this.gBoxRegistredClaims = new System.Windows.Forms.GroupBox();
            this.gridRegisteredClaims = new System.Windows.Forms.DataGridView();
            this.ClaimIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RegisteredClaimLoginProviderIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ExternalIdpNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClaimNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClaimDisplayNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClaimCaseSensitiveColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.btnRegClaimsRemove = new System.Windows.Forms.Button();
            this.btnRegClaimsEdit = new System.Windows.Forms.Button();
            this.btnRegClaimsAdd = new System.Windows.Forms.Button();
            this.gBoxExternalIdp = new System.Windows.Forms.GroupBox();
            this.gridExternalIdp = new System.Windows.Forms.DataGridView();
            this.LoginProviderIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AuthEnabledColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.AuthNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AuthenticationAuthColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnExtIdpRemove = new System.Windows.Forms.Button();
            this.btnExtIdpEdit = new System.Windows.Forms.Button();
            this.btnExtIdpAdd = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmdHelp = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnOK = new Infragistics.Win.Misc.UltraButton();
            this.ultraTabPageControl9 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraGroupBoxEvidenceLock = new Infragistics.Win.Misc.UltraGroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxOptionName = new System.Windows.Forms.TextBox();
            this.textBoxTimeUnit = new System.Windows.Forms.TextBox();
            this.comboBoxTimeType = new System.Windows.Forms.ComboBox();
            this.buttonRemoveTime = new System.Windows.Forms.Button();
            this.buttonAddTime = new System.Windows.Forms.Button();
            this.buttonRemoveOption = new System.Windows.Forms.Button();
            this.buttonAddOption = new System.Windows.Forms.Button();
            this.listViewTimes = new System.Windows.Forms.ListView();
            this.listViewOptions = new System.Windows.Forms.ListView();
            this.ultraTabPageControl10 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBoxAudioMessages = new System.Windows.Forms.GroupBox();
            this.buttonPlay = new System.Windows.Forms.Button();
            this.buttonAudioRemove = new System.Windows.Forms.Button();
            this.buttonAudioEdit = new System.Windows.Forms.Button();
            this.buttonAudioAdd = new System.Windows.Forms.Button();
            this.listViewAudioMessages = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDescription = new System.Windows.Forms.ColumnHeader();
            this.ultraTabPageControl11 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraGroupBoxPrivacy = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabelLegalInfo = new Infragistics.Win.Misc.UltraLabel();
            this.linkLabelUsageData = new System.Windows.Forms.LinkLabel();
            this.ultraLabelUsageDataInfo = new Infragistics.Win.Misc.UltraLabel();
            this.chkCollectUserData = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraTabPageControl7 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.grpCustomEvents = new Infragistics.Win.Misc.UltraGroupBox();
            this.btnDeleteEvent = new Infragistics.Win.Misc.UltraButton();
            this.btnEditEvent = new Infragistics.Win.Misc.UltraButton();
            this.btnNewEvent = new Infragistics.Win.Misc.UltraButton();
            this.treeCustomEvents = new Infragistics.Win.UltraWinTree.UltraTree();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.TabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.chkCollectTelemetry = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraTabPageControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupManagementClientSettings)).BeginInit();
            this.groupManagementClientSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbAllowInsecureConnection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbGenerateSmartSearchData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEnableLiveMulticast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbMotionDetection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMaxPreviews)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupRecorderSettings)).BeginInit();
            this.groupRecorderSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbUseDefaultPresetAsPTZHome)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbManualPtzNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbPausePatrollingNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbExclusivePtzNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDeviceTimeout)).BeginInit();
            this.TabPageControlSystemLogs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grMainLogSettings)).BeginInit();
            this.grMainLogSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grLogSettings)).BeginInit();
            this.grLogSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtFramesBeforeLogging)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPlaybackSequenceLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDaysToKeep)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUserAccessLogging)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEnabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeLogs)).BeginInit();
            this.ultraTabPageControl1.SuspendLayout();
            this.gbEmailSettings.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gpVideoSettings)).BeginInit();
            this.gpVideoSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtDataRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtKeyFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDataRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkKeyFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbQuality)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboCompressor)).BeginInit();
            this.ultraTabPageControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbIPProtocolVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridIPRange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsIPRange)).BeginInit();
            this.ultraTabPageControl6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtBookmarkPostTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBookmarkPreTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBookmarkIDPrefix)).BeginInit();
            this.ultraTabPageControl8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).BeginInit();
            this.ultraGroupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowInfoOnEnableEdgeStorage)).BeginInit();
            this.ultraTabPageControl12.SuspendLayout();
            this.gBoxRedirectUri.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridRedirectUri)).BeginInit();
            this.gBoxRegistredClaims.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridRegisteredClaims)).BeginInit();
            this.gBoxExternalIdp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridExternalIdp)).BeginInit();
            this.panel1.SuspendLayout();
            this.ultraTabPageControl9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBoxEvidenceLock)).BeginInit();
            this.ultraGroupBoxEvidenceLock.SuspendLayout();
            this.ultraTabPageControl10.SuspendLayout();
            this.groupBoxAudioMessages.SuspendLayout();
            this.ultraTabPageControl11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBoxPrivacy)).BeginInit();
            this.ultraGroupBoxPrivacy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkCollectUserData)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpCustomEvents)).BeginInit();
            this.grpCustomEvents.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeCustomEvents)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).BeginInit();
            this.TabControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkCollectTelemetry)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabPageControl5
            // 
            this.ultraTabPageControl5.Controls.Add(this.groupManagementClientSettings);
            this.ultraTabPageControl5.Controls.Add(this.groupRecorderSettings);
            resources.ApplyResources(this.ultraTabPageControl5, "ultraTabPageControl5");
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            // 
            // groupManagementClientSettings
            // 
            this.groupManagementClientSettings.BackColorInternal = System.Drawing.Color.Transparent;
            this.groupManagementClientSettings.Controls.Add(this.cbAllowInsecureConnection);
            this.groupManagementClientSettings.Controls.Add(this.cbGenerateSmartSearchData);
            this.groupManagementClientSettings.Controls.Add(this.cmbLanguage);
            this.groupManagementClientSettings.Controls.Add(this.lblLanguage);
            this.groupManagementClientSettings.Controls.Add(this.label2);
            this.groupManagementClientSettings.Controls.Add(this.chkEnableLiveMulticast);
            this.groupManagementClientSettings.Controls.Add(this.cbMotionDetection);
            this.groupManagementClientSettings.Controls.Add(this.cmbMaxPreviews);
            this.groupManagementClientSettings.Controls.Add(this.ultraLabel4);
            this.groupManagementClientSettings.Controls.Add(this.ultraLabel5);
            resources.ApplyResources(this.groupManagementClientSettings, "groupManagementClientSettings");
            this.groupManagementClientSettings.Name = "groupManagementClientSettings";
            // 
            // cbAllowInsecureConnection
            // 
            this.cbAllowInsecureConnection.BackColor = System.Drawing.Color.Transparent;
            this.cbAllowInsecureConnection.BackColorInternal = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.cbAllowInsecureConnection, "cbAllowInsecureConnection");
            this.cbAllowInsecureConnection.Name = "cbAllowInsecureConnection";
            // 
            // cbGenerateSmartSearchData
            // 
            this.cbGenerateSmartSearchData.BackColor = System.Drawing.Color.Transparent;
            this.cbGenerateSmartSearchData.BackColorInternal = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.cbGenerateSmartSearchData, "cbGenerateSmartSearchData");
            this.cbGenerateSmartSearchData.Name = "cbGenerateSmartSearchData";
            // 
            // cmbLanguage
            // 
            this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguage.FormattingEnabled = true;
            resources.ApplyResources(this.cmbLanguage, "cmbLanguage");
            this.cmbLanguage.Name = "cmbLanguage";
            // 
            // lblLanguage
            // 
            appearance2.BackColor = System.Drawing.Color.Transparent;
            appearance2.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            this.lblLanguage.Appearance = appearance2;
            this.lblLanguage.BackColorInternal = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblLanguage, "lblLanguage");
            this.lblLanguage.Name = "lblLanguage";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // chkEnableLiveMulticast
            // 
            resources.ApplyResources(this.chkEnableLiveMulticast, "chkEnableLiveMulticast");
            this.chkEnableLiveMulticast.Name = "chkEnableLiveMulticast";
            // 
            // cbMotionDetection
            // 
            this.cbMotionDetection.BackColor = System.Drawing.Color.Transparent;
            this.cbMotionDetection.BackColorInternal = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.cbMotionDetection, "cbMotionDetection");
            this.cbMotionDetection.Name = "cbMotionDetection";
            this.cbMotionDetection.CheckedChanged += new System.EventHandler(this.cbMotionDetection_CheckedChanged);
            // 
            // cmbMaxPreviews
            // 
            this.cmbMaxPreviews.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            valueListItem4.DataValue = 16;
            resources.ApplyResources(valueListItem4, "valueListItem4");
            valueListItem4.ForceApplyResources = "";
            valueListItem5.DataValue = 32;
            resources.ApplyResources(valueListItem5, "valueListItem5");
            valueListItem5.ForceApplyResources = "";
            valueListItem6.DataValue = 64;
            resources.ApplyResources(valueListItem6, "valueListItem6");
            valueListItem6.ForceApplyResources = "";
            valueListItem7.DataValue = 128;
            resources.ApplyResources(valueListItem7, "valueListItem7");
            valueListItem7.ForceApplyResources = "";
            valueListItem8.DataValue = 256;
            resources.ApplyResources(valueListItem8, "valueListItem8");
            valueListItem8.ForceApplyResources = "";
            valueListItem39.DataValue = 512;
            resources.ApplyResources(valueListItem39, "valueListItem39");
            valueListItem39.ForceApplyResources = "";
            valueListItem40.DataValue = 1024;
            resources.ApplyResources(valueListItem40, "valueListItem40");
            valueListItem40.ForceApplyResources = "";
            this.cmbMaxPreviews.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem4,
            valueListItem5,
            valueListItem6,
            valueListItem7,
            valueListItem8,
            valueListItem39,
            valueListItem40});
            this.cmbMaxPreviews.LimitToList = true;
            resources.ApplyResources(this.cmbMaxPreviews, "cmbMaxPreviews");
            this.cmbMaxPreviews.Name = "cmbMaxPreviews";
            // 
            // ultraLabel4
            // 
            appearance22.BackColor = System.Drawing.Color.Transparent;
            appearance22.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance22.FontData, "appearance22.FontData");
            resources.ApplyResources(appearance22, "appearance22");
            appearance22.ForceApplyResources = "FontData|";
            this.ultraLabel4.Appearance = appearance22;
            this.ultraLabel4.BackColorInternal = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ultraLabel4, "ultraLabel4");
            this.ultraLabel4.Name = "ultraLabel4";
            // 
            // ultraLabel5
            // 
            appearance4.BackColor = System.Drawing.Color.Transparent;
            appearance4.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            resources.ApplyResources(appearance4, "appearance4");
            appearance4.ForceApplyResources = "FontData|";
            this.ultraLabel5.Appearance = appearance4;
            this.ultraLabel5.BackColorInternal = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ultraLabel5, "ultraLabel5");
            this.ultraLabel5.Name = "ultraLabel5";
            // 
            // groupRecorderSettings
            // 
            this.groupRecorderSettings.Controls.Add(this.cbUseDefaultPresetAsPTZHome);
            this.groupRecorderSettings.Controls.Add(this.cbPausePatrollingInterval);
            this.groupRecorderSettings.Controls.Add(this.cbManualPtzInterval);
            this.groupRecorderSettings.Controls.Add(this.tbManualPtzNumber);
            this.groupRecorderSettings.Controls.Add(this.tbPausePatrollingNumber);
            this.groupRecorderSettings.Controls.Add(this.cbExclusivePtzInterval);
            this.groupRecorderSettings.Controls.Add(this.tbExclusivePtzNumber);
            this.groupRecorderSettings.Controls.Add(this.lblPausePatrollingTimeout);
            this.groupRecorderSettings.Controls.Add(this.lblResewrvedPtzTimeout);
            this.groupRecorderSettings.Controls.Add(this.lblIgnoreDeviceCommunicationTimeout);
            this.groupRecorderSettings.Controls.Add(this.cmbDeviceTimeout);
            this.groupRecorderSettings.Controls.Add(this.lblPtzManualTimeout);
            resources.ApplyResources(this.groupRecorderSettings, "groupRecorderSettings");
            this.groupRecorderSettings.Name = "groupRecorderSettings";
            // 
            // cbUseDefaultPresetAsPTZHome
            // 
            resources.ApplyResources(this.cbUseDefaultPresetAsPTZHome, "cbUseDefaultPresetAsPTZHome");
            this.cbUseDefaultPresetAsPTZHome.Name = "cbUseDefaultPresetAsPTZHome";
            // 
            // cbPausePatrollingInterval
            // 
            resources.ApplyResources(this.cbPausePatrollingInterval, "cbPausePatrollingInterval");
            this.cbPausePatrollingInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPausePatrollingInterval.FormattingEnabled = true;
            this.cbPausePatrollingInterval.Items.AddRange(new object[] {
            resources.GetString("cbPausePatrollingInterval.Items"),
            resources.GetString("cbPausePatrollingInterval.Items1"),
            resources.GetString("cbPausePatrollingInterval.Items2")});
            this.cbPausePatrollingInterval.Name = "cbPausePatrollingInterval";
            // 
            // cbManualPtzInterval
            // 
            resources.ApplyResources(this.cbManualPtzInterval, "cbManualPtzInterval");
            this.cbManualPtzInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbManualPtzInterval.FormattingEnabled = true;
            this.cbManualPtzInterval.Items.AddRange(new object[] {
            resources.GetString("cbManualPtzInterval.Items"),
            resources.GetString("cbManualPtzInterval.Items1"),
            resources.GetString("cbManualPtzInterval.Items2")});
            this.cbManualPtzInterval.Name = "cbManualPtzInterval";
            // 
            // tbManualPtzNumber
            // 
            resources.ApplyResources(this.tbManualPtzNumber, "tbManualPtzNumber");
            this.tbManualPtzNumber.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.tbManualPtzNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.tbManualPtzNumber.Name = "tbManualPtzNumber";
            this.tbManualPtzNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // tbPausePatrollingNumber
            // 
            resources.ApplyResources(this.tbPausePatrollingNumber, "tbPausePatrollingNumber");
            this.tbPausePatrollingNumber.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.tbPausePatrollingNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.tbPausePatrollingNumber.Name = "tbPausePatrollingNumber";
            this.tbPausePatrollingNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cbExclusivePtzInterval
            // 
            resources.ApplyResources(this.cbExclusivePtzInterval, "cbExclusivePtzInterval");
            this.cbExclusivePtzInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbExclusivePtzInterval.FormattingEnabled = true;
            this.cbExclusivePtzInterval.Items.AddRange(new object[] {
            resources.GetString("cbExclusivePtzInterval.Items"),
            resources.GetString("cbExclusivePtzInterval.Items1"),
            resources.GetString("cbExclusivePtzInterval.Items2")});
            this.cbExclusivePtzInterval.Name = "cbExclusivePtzInterval";
            // 
            // tbExclusivePtzNumber
            // 
            resources.ApplyResources(this.tbExclusivePtzNumber, "tbExclusivePtzNumber");
            this.tbExclusivePtzNumber.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.tbExclusivePtzNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.tbExclusivePtzNumber.Name = "tbExclusivePtzNumber";
            this.tbExclusivePtzNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblPausePatrollingTimeout
            // 
            resources.ApplyResources(this.lblPausePatrollingTimeout, "lblPausePatrollingTimeout");
            appearance39.BackColor = System.Drawing.Color.Transparent;
            appearance39.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance39, "appearance39");
            resources.ApplyResources(appearance39.FontData, "appearance39.FontData");
            appearance39.ForceApplyResources = "|FontData";
            this.lblPausePatrollingTimeout.Appearance = appearance39;
            this.lblPausePatrollingTimeout.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblPausePatrollingTimeout.Name = "lblPausePatrollingTimeout";
            // 
            // lblResewrvedPtzTimeout
            // 
            resources.ApplyResources(this.lblResewrvedPtzTimeout, "lblResewrvedPtzTimeout");
            appearance38.BackColor = System.Drawing.Color.Transparent;
            appearance38.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance38, "appearance38");
            resources.ApplyResources(appearance38.FontData, "appearance38.FontData");
            appearance38.ForceApplyResources = "|FontData";
            this.lblResewrvedPtzTimeout.Appearance = appearance38;
            this.lblResewrvedPtzTimeout.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblResewrvedPtzTimeout.Name = "lblResewrvedPtzTimeout";
            // 
            // lblIgnoreDeviceCommunicationTimeout
            // 
            resources.ApplyResources(this.lblIgnoreDeviceCommunicationTimeout, "lblIgnoreDeviceCommunicationTimeout");
            appearance1.BackColor = System.Drawing.Color.Transparent;
            appearance1.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "|FontData";
            this.lblIgnoreDeviceCommunicationTimeout.Appearance = appearance1;
            this.lblIgnoreDeviceCommunicationTimeout.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblIgnoreDeviceCommunicationTimeout.Name = "lblIgnoreDeviceCommunicationTimeout";
            // 
            // cmbDeviceTimeout
            // 
            resources.ApplyResources(this.cmbDeviceTimeout, "cmbDeviceTimeout");
            this.cmbDeviceTimeout.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            valueListItem38.DataValue = 0;
            resources.ApplyResources(valueListItem38, "valueListItem38");
            valueListItem38.ForceApplyResources = "";
            valueListItem24.DataValue = 1;
            resources.ApplyResources(valueListItem24, "valueListItem24");
            valueListItem24.ForceApplyResources = "";
            valueListItem26.DataValue = 5;
            resources.ApplyResources(valueListItem26, "valueListItem26");
            valueListItem26.ForceApplyResources = "";
            valueListItem25.DataValue = 10;
            resources.ApplyResources(valueListItem25, "valueListItem25");
            valueListItem25.ForceApplyResources = "";
            valueListItem1.DataValue = 15;
            resources.ApplyResources(valueListItem1, "valueListItem1");
            valueListItem1.ForceApplyResources = "";
            valueListItem2.DataValue = 30;
            resources.ApplyResources(valueListItem2, "valueListItem2");
            valueListItem2.ForceApplyResources = "";
            valueListItem3.DataValue = 45;
            resources.ApplyResources(valueListItem3, "valueListItem3");
            valueListItem3.ForceApplyResources = "";
            valueListItem9.DataValue = 60;
            resources.ApplyResources(valueListItem9, "valueListItem9");
            valueListItem9.ForceApplyResources = "";
            valueListItem10.DataValue = 120;
            resources.ApplyResources(valueListItem10, "valueListItem10");
            valueListItem10.ForceApplyResources = "";
            valueListItem11.DataValue = 300;
            resources.ApplyResources(valueListItem11, "valueListItem11");
            valueListItem11.ForceApplyResources = "";
            this.cmbDeviceTimeout.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem38,
            valueListItem24,
            valueListItem26,
            valueListItem25,
            valueListItem1,
            valueListItem2,
            valueListItem3,
            valueListItem9,
            valueListItem10,
            valueListItem11});
            this.cmbDeviceTimeout.LimitToList = true;
            this.cmbDeviceTimeout.Name = "cmbDeviceTimeout";
            // 
            // lblPtzManualTimeout
            // 
            resources.ApplyResources(this.lblPtzManualTimeout, "lblPtzManualTimeout");
            appearance28.BackColor = System.Drawing.Color.Transparent;
            appearance28.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance28, "appearance28");
            resources.ApplyResources(appearance28.FontData, "appearance28.FontData");
            appearance28.ForceApplyResources = "|FontData";
            this.lblPtzManualTimeout.Appearance = appearance28;
            this.lblPtzManualTimeout.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblPtzManualTimeout.Name = "lblPtzManualTimeout";
            // 
            // TabPageControlSystemLogs
            // 
            this.TabPageControlSystemLogs.Controls.Add(this.grMainLogSettings);
            resources.ApplyResources(this.TabPageControlSystemLogs, "TabPageControlSystemLogs");
            this.TabPageControlSystemLogs.Name = "TabPageControlSystemLogs";
            // 
            // grMainLogSettings
            // 
            resources.ApplyResources(this.grMainLogSettings, "grMainLogSettings");
            this.grMainLogSettings.BackColorInternal = System.Drawing.Color.Transparent;
            this.grMainLogSettings.Controls.Add(this.cbDisableLegacySecurity);
            this.grMainLogSettings.Controls.Add(this.grLogSettings);
            this.grMainLogSettings.Controls.Add(this.treeLogs);
            this.grMainLogSettings.Name = "grMainLogSettings";
            // 
            // cbDisableLegacySecurity
            // 
            resources.ApplyResources(this.cbDisableLegacySecurity, "cbDisableLegacySecurity");
            this.cbDisableLegacySecurity.Name = "cbDisableLegacySecurity";
            this.cbDisableLegacySecurity.UseVisualStyleBackColor = true;
            // 
            // grLogSettings
            // 
            this.grLogSettings.Controls.Add(this.cmbLogLevel);
            this.grLogSettings.Controls.Add(this.labelLogFilter);
            this.grLogSettings.Controls.Add(this.txtFramesBeforeLogging);
            this.grLogSettings.Controls.Add(this.txtPlaybackSequenceLength);
            this.grLogSettings.Controls.Add(this.txtDaysToKeep);
            this.grLogSettings.Controls.Add(this.lblRecords);
            this.grLogSettings.Controls.Add(this.lblFramesBeforeLogging);
            this.grLogSettings.Controls.Add(this.chkUserAccessLogging);
            this.grLogSettings.Controls.Add(this.lblSecounds);
            this.grLogSettings.Controls.Add(this.lblPlaybackSeqLength);
            this.grLogSettings.Controls.Add(this.chkEnabled);
            this.grLogSettings.Controls.Add(this.lblDaysToKeepLogEntries);
            resources.ApplyResources(this.grLogSettings, "grLogSettings");
            this.grLogSettings.Name = "grLogSettings";
            // 
            // cmbLogLevel
            // 
            this.cmbLogLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLogLevel.FormattingEnabled = true;
            resources.ApplyResources(this.cmbLogLevel, "cmbLogLevel");
            this.cmbLogLevel.Name = "cmbLogLevel";
            this.cmbLogLevel.SelectedIndexChanged += new System.EventHandler(this.cmbLogLevel_SelectedIndexChanged);
            // 
            // labelLogFilter
            // 
            resources.ApplyResources(this.labelLogFilter, "labelLogFilter");
            this.labelLogFilter.Name = "labelLogFilter";
            // 
            // txtFramesBeforeLogging
            // 
            resources.ApplyResources(appearance21, "appearance21");
            resources.ApplyResources(appearance21.FontData, "appearance21.FontData");
            appearance21.ForceApplyResources = "FontData|";
            this.txtFramesBeforeLogging.Appearance = appearance21;
            resources.ApplyResources(this.txtFramesBeforeLogging, "txtFramesBeforeLogging");
            this.txtFramesBeforeLogging.MaskInput = "nn";
            this.txtFramesBeforeLogging.MaxValue = 20;
            this.txtFramesBeforeLogging.MinValue = 1;
            this.txtFramesBeforeLogging.Name = "txtFramesBeforeLogging";
            this.txtFramesBeforeLogging.PromptChar = ' ';
            this.txtFramesBeforeLogging.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.txtFramesBeforeLogging.Value = 5;
            this.txtFramesBeforeLogging.ValueChanged += new System.EventHandler(this.txtFramesBeforeLogging_ValueChanged);
            // 
            // txtPlaybackSequenceLength
            // 
            resources.ApplyResources(appearance27, "appearance27");
            resources.ApplyResources(appearance27.FontData, "appearance27.FontData");
            appearance27.ForceApplyResources = "FontData|";
            this.txtPlaybackSequenceLength.Appearance = appearance27;
            resources.ApplyResources(this.txtPlaybackSequenceLength, "txtPlaybackSequenceLength");
            this.txtPlaybackSequenceLength.MaskInput = "nnnn";
            this.txtPlaybackSequenceLength.MaxValue = 3600;
            this.txtPlaybackSequenceLength.MinValue = 30;
            this.txtPlaybackSequenceLength.Name = "txtPlaybackSequenceLength";
            this.txtPlaybackSequenceLength.PromptChar = ' ';
            this.txtPlaybackSequenceLength.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.txtPlaybackSequenceLength.Value = 60;
            this.txtPlaybackSequenceLength.ValueChanged += new System.EventHandler(this.txtPlaybackSequenceLength_ValueChanged);
            // 
            // txtDaysToKeep
            // 
            resources.ApplyResources(appearance23, "appearance23");
            resources.ApplyResources(appearance23.FontData, "appearance23.FontData");
            appearance23.ForceApplyResources = "FontData|";
            this.txtDaysToKeep.Appearance = appearance23;
            resources.ApplyResources(this.txtDaysToKeep, "txtDaysToKeep");
            this.txtDaysToKeep.MaskInput = "nnnnn";
            this.txtDaysToKeep.MaxValue = 36500;
            this.txtDaysToKeep.MinValue = 1;
            this.txtDaysToKeep.Name = "txtDaysToKeep";
            this.txtDaysToKeep.PromptChar = ' ';
            this.txtDaysToKeep.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.txtDaysToKeep.Value = null;
            this.txtDaysToKeep.ValueChanged += new System.EventHandler(this.txtDaysToKeep_ValueChanged);
            // 
            // lblRecords
            // 
            resources.ApplyResources(this.lblRecords, "lblRecords");
            this.lblRecords.Name = "lblRecords";
            // 
            // lblFramesBeforeLogging
            // 
            resources.ApplyResources(this.lblFramesBeforeLogging, "lblFramesBeforeLogging");
            this.lblFramesBeforeLogging.Name = "lblFramesBeforeLogging";
            // 
            // chkUserAccessLogging
            // 
            resources.ApplyResources(this.chkUserAccessLogging, "chkUserAccessLogging");
            this.chkUserAccessLogging.Name = "chkUserAccessLogging";
            this.chkUserAccessLogging.CheckedChanged += new System.EventHandler(this.chkUserAccessLogging_CheckedChanged);
            // 
            // lblSecounds
            // 
            resources.ApplyResources(this.lblSecounds, "lblSecounds");
            this.lblSecounds.Name = "lblSecounds";
            // 
            // lblPlaybackSeqLength
            // 
            resources.ApplyResources(this.lblPlaybackSeqLength, "lblPlaybackSeqLength");
            this.lblPlaybackSeqLength.Name = "lblPlaybackSeqLength";
            // 
            // chkEnabled
            // 
            resources.ApplyResources(this.chkEnabled, "chkEnabled");
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.CheckedChanged += new System.EventHandler(this.chkEnabled_CheckedChanged);
            // 
            // lblDaysToKeepLogEntries
            // 
            resources.ApplyResources(this.lblDaysToKeepLogEntries, "lblDaysToKeepLogEntries");
            this.lblDaysToKeepLogEntries.Name = "lblDaysToKeepLogEntries";
            // 
            // treeLogs
            // 
            this.treeLogs.HideSelection = false;
            this.treeLogs.ImageList = this.imageList;
            this.treeLogs.ImageTransparentColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.treeLogs, "treeLogs");
            this.treeLogs.Name = "treeLogs";
            this.treeLogs.NodeConnectorColor = System.Drawing.SystemColors.ControlDark;
            ultraTreeNode2.LeftImages.Add(((object)(resources.GetObject("ultraTreeNode2.LeftImages"))));
            ultraTreeNode2.Tag = "System";
            resources.ApplyResources(ultraTreeNode2, "ultraTreeNode2");
            ultraTreeNode2.ForceApplyResources = "";
            ultraTreeNode3.LeftImages.Add(((object)(resources.GetObject("ultraTreeNode3.LeftImages"))));
            ultraTreeNode3.Tag = "Audit";
            resources.ApplyResources(ultraTreeNode3, "ultraTreeNode3");
            ultraTreeNode3.ForceApplyResources = "";
            ultraTreeNode6.LeftImages.Add(((object)(resources.GetObject("ultraTreeNode6.LeftImages"))));
            ultraTreeNode6.Tag = "Rule";
            resources.ApplyResources(ultraTreeNode6, "ultraTreeNode6");
            ultraTreeNode6.ForceApplyResources = "";
            ultraTreeNode1.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
            ultraTreeNode2,
            ultraTreeNode3,
            ultraTreeNode6});
            ultraTreeOv1.NodeDoubleClickAction = Infragistics.Win.UltraWinTree.NodeDoubleClickAction.ToggleExpansion;
            ultraTreeOv1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.ExtendedAutoDrag;
            ultraTreeNode1.Override = ultraTreeOv1;
            resources.ApplyResources(ultraTreeNode1, "ultraTreeNode1");
            ultraTreeNode1.ForceApplyResources = "";
            this.treeLogs.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
            ultraTreeNode1});
            ultraOv1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.None;
            this.treeLogs.Override = ultraOv1;
            this.treeLogs.SettingsKey = "DialogOptions.treeLogs";
            this.treeLogs.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeLogs_AfterSelect);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "Sound");
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.gbEmailSettings);
            resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            // 
            // gbEmailSettings
            // 
            resources.ApplyResources(this.gbEmailSettings, "gbEmailSettings");
            this.gbEmailSettings.Controls.Add(this.chkSmtpUseSsl);
            this.gbEmailSettings.Controls.Add(this.txtSmtpPort);
            this.gbEmailSettings.Controls.Add(this.lblSmtpPort);
            this.gbEmailSettings.Controls.Add(this.lblSmtpPassword);
            this.gbEmailSettings.Controls.Add(this.txtSMTPPassword);
            this.gbEmailSettings.Controls.Add(this.lblSmtpUsername);
            this.gbEmailSettings.Controls.Add(this.txtSMTPUsername);
            this.gbEmailSettings.Controls.Add(this.chkSMTPLogon);
            this.gbEmailSettings.Controls.Add(this.txtSMTPSender);
            this.gbEmailSettings.Controls.Add(this.lblSmtpMailAddress);
            this.gbEmailSettings.Controls.Add(this.txtSMTPServer);
            this.gbEmailSettings.Controls.Add(this.lblSmtpServer);
            this.gbEmailSettings.Name = "gbEmailSettings";
            this.gbEmailSettings.TabStop = false;
            // 
            // chkSmtpUseSsl
            // 
            resources.ApplyResources(this.chkSmtpUseSsl, "chkSmtpUseSsl");
            this.chkSmtpUseSsl.Name = "chkSmtpUseSsl";
            // 
            // txtSmtpPort
            // 
            resources.ApplyResources(this.txtSmtpPort, "txtSmtpPort");
            this.txtSmtpPort.Name = "txtSmtpPort";
            // 
            // lblSmtpPort
            // 
            resources.ApplyResources(this.lblSmtpPort, "lblSmtpPort");
            this.lblSmtpPort.Name = "lblSmtpPort";
            // 
            // lblSmtpPassword
            // 
            resources.ApplyResources(this.lblSmtpPassword, "lblSmtpPassword");
            this.lblSmtpPassword.Name = "lblSmtpPassword";
            // 
            // txtSMTPPassword
            // 
            resources.ApplyResources(this.txtSMTPPassword, "txtSMTPPassword");
            this.txtSMTPPassword.Name = "txtSMTPPassword";
            this.txtSMTPPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSMTPPassword_KeyDown);
            // 
            // lblSmtpUsername
            // 
            resources.ApplyResources(this.lblSmtpUsername, "lblSmtpUsername");
            this.lblSmtpUsername.Name = "lblSmtpUsername";
            // 
            // txtSMTPUsername
            // 
            resources.ApplyResources(this.txtSMTPUsername, "txtSMTPUsername");
            this.txtSMTPUsername.Name = "txtSMTPUsername";
            // 
            // chkSMTPLogon
            // 
            resources.ApplyResources(this.chkSMTPLogon, "chkSMTPLogon");
            this.chkSMTPLogon.Name = "chkSMTPLogon";
            this.chkSMTPLogon.CheckedChanged += new System.EventHandler(this.chkSMTPLogon_CheckedChanged);
            // 
            // txtSMTPSender
            // 
            resources.ApplyResources(this.txtSMTPSender, "txtSMTPSender");
            this.txtSMTPSender.Name = "txtSMTPSender";
            // 
            // lblSmtpMailAddress
            // 
            resources.ApplyResources(this.lblSmtpMailAddress, "lblSmtpMailAddress");
            this.lblSmtpMailAddress.Name = "lblSmtpMailAddress";
            // 
            // txtSMTPServer
            // 
            resources.ApplyResources(this.txtSMTPServer, "txtSMTPServer");
            this.txtSMTPServer.Name = "txtSMTPServer";
            // 
            // lblSmtpServer
            // 
            resources.ApplyResources(this.lblSmtpServer, "lblSmtpServer");
            this.lblSmtpServer.Name = "lblSmtpServer";
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.gpVideoSettings);
            resources.ApplyResources(this.ultraTabPageControl3, "ultraTabPageControl3");
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            // 
            // gpVideoSettings
            // 
            this.gpVideoSettings.BackColorInternal = System.Drawing.Color.Transparent;
            this.gpVideoSettings.Controls.Add(this.txtDataRate);
            this.gpVideoSettings.Controls.Add(this.txtKeyFrame);
            this.gpVideoSettings.Controls.Add(this.lblQuality);
            this.gpVideoSettings.Controls.Add(this.lblQualityInPercent);
            this.gpVideoSettings.Controls.Add(this.lblWait);
            this.gpVideoSettings.Controls.Add(this.btnAbout);
            this.gpVideoSettings.Controls.Add(this.btnConfigure);
            this.gpVideoSettings.Controls.Add(this.lblDataRate);
            this.gpVideoSettings.Controls.Add(this.lblKeyFrame);
            this.gpVideoSettings.Controls.Add(this.chkDataRate);
            this.gpVideoSettings.Controls.Add(this.chkKeyFrame);
            this.gpVideoSettings.Controls.Add(this.sbQuality);
            this.gpVideoSettings.Controls.Add(this.cboCompressor);
            this.gpVideoSettings.Controls.Add(this.lblCompressor);
            resources.ApplyResources(this.gpVideoSettings, "gpVideoSettings");
            this.gpVideoSettings.Name = "gpVideoSettings";
            // 
            // txtDataRate
            // 
            resources.ApplyResources(appearance25, "appearance25");
            resources.ApplyResources(appearance25.FontData, "appearance25.FontData");
            appearance25.ForceApplyResources = "FontData|";
            this.txtDataRate.Appearance = appearance25;
            resources.ApplyResources(this.txtDataRate, "txtDataRate");
            this.txtDataRate.MaskInput = "nnnnn";
            this.txtDataRate.MaxValue = 65535;
            this.txtDataRate.MinValue = 0;
            this.txtDataRate.Name = "txtDataRate";
            this.txtDataRate.PromptChar = ' ';
            this.txtDataRate.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.txtDataRate.ValueChanged += new System.EventHandler(this.txtDataRate_ValueChanged);
            // 
            // txtKeyFrame
            // 
            resources.ApplyResources(appearance26, "appearance26");
            resources.ApplyResources(appearance26.FontData, "appearance26.FontData");
            appearance26.ForceApplyResources = "FontData|";
            this.txtKeyFrame.Appearance = appearance26;
            resources.ApplyResources(this.txtKeyFrame, "txtKeyFrame");
            this.txtKeyFrame.MaskInput = "nnn";
            this.txtKeyFrame.MaxValue = 100;
            this.txtKeyFrame.MinValue = 0;
            this.txtKeyFrame.Name = "txtKeyFrame";
            this.txtKeyFrame.PromptChar = ' ';
            this.txtKeyFrame.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.txtKeyFrame.ValueChanged += new System.EventHandler(this.txtKeyFrame_ValueChanged);
            // 
            // lblQuality
            // 
            resources.ApplyResources(this.lblQuality, "lblQuality");
            this.lblQuality.Name = "lblQuality";
            // 
            // lblQualityInPercent
            // 
            resources.ApplyResources(appearance5, "appearance5");
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            appearance5.ForceApplyResources = "|FontData";
            this.lblQualityInPercent.Appearance = appearance5;
            resources.ApplyResources(this.lblQualityInPercent, "lblQualityInPercent");
            this.lblQualityInPercent.Name = "lblQualityInPercent";
            // 
            // lblWait
            // 
            resources.ApplyResources(appearance6, "appearance6");
            resources.ApplyResources(appearance6.FontData, "appearance6.FontData");
            appearance6.ForceApplyResources = "|FontData";
            this.lblWait.Appearance = appearance6;
            resources.ApplyResources(this.lblWait, "lblWait");
            this.lblWait.Name = "lblWait";
            // 
            // btnAbout
            // 
            resources.ApplyResources(this.btnAbout, "btnAbout");
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            // 
            // btnConfigure
            // 
            resources.ApplyResources(this.btnConfigure, "btnConfigure");
            this.btnConfigure.Name = "btnConfigure";
            this.btnConfigure.Click += new System.EventHandler(this.btnConfigure_Click);
            // 
            // lblDataRate
            // 
            resources.ApplyResources(this.lblDataRate, "lblDataRate");
            this.lblDataRate.Name = "lblDataRate";
            // 
            // lblKeyFrame
            // 
            resources.ApplyResources(this.lblKeyFrame, "lblKeyFrame");
            this.lblKeyFrame.Name = "lblKeyFrame";
            // 
            // chkDataRate
            // 
            resources.ApplyResources(this.chkDataRate, "chkDataRate");
            this.chkDataRate.Name = "chkDataRate";
            this.chkDataRate.CheckedChanged += new System.EventHandler(this.chkDataRate_CheckedChanged);
            // 
            // chkKeyFrame
            // 
            resources.ApplyResources(this.chkKeyFrame, "chkKeyFrame");
            this.chkKeyFrame.Name = "chkKeyFrame";
            this.chkKeyFrame.CheckedChanged += new System.EventHandler(this.chkKeyFrame_CheckedChanged);
            // 
            // sbQuality
            // 
            resources.ApplyResources(this.sbQuality, "sbQuality");
            this.sbQuality.Name = "sbQuality";
            this.sbQuality.NonAutoSize = new System.Drawing.Size(245, 16);
            this.sbQuality.ScrollBarInfo.Enabled = true;
            this.sbQuality.ScrollBarInfo.Maximum = 109;
            appearance7.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(appearance7.FontData, "appearance7.FontData");
            resources.ApplyResources(appearance7, "appearance7");
            appearance7.ForceApplyResources = "FontData|";
            scrollBarLook1.TrackAppearance = appearance7;
            this.sbQuality.ScrollBarInfo.ScrollBarLook = scrollBarLook1;
            this.sbQuality.ScrollBarInfo.SetFocusOnClick = true;
            this.sbQuality.ValueChanged += new System.EventHandler(this.sbQuality_ValueChanged);
            // 
            // cboCompressor
            // 
            this.cboCompressor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(this.cboCompressor, "cboCompressor");
            this.cboCompressor.Name = "cboCompressor";
            this.cboCompressor.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
            this.cboCompressor.ValueChanged += new System.EventHandler(this.cboCompressor_ValueChanged);
            // 
            // lblCompressor
            // 
            resources.ApplyResources(this.lblCompressor, "lblCompressor");
            this.lblCompressor.Name = "lblCompressor";
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.cmbIPProtocolVersion);
            this.ultraTabPageControl4.Controls.Add(this.btnIPRangeAdd);
            this.ultraTabPageControl4.Controls.Add(this.btnIPRangeRemove);
            this.ultraTabPageControl4.Controls.Add(this.ultraGroupBox1);
            resources.ApplyResources(this.ultraTabPageControl4, "ultraTabPageControl4");
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            // 
            // cmbIPProtocolVersion
            // 
            this.cmbIPProtocolVersion.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            valueListItem22.DataValue = "15";
            resources.ApplyResources(valueListItem22, "valueListItem22");
            valueListItem22.ForceApplyResources = "";
            valueListItem23.DataValue = "30";
            resources.ApplyResources(valueListItem23, "valueListItem23");
            valueListItem23.ForceApplyResources = "";
            this.cmbIPProtocolVersion.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem22,
            valueListItem23});
            this.cmbIPProtocolVersion.LimitToList = true;
            resources.ApplyResources(this.cmbIPProtocolVersion, "cmbIPProtocolVersion");
            this.cmbIPProtocolVersion.Name = "cmbIPProtocolVersion";
            // 
            // btnIPRangeAdd
            // 
            resources.ApplyResources(this.btnIPRangeAdd, "btnIPRangeAdd");
            this.btnIPRangeAdd.Name = "btnIPRangeAdd";
            this.btnIPRangeAdd.Click += new System.EventHandler(this.OnIPRangeAdd);
            // 
            // btnIPRangeRemove
            // 
            resources.ApplyResources(this.btnIPRangeRemove, "btnIPRangeRemove");
            this.btnIPRangeRemove.Name = "btnIPRangeRemove";
            this.btnIPRangeRemove.Click += new System.EventHandler(this.OnIPRangeRemove);
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Controls.Add(this.ultraLabel7);
            this.ultraGroupBox1.Controls.Add(this.gridIPRange);
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            // 
            // ultraLabel7
            // 
            appearance8.BackColor = System.Drawing.Color.Transparent;
            appearance8.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance8, "appearance8");
            resources.ApplyResources(appearance8.FontData, "appearance8.FontData");
            appearance8.ForceApplyResources = "FontData|";
            this.ultraLabel7.Appearance = appearance8;
            this.ultraLabel7.BackColorInternal = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ultraLabel7, "ultraLabel7");
            this.ultraLabel7.Name = "ultraLabel7";
            // 
            // gridIPRange
            // 
            resources.ApplyResources(this.gridIPRange, "gridIPRange");
            this.gridIPRange.DataMember = null;
            this.gridIPRange.DataSource = this.dsIPRange;
            appearance9.BackColor = System.Drawing.SystemColors.Window;
            appearance9.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            resources.ApplyResources(appearance9.FontData, "appearance9.FontData");
            resources.ApplyResources(appearance9, "appearance9");
            appearance9.ForceApplyResources = "FontData|";
            this.gridIPRange.DisplayLayout.Appearance = appearance9;
            ultraGridColumn1.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Width = 300;
            ultraGridColumn2.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Width = 300;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2});
            this.gridIPRange.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.gridIPRange.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridIPRange.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance10.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance10.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance10.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance10.FontData, "appearance10.FontData");
            resources.ApplyResources(appearance10, "appearance10");
            appearance10.ForceApplyResources = "FontData|";
            this.gridIPRange.DisplayLayout.GroupByBox.Appearance = appearance10;
            appearance11.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance11.FontData, "appearance11.FontData");
            resources.ApplyResources(appearance11, "appearance11");
            appearance11.ForceApplyResources = "FontData|";
            this.gridIPRange.DisplayLayout.GroupByBox.BandLabelAppearance = appearance11;
            this.gridIPRange.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridIPRange.DisplayLayout.GroupByBox.Hidden = true;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance12.BackColor2 = System.Drawing.SystemColors.Control;
            appearance12.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance12.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance12.FontData, "appearance12.FontData");
            resources.ApplyResources(appearance12, "appearance12");
            appearance12.ForceApplyResources = "FontData|";
            this.gridIPRange.DisplayLayout.GroupByBox.PromptAppearance = appearance12;
            this.gridIPRange.DisplayLayout.MaxColScrollRegions = 1;
            this.gridIPRange.DisplayLayout.MaxRowScrollRegions = 1;
            appearance13.BackColor = System.Drawing.SystemColors.Window;
            appearance13.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(appearance13.FontData, "appearance13.FontData");
            resources.ApplyResources(appearance13, "appearance13");
            appearance13.ForceApplyResources = "FontData|";
            this.gridIPRange.DisplayLayout.Override.ActiveCellAppearance = appearance13;
            appearance14.BackColor = System.Drawing.SystemColors.Highlight;
            appearance14.ForeColor = System.Drawing.SystemColors.HighlightText;
            resources.ApplyResources(appearance14.FontData, "appearance14.FontData");
            resources.ApplyResources(appearance14, "appearance14");
            appearance14.ForceApplyResources = "FontData|";
            this.gridIPRange.DisplayLayout.Override.ActiveRowAppearance = appearance14;
            this.gridIPRange.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.gridIPRange.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;
            this.gridIPRange.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.gridIPRange.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridIPRange.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance15.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance15.FontData, "appearance15.FontData");
            resources.ApplyResources(appearance15, "appearance15");
            appearance15.ForceApplyResources = "FontData|";
            this.gridIPRange.DisplayLayout.Override.CardAreaAppearance = appearance15;
            appearance16.BorderColor = System.Drawing.Color.Silver;
            appearance16.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            resources.ApplyResources(appearance16.FontData, "appearance16.FontData");
            resources.ApplyResources(appearance16, "appearance16");
            appearance16.ForceApplyResources = "FontData|";
            this.gridIPRange.DisplayLayout.Override.CellAppearance = appearance16;
            this.gridIPRange.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.gridIPRange.DisplayLayout.Override.CellPadding = 0;
            appearance17.BackColor = System.Drawing.SystemColors.Control;
            appearance17.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance17.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance17.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance17.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance17.FontData, "appearance17.FontData");
            resources.ApplyResources(appearance17, "appearance17");
            appearance17.ForceApplyResources = "FontData|";
            this.gridIPRange.DisplayLayout.Override.GroupByRowAppearance = appearance17;
            resources.ApplyResources(appearance18, "appearance18");
            resources.ApplyResources(appearance18.FontData, "appearance18.FontData");
            appearance18.ForceApplyResources = "|FontData";
            this.gridIPRange.DisplayLayout.Override.HeaderAppearance = appearance18;
            appearance19.BackColor = System.Drawing.SystemColors.Window;
            appearance19.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance19.FontData, "appearance19.FontData");
            resources.ApplyResources(appearance19, "appearance19");
            appearance19.ForceApplyResources = "FontData|";
            this.gridIPRange.DisplayLayout.Override.RowAppearance = appearance19;
            this.gridIPRange.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.gridIPRange.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            appearance20.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(appearance20.FontData, "appearance20.FontData");
            resources.ApplyResources(appearance20, "appearance20");
            appearance20.ForceApplyResources = "FontData|";
            this.gridIPRange.DisplayLayout.Override.TemplateAddRowAppearance = appearance20;
            this.gridIPRange.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.gridIPRange.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridIPRange.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.gridIPRange.Name = "gridIPRange";
            this.gridIPRange.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.gridIPRange_InitializeLayout);
            // 
            // dsIPRange
            // 
            this.dsIPRange.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn2});
            // 
            // ultraTabPageControl6
            // 
            this.ultraTabPageControl6.Controls.Add(this.ultraGroupBox2);
            resources.ApplyResources(this.ultraTabPageControl6, "ultraTabPageControl6");
            this.ultraTabPageControl6.Name = "ultraTabPageControl6";
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraGroupBox2.Controls.Add(this.ultraLabel9);
            this.ultraGroupBox2.Controls.Add(this.txtBookmarkPostTime);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel13);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel12);
            this.ultraGroupBox2.Controls.Add(this.txtBookmarkPreTime);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel10);
            this.ultraGroupBox2.Controls.Add(this.txtBookmarkIDPrefix);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel11);
            resources.ApplyResources(this.ultraGroupBox2, "ultraGroupBox2");
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            // 
            // ultraLabel9
            // 
            resources.ApplyResources(appearance29, "appearance29");
            resources.ApplyResources(appearance29.FontData, "appearance29.FontData");
            appearance29.ForceApplyResources = "FontData|";
            this.ultraLabel9.Appearance = appearance29;
            resources.ApplyResources(this.ultraLabel9, "ultraLabel9");
            this.ultraLabel9.Name = "ultraLabel9";
            // 
            // txtBookmarkPostTime
            // 
            resources.ApplyResources(appearance30, "appearance30");
            resources.ApplyResources(appearance30.FontData, "appearance30.FontData");
            appearance30.ForceApplyResources = "FontData|";
            this.txtBookmarkPostTime.Appearance = appearance30;
            resources.ApplyResources(this.txtBookmarkPostTime, "txtBookmarkPostTime");
            this.txtBookmarkPostTime.MaskInput = "nnn";
            this.txtBookmarkPostTime.MaxValue = 999;
            this.txtBookmarkPostTime.MinValue = 0;
            this.txtBookmarkPostTime.Name = "txtBookmarkPostTime";
            this.txtBookmarkPostTime.PromptChar = ' ';
            this.txtBookmarkPostTime.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.txtBookmarkPostTime.Value = 50;
            // 
            // ultraLabel13
            // 
            resources.ApplyResources(appearance31, "appearance31");
            resources.ApplyResources(appearance31.FontData, "appearance31.FontData");
            appearance31.ForceApplyResources = "FontData|";
            this.ultraLabel13.Appearance = appearance31;
            resources.ApplyResources(this.ultraLabel13, "ultraLabel13");
            this.ultraLabel13.Name = "ultraLabel13";
            // 
            // ultraLabel12
            // 
            resources.ApplyResources(appearance33, "appearance33");
            resources.ApplyResources(appearance33.FontData, "appearance33.FontData");
            appearance33.ForceApplyResources = "FontData|";
            this.ultraLabel12.Appearance = appearance33;
            resources.ApplyResources(this.ultraLabel12, "ultraLabel12");
            this.ultraLabel12.Name = "ultraLabel12";
            // 
            // txtBookmarkPreTime
            // 
            resources.ApplyResources(appearance34, "appearance34");
            resources.ApplyResources(appearance34.FontData, "appearance34.FontData");
            appearance34.ForceApplyResources = "FontData|";
            this.txtBookmarkPreTime.Appearance = appearance34;
            resources.ApplyResources(this.txtBookmarkPreTime, "txtBookmarkPreTime");
            this.txtBookmarkPreTime.MaskInput = "nn";
            this.txtBookmarkPreTime.MaxValue = 99;
            this.txtBookmarkPreTime.MinValue = 0;
            this.txtBookmarkPreTime.Name = "txtBookmarkPreTime";
            this.txtBookmarkPreTime.PromptChar = ' ';
            this.txtBookmarkPreTime.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.txtBookmarkPreTime.Value = 50;
            // 
            // ultraLabel10
            // 
            resources.ApplyResources(appearance35, "appearance35");
            resources.ApplyResources(appearance35.FontData, "appearance35.FontData");
            appearance35.ForceApplyResources = "FontData|";
            this.ultraLabel10.Appearance = appearance35;
            resources.ApplyResources(this.ultraLabel10, "ultraLabel10");
            this.ultraLabel10.Name = "ultraLabel10";
            // 
            // txtBookmarkIDPrefix
            // 
            resources.ApplyResources(appearance36, "appearance36");
            resources.ApplyResources(appearance36.FontData, "appearance36.FontData");
            appearance36.ForceApplyResources = "FontData|";
            this.txtBookmarkIDPrefix.Appearance = appearance36;
            resources.ApplyResources(this.txtBookmarkIDPrefix, "txtBookmarkIDPrefix");
            this.txtBookmarkIDPrefix.Name = "txtBookmarkIDPrefix";
            // 
            // ultraLabel11
            // 
            resources.ApplyResources(appearance37, "appearance37");
            resources.ApplyResources(appearance37.FontData, "appearance37.FontData");
            appearance37.ForceApplyResources = "FontData|";
            this.ultraLabel11.Appearance = appearance37;
            resources.ApplyResources(this.ultraLabel11, "ultraLabel11");
            this.ultraLabel11.Name = "ultraLabel11";
            // 
            // ultraTabPageControl8
            // 
            this.ultraTabPageControl8.Controls.Add(this.ultraGroupBox4);
            resources.ApplyResources(this.ultraTabPageControl8, "ultraTabPageControl8");
            this.ultraTabPageControl8.Name = "ultraTabPageControl8";
            // 
            // ultraGroupBox4
            // 
            this.ultraGroupBox4.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraGroupBox4.Controls.Add(this.chkShowInfoOnEnableEdgeStorage);
            resources.ApplyResources(this.ultraGroupBox4, "ultraGroupBox4");
            this.ultraGroupBox4.Name = "ultraGroupBox4";
            // 
            // chkShowInfoOnEnableEdgeStorage
            // 
            resources.ApplyResources(this.chkShowInfoOnEnableEdgeStorage, "chkShowInfoOnEnableEdgeStorage");
            this.chkShowInfoOnEnableEdgeStorage.Name = "chkShowInfoOnEnableEdgeStorage";
            // 
            // ultraTabPageControl12
            // 
            this.ultraTabPageControl12.Controls.Add(this.gBoxRedirectUri);
            this.ultraTabPageControl12.Controls.Add(this.gBoxRegistredClaims);
            this.ultraTabPageControl12.Controls.Add(this.gBoxExternalIdp);
            resources.ApplyResources(this.ultraTabPageControl12, "ultraTabPageControl12");
            this.ultraTabPageControl12.Name = "ultraTabPageControl12";
            // 
            // gBoxRedirectUri
            // 
            resources.ApplyResources(this.gBoxRedirectUri, "gBoxRedirectUri");
            this.gBoxRedirectUri.Controls.Add(this.gridRedirectUri);
            this.gBoxRedirectUri.Controls.Add(this.btnRedirectUriRemove);
            this.gBoxRedirectUri.Controls.Add(this.btnRedirectUriEdit);
            this.gBoxRedirectUri.Controls.Add(this.btnRedirectUriAdd);
            this.gBoxRedirectUri.Name = "gBoxRedirectUri";
            this.gBoxRedirectUri.TabStop = false;
            // 
            // gridRedirectUri
            // 
            this.gridRedirectUri.AllowUserToAddRows = false;
            this.gridRedirectUri.AllowUserToDeleteRows = false;
            this.gridRedirectUri.AllowUserToResizeRows = false;
            resources.ApplyResources(this.gridRedirectUri, "gridRedirectUri");
            this.gridRedirectUri.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridRedirectUri.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle37.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle37.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle37.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle37.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle37.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle37.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle37.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridRedirectUri.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle37;
            this.gridRedirectUri.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridRedirectUri.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.RedirectUriIdColumn,
            this.RedirectUriValueColumn});
            dataGridViewCellStyle38.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle38.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle38.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle38.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle38.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle38.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle38.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridRedirectUri.DefaultCellStyle = dataGridViewCellStyle38;
            this.gridRedirectUri.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.gridRedirectUri.GridColor = System.Drawing.SystemColors.Control;
            this.gridRedirectUri.MultiSelect = false;
            this.gridRedirectUri.Name = "gridRedirectUri";
            this.gridRedirectUri.ReadOnly = true;
            dataGridViewCellStyle39.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle39.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle39.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle39.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle39.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle39.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle39.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridRedirectUri.RowHeadersDefaultCellStyle = dataGridViewCellStyle39;
            this.gridRedirectUri.RowHeadersVisible = false;
            this.gridRedirectUri.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridRedirectUri.ShowCellErrors = false;
            this.gridRedirectUri.ShowCellToolTips = false;
            this.gridRedirectUri.ShowEditingIcon = false;
            this.gridRedirectUri.ShowRowErrors = false;
            this.gridRedirectUri.StandardTab = true;
            this.gridRedirectUri.SelectionChanged += new System.EventHandler(this.gridRedirectUri_SelectionChanged);
            this.gridRedirectUri.GotFocus += new System.EventHandler(this.gridRedirectUri_GotFocus);
            this.gridRedirectUri.LostFocus += new System.EventHandler(this.gridRedirectUri_LostFocus);
            // 
            // RedirectUriIdColumn
            // 
            this.RedirectUriIdColumn.DataPropertyName = "UriIdColumn";
            resources.ApplyResources(this.RedirectUriIdColumn, "RedirectUriIdColumn");
            this.RedirectUriIdColumn.Name = "RedirectUriIdColumn";
            this.RedirectUriIdColumn.ReadOnly = true;
            // 
            // RedirectUriValueColumn
            // 
            this.RedirectUriValueColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.RedirectUriValueColumn.DataPropertyName = "UriValueColumn";
            resources.ApplyResources(this.RedirectUriValueColumn, "RedirectUriValueColumn");
            this.RedirectUriValueColumn.Name = "RedirectUriValueColumn";
            this.RedirectUriValueColumn.ReadOnly = true;
            // 
            // btnRedirectUriRemove
            // 
            resources.ApplyResources(this.btnRedirectUriRemove, "btnRedirectUriRemove");
            this.btnRedirectUriRemove.Name = "btnRedirectUriRemove";
            this.btnRedirectUriRemove.UseVisualStyleBackColor = true;
            this.btnRedirectUriRemove.Click += new System.EventHandler(this.btnRedirectUriRemove_Click);
            // 
            // btnRedirectUriEdit
            // 
            resources.ApplyResources(this.btnRedirectUriEdit, "btnRedirectUriEdit");
            this.btnRedirectUriEdit.Name = "btnRedirectUriEdit";
            this.btnRedirectUriEdit.UseVisualStyleBackColor = true;
            this.btnRedirectUriEdit.Click += new System.EventHandler(this.btnRedirectUriEdit_Click);
            // 
            // btnRedirectUriAdd
            // 
            resources.ApplyResources(this.btnRedirectUriAdd, "btnRedirectUriAdd");
            this.btnRedirectUriAdd.Name = "btnRedirectUriAdd";
            this.btnRedirectUriAdd.UseVisualStyleBackColor = true;
            this.btnRedirectUriAdd.Click += new System.EventHandler(this.btnRedirectUriAdd_Click);
            // 
            // gBoxRegistredClaims
            // 
            resources.ApplyResources(this.gBoxRegistredClaims, "gBoxRegistredClaims");
            this.gBoxRegistredClaims.Controls.Add(this.gridRegisteredClaims);
            this.gBoxRegistredClaims.Controls.Add(this.btnRegClaimsRemove);
            this.gBoxRegistredClaims.Controls.Add(this.btnRegClaimsEdit);
            this.gBoxRegistredClaims.Controls.Add(this.btnRegClaimsAdd);
            this.gBoxRegistredClaims.Name = "gBoxRegistredClaims";
            this.gBoxRegistredClaims.TabStop = false;
            // 
            // gridRegisteredClaims
            // 
            this.gridRegisteredClaims.AllowUserToAddRows = false;
            this.gridRegisteredClaims.AllowUserToDeleteRows = false;
            this.gridRegisteredClaims.AllowUserToResizeRows = false;
            resources.ApplyResources(this.gridRegisteredClaims, "gridRegisteredClaims");
            this.gridRegisteredClaims.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridRegisteredClaims.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle40.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle40.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle40.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle40.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle40.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle40.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle40.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridRegisteredClaims.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle40;
            this.gridRegisteredClaims.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridRegisteredClaims.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ClaimIdColumn,
            this.RegisteredClaimLoginProviderIdColumn,
            this.ExternalIdpNameColumn,
            this.ClaimNameColumn,
            this.ClaimDisplayNameColumn,
            this.ClaimCaseSensitiveColumn});
            dataGridViewCellStyle41.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle41.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle41.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle41.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle41.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle41.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle41.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridRegisteredClaims.DefaultCellStyle = dataGridViewCellStyle41;
            this.gridRegisteredClaims.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.gridRegisteredClaims.GridColor = System.Drawing.SystemColors.Control;
            this.gridRegisteredClaims.MultiSelect = false;
            this.gridRegisteredClaims.Name = "gridRegisteredClaims";
            this.gridRegisteredClaims.ReadOnly = true;
            dataGridViewCellStyle42.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle42.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle42.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle42.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle42.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle42.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle42.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridRegisteredClaims.RowHeadersDefaultCellStyle = dataGridViewCellStyle42;
            this.gridRegisteredClaims.RowHeadersVisible = false;
            this.gridRegisteredClaims.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridRegisteredClaims.ShowCellErrors = false;
            this.gridRegisteredClaims.ShowCellToolTips = false;
            this.gridRegisteredClaims.ShowEditingIcon = false;
            this.gridRegisteredClaims.ShowRowErrors = false;
            this.gridRegisteredClaims.StandardTab = true;
            this.gridRegisteredClaims.SelectionChanged += new System.EventHandler(this.gridRegisteredClaims_SelectionChanged);
            this.gridRegisteredClaims.GotFocus += new System.EventHandler(this.gridRegisteredClaims_GotFocus);
            this.gridRegisteredClaims.LostFocus += new System.EventHandler(this.gridRegisteredClaims_LostFocus);
            // 
            // ClaimIdColumn
            // 
            this.ClaimIdColumn.DataPropertyName = "ClaimIdColumn";
            resources.ApplyResources(this.ClaimIdColumn, "ClaimIdColumn");
            this.ClaimIdColumn.Name = "ClaimIdColumn";
            this.ClaimIdColumn.ReadOnly = true;
            // 
            // RegisteredClaimLoginProviderIdColumn
            // 
            this.RegisteredClaimLoginProviderIdColumn.DataPropertyName = "LoginProviderIdColumn";
            resources.ApplyResources(this.RegisteredClaimLoginProviderIdColumn, "RegisteredClaimLoginProviderIdColumn");
            this.RegisteredClaimLoginProviderIdColumn.Name = "RegisteredClaimLoginProviderIdColumn";
            this.RegisteredClaimLoginProviderIdColumn.ReadOnly = true;
            // 
            // ExternalIdpNameColumn
            // 
            this.ExternalIdpNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ExternalIdpNameColumn.DataPropertyName = "ExternalIdpNameColumn";
            resources.ApplyResources(this.ExternalIdpNameColumn, "ExternalIdpNameColumn");
            this.ExternalIdpNameColumn.Name = "ExternalIdpNameColumn";
            this.ExternalIdpNameColumn.ReadOnly = true;
            // 
            // ClaimNameColumn
            // 
            this.ClaimNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ClaimNameColumn.DataPropertyName = "ClaimNameColumn";
            resources.ApplyResources(this.ClaimNameColumn, "ClaimNameColumn");
            this.ClaimNameColumn.Name = "ClaimNameColumn";
            this.ClaimNameColumn.ReadOnly = true;
            // 
            // ClaimDisplayNameColumn
            // 
            this.ClaimDisplayNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ClaimDisplayNameColumn.DataPropertyName = "ClaimDisplayNameColumn";
            resources.ApplyResources(this.ClaimDisplayNameColumn, "ClaimDisplayNameColumn");
            this.ClaimDisplayNameColumn.Name = "ClaimDisplayNameColumn";
            this.ClaimDisplayNameColumn.ReadOnly = true;
            // 
            // ClaimCaseSensitiveColumn
            // 
            this.ClaimCaseSensitiveColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.ClaimCaseSensitiveColumn.DataPropertyName = "ClaimCaseSensitiveColumn";
            dataGridViewCellStyle43.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle43.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle43.ForeColor = System.Drawing.Color.DarkGray;
            dataGridViewCellStyle43.NullValue = false;
            dataGridViewCellStyle43.SelectionForeColor = System.Drawing.Color.DarkGray;
            this.ClaimCaseSensitiveColumn.DefaultCellStyle = dataGridViewCellStyle43;
            this.ClaimCaseSensitiveColumn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.ClaimCaseSensitiveColumn, "ClaimCaseSensitiveColumn");
            this.ClaimCaseSensitiveColumn.Name = "ClaimCaseSensitiveColumn";
            this.ClaimCaseSensitiveColumn.ReadOnly = true;
            // 
            // btnRegClaimsRemove
            // 
            resources.ApplyResources(this.btnRegClaimsRemove, "btnRegClaimsRemove");
            this.btnRegClaimsRemove.Name = "btnRegClaimsRemove";
            this.btnRegClaimsRemove.UseVisualStyleBackColor = true;
            this.btnRegClaimsRemove.Click += new System.EventHandler(this.btnRegClaimsRemove_Click);
            // 
            // btnRegClaimsEdit
            // 
            resources.ApplyResources(this.btnRegClaimsEdit, "btnRegClaimsEdit");
            this.btnRegClaimsEdit.Name = "btnRegClaimsEdit";
            this.btnRegClaimsEdit.UseVisualStyleBackColor = true;
            this.btnRegClaimsEdit.Click += new System.EventHandler(this.btnRegClaimsEdit_Click);
            // 
            // btnRegClaimsAdd
            // 
            resources.ApplyResources(this.btnRegClaimsAdd, "btnRegClaimsAdd");
            this.btnRegClaimsAdd.Name = "btnRegClaimsAdd";
            this.btnRegClaimsAdd.UseVisualStyleBackColor = true;
            this.btnRegClaimsAdd.Click += new System.EventHandler(this.btnRegClaimsAdd_Click);
            // 
            // gBoxExternalIdp
            // 
            resources.ApplyResources(this.gBoxExternalIdp, "gBoxExternalIdp");
            this.gBoxExternalIdp.Controls.Add(this.gridExternalIdp);
            this.gBoxExternalIdp.Controls.Add(this.btnExtIdpRemove);
            this.gBoxExternalIdp.Controls.Add(this.btnExtIdpEdit);
            this.gBoxExternalIdp.Controls.Add(this.btnExtIdpAdd);
            this.gBoxExternalIdp.Name = "gBoxExternalIdp";
            this.gBoxExternalIdp.TabStop = false;
            // 
            // gridExternalIdp
            // 
            this.gridExternalIdp.AllowUserToAddRows = false;
            this.gridExternalIdp.AllowUserToDeleteRows = false;
            this.gridExternalIdp.AllowUserToResizeRows = false;
            resources.ApplyResources(this.gridExternalIdp, "gridExternalIdp");
            this.gridExternalIdp.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridExternalIdp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gridExternalIdp.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle44.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle44.BackColor = System.Drawing.SystemColors.ControlLightLight;
            dataGridViewCellStyle44.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle44.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle44.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle44.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle44.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridExternalIdp.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle44;
            this.gridExternalIdp.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridExternalIdp.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.LoginProviderIdColumn,
            this.AuthEnabledColumn,
            this.AuthNameColumn,
            this.AuthenticationAuthColumn});
            dataGridViewCellStyle45.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle45.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle45.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle45.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle45.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle45.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle45.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridExternalIdp.DefaultCellStyle = dataGridViewCellStyle45;
            this.gridExternalIdp.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.gridExternalIdp.EnableHeadersVisualStyles = false;
            this.gridExternalIdp.GridColor = System.Drawing.Color.White;
            this.gridExternalIdp.MultiSelect = false;
            this.gridExternalIdp.Name = "gridExternalIdp";
            this.gridExternalIdp.ReadOnly = true;
            dataGridViewCellStyle46.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle46.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle46.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle46.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle46.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle46.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle46.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridExternalIdp.RowHeadersDefaultCellStyle = dataGridViewCellStyle46;
            this.gridExternalIdp.RowHeadersVisible = false;
            this.gridExternalIdp.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridExternalIdp.ShowCellErrors = false;
            this.gridExternalIdp.ShowCellToolTips = false;
            this.gridExternalIdp.ShowEditingIcon = false;
            this.gridExternalIdp.ShowRowErrors = false;
            this.gridExternalIdp.StandardTab = true;
            this.gridExternalIdp.SelectionChanged += new System.EventHandler(this.gridExternalIdp_SelectionChanged);
            this.gridExternalIdp.GotFocus += new System.EventHandler(this.gridExternalIdp_GotFocus);
            this.gridExternalIdp.LostFocus += new System.EventHandler(this.gridExternalIdp_LostFocus);
            // 
            // LoginProviderIdColumn
            // 
            this.LoginProviderIdColumn.DataPropertyName = "LoginProviderIdColumn";
            resources.ApplyResources(this.LoginProviderIdColumn, "LoginProviderIdColumn");
            this.LoginProviderIdColumn.Name = "LoginProviderIdColumn";
            this.LoginProviderIdColumn.ReadOnly = true;
            // 
            // AuthEnabledColumn
            // 
            this.AuthEnabledColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.AuthEnabledColumn.DataPropertyName = "AuthEnabledColumn";
            dataGridViewCellStyle47.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle47.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle47.ForeColor = System.Drawing.Color.DarkGray;
            dataGridViewCellStyle47.NullValue = false;
            dataGridViewCellStyle47.SelectionForeColor = System.Drawing.Color.DarkGray;
            this.AuthEnabledColumn.DefaultCellStyle = dataGridViewCellStyle47;
            this.AuthEnabledColumn.DividerWidth = 1;
            this.AuthEnabledColumn.FillWeight = 106.599F;
            this.AuthEnabledColumn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.AuthEnabledColumn, "AuthEnabledColumn");
            this.AuthEnabledColumn.Name = "AuthEnabledColumn";
            this.AuthEnabledColumn.ReadOnly = true;
            // 
            // AuthNameColumn
            // 
            this.AuthNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.AuthNameColumn.DataPropertyName = "AuthNameColumn";
            this.AuthNameColumn.DividerWidth = 1;
            this.AuthNameColumn.FillWeight = 96.70051F;
            resources.ApplyResources(this.AuthNameColumn, "AuthNameColumn");
            this.AuthNameColumn.Name = "AuthNameColumn";
            this.AuthNameColumn.ReadOnly = true;
            // 
            // AuthenticationAuthColumn
            // 
            this.AuthenticationAuthColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.AuthenticationAuthColumn.DataPropertyName = "AuthenticationAuthColumn";
            this.AuthenticationAuthColumn.FillWeight = 96.70051F;
            resources.ApplyResources(this.AuthenticationAuthColumn, "AuthenticationAuthColumn");
            this.AuthenticationAuthColumn.Name = "AuthenticationAuthColumn";
            this.AuthenticationAuthColumn.ReadOnly = true;
            // 
            // btnExtIdpRemove
            // 
            resources.ApplyResources(this.btnExtIdpRemove, "btnExtIdpRemove");
            this.btnExtIdpRemove.Name = "btnExtIdpRemove";
            this.btnExtIdpRemove.UseVisualStyleBackColor = true;
            this.btnExtIdpRemove.Click += new System.EventHandler(this.btnExtIdpRemove_Click);
            // 
            // btnExtIdpEdit
            // 
            resources.ApplyResources(this.btnExtIdpEdit, "btnExtIdpEdit");
            this.btnExtIdpEdit.Name = "btnExtIdpEdit";
            this.btnExtIdpEdit.UseVisualStyleBackColor = true;
            this.btnExtIdpEdit.Click += new System.EventHandler(this.btnExtIdpEdit_Click);
            // 
            // btnExtIdpAdd
            // 
            resources.ApplyResources(this.btnExtIdpAdd, "btnExtIdpAdd");
            this.btnExtIdpAdd.Name = "btnExtIdpAdd";
            this.btnExtIdpAdd.UseVisualStyleBackColor = true;
            this.btnExtIdpAdd.Click += new System.EventHandler(this.btnExtIdpAdd_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.cmdHelp);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // cmdHelp
            // 
            resources.ApplyResources(this.cmdHelp, "cmdHelp");
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.OnOK);
            // 
            // ultraTabPageControl9
            // 
            this.ultraTabPageControl9.Controls.Add(this.ultraGroupBoxEvidenceLock);
            resources.ApplyResources(this.ultraTabPageControl9, "ultraTabPageControl9");
            this.ultraTabPageControl9.Name = "ultraTabPageControl9";
            // 
            // ultraGroupBoxEvidenceLock
            // 
            this.ultraGroupBoxEvidenceLock.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraGroupBoxEvidenceLock.Controls.Add(this.label4);
            this.ultraGroupBoxEvidenceLock.Controls.Add(this.textBoxOptionName);
            this.ultraGroupBoxEvidenceLock.Controls.Add(this.textBoxTimeUnit);
            this.ultraGroupBoxEvidenceLock.Controls.Add(this.comboBoxTimeType);
            this.ultraGroupBoxEvidenceLock.Controls.Add(this.buttonRemoveTime);
            this.ultraGroupBoxEvidenceLock.Controls.Add(this.buttonAddTime);
            this.ultraGroupBoxEvidenceLock.Controls.Add(this.buttonRemoveOption);
            this.ultraGroupBoxEvidenceLock.Controls.Add(this.buttonAddOption);
            this.ultraGroupBoxEvidenceLock.Controls.Add(this.listViewTimes);
            this.ultraGroupBoxEvidenceLock.Controls.Add(this.listViewOptions);
            resources.ApplyResources(this.ultraGroupBoxEvidenceLock, "ultraGroupBoxEvidenceLock");
            this.ultraGroupBoxEvidenceLock.Name = "ultraGroupBoxEvidenceLock";
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            resources.ApplyResources(this.textBoxOptionName, "textBoxOptionName");
            this.textBoxOptionName.Name = "textBoxOptionName";
            this.textBoxOptionName.Leave += new System.EventHandler(this.textBoxOptionName_Leave);
            resources.ApplyResources(this.textBoxTimeUnit, "textBoxTimeUnit");
            this.textBoxTimeUnit.Name = "textBoxTimeUnit";
            this.textBoxTimeUnit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTimeUnit_KeyPress);
            this.comboBoxTimeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTimeType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxTimeType, "comboBoxTimeType");
            this.comboBoxTimeType.Name = "comboBoxTimeType";
            this.comboBoxTimeType.SelectedIndexChanged += new System.EventHandler(this.comboBoxTimeType_SelectedIndexChanged);
            resources.ApplyResources(this.buttonRemoveTime, "buttonRemoveTime");
            this.buttonRemoveTime.Name = "buttonRemoveTime";
            this.buttonRemoveTime.UseVisualStyleBackColor = true;
            this.buttonRemoveTime.Click += new System.EventHandler(this.buttonRemoveTime_Click);
            resources.ApplyResources(this.buttonAddTime, "buttonAddTime");
            this.buttonAddTime.Name = "buttonAddTime";
            this.buttonAddTime.UseVisualStyleBackColor = true;
            this.buttonAddTime.Click += new System.EventHandler(this.buttonAddTime_Click);
            resources.ApplyResources(this.buttonRemoveOption, "buttonRemoveOption");
            this.buttonRemoveOption.Name = "buttonRemoveOption";
            this.buttonRemoveOption.UseVisualStyleBackColor = true;
            this.buttonRemoveOption.Click += new System.EventHandler(this.buttonRemoveOption_Click);
            resources.ApplyResources(this.buttonAddOption, "buttonAddOption");
            this.buttonAddOption.Name = "buttonAddOption";
            this.buttonAddOption.UseVisualStyleBackColor = true;
            this.buttonAddOption.Click += new System.EventHandler(this.buttonAddOption_Click);
            this.listViewTimes.HideSelection = false;
            resources.ApplyResources(this.listViewTimes, "listViewTimes");
            this.listViewTimes.Name = "listViewTimes";
            this.listViewTimes.UseCompatibleStateImageBehavior = false;
            this.listViewTimes.View = System.Windows.Forms.View.List;
            this.listViewOptions.HideSelection = false;
            resources.ApplyResources(this.listViewOptions, "listViewOptions");
            this.listViewOptions.MultiSelect = false;
            this.listViewOptions.Name = "listViewOptions";
            this.listViewOptions.UseCompatibleStateImageBehavior = false;
            this.listViewOptions.View = System.Windows.Forms.View.List;
            this.listViewOptions.SelectedIndexChanged += new System.EventHandler(this.listViewOptions_SelectedIndexChanged);
            // 
            // ultraTabPageControl10
            // 
            this.ultraTabPageControl10.Controls.Add(this.label5);
            this.ultraTabPageControl10.Controls.Add(this.groupBoxAudioMessages);
            resources.ApplyResources(this.ultraTabPageControl10, "ultraTabPageControl10");
            this.ultraTabPageControl10.Name = "ultraTabPageControl10";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // groupBoxAudioMessages
            // 
            this.groupBoxAudioMessages.Controls.Add(this.buttonPlay);
            this.groupBoxAudioMessages.Controls.Add(this.buttonAudioRemove);
            this.groupBoxAudioMessages.Controls.Add(this.buttonAudioEdit);
            this.groupBoxAudioMessages.Controls.Add(this.buttonAudioAdd);
            this.groupBoxAudioMessages.Controls.Add(this.listViewAudioMessages);
            resources.ApplyResources(this.groupBoxAudioMessages, "groupBoxAudioMessages");
            this.groupBoxAudioMessages.Name = "groupBoxAudioMessages";
            this.groupBoxAudioMessages.TabStop = false;
            // 
            // buttonPlay
            // 
            resources.ApplyResources(this.buttonPlay, "buttonPlay");
            this.buttonPlay.Name = "buttonPlay";
            this.buttonPlay.UseVisualStyleBackColor = true;
            this.buttonPlay.Click += new System.EventHandler(this.buttonPlay_Click);
            // 
            // buttonAudioRemove
            // 
            resources.ApplyResources(this.buttonAudioRemove, "buttonAudioRemove");
            this.buttonAudioRemove.Name = "buttonAudioRemove";
            this.buttonAudioRemove.UseVisualStyleBackColor = true;
            this.buttonAudioRemove.Click += new System.EventHandler(this.buttonAudioRemove_Click);
            // 
            // buttonAudioEdit
            // 
            resources.ApplyResources(this.buttonAudioEdit, "buttonAudioEdit");
            this.buttonAudioEdit.Name = "buttonAudioEdit";
            this.buttonAudioEdit.UseVisualStyleBackColor = true;
            this.buttonAudioEdit.Click += new System.EventHandler(this.buttonAudioEdit_Click);
            // 
            // buttonAudioAdd
            // 
            resources.ApplyResources(this.buttonAudioAdd, "buttonAudioAdd");
            this.buttonAudioAdd.Name = "buttonAudioAdd";
            this.buttonAudioAdd.UseVisualStyleBackColor = true;
            this.buttonAudioAdd.Click += new System.EventHandler(this.buttonAudioAdd_Click);
            // 
            // listViewAudioMessages
            // 
            this.listViewAudioMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderDescription});
            this.listViewAudioMessages.FullRowSelect = true;
            this.listViewAudioMessages.HideSelection = false;
            this.listViewAudioMessages.LargeImageList = this.imageList;
            resources.ApplyResources(this.listViewAudioMessages, "listViewAudioMessages");
            this.listViewAudioMessages.MultiSelect = false;
            this.listViewAudioMessages.Name = "listViewAudioMessages";
            this.listViewAudioMessages.SmallImageList = this.imageList;
            this.listViewAudioMessages.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewAudioMessages.UseCompatibleStateImageBehavior = false;
            this.listViewAudioMessages.View = System.Windows.Forms.View.Details;
            this.listViewAudioMessages.SelectedIndexChanged += new System.EventHandler(this.listViewAudioMessages_SelectedIndexChanged);
            this.listViewAudioMessages.DoubleClick += new System.EventHandler(this.listViewAudioMessages_DoubleClick);
            // 
            // columnHeaderName
            // 
            resources.ApplyResources(this.columnHeaderName, "columnHeaderName");
            // 
            // columnHeaderDescription
            // 
            resources.ApplyResources(this.columnHeaderDescription, "columnHeaderDescription");
            // 
            // ultraTabPageControl11
            // 
            this.ultraTabPageControl11.Controls.Add(this.ultraGroupBoxPrivacy);
            this.ultraTabPageControl11.Controls.Add(this.panel1);
            resources.ApplyResources(this.ultraTabPageControl11, "ultraTabPageControl11");
            this.ultraTabPageControl11.Name = "ultraTabPageControl11";
            // 
            // ultraGroupBoxPrivacy
            // 
            this.ultraGroupBoxPrivacy.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraGroupBoxPrivacy.Controls.Add(this.chkCollectTelemetry);
            this.ultraGroupBoxPrivacy.Controls.Add(this.ultraLabelLegalInfo);
            this.ultraGroupBoxPrivacy.Controls.Add(this.linkLabelUsageData);
            this.ultraGroupBoxPrivacy.Controls.Add(this.ultraLabelUsageDataInfo);
            this.ultraGroupBoxPrivacy.Controls.Add(this.chkCollectUserData);
            resources.ApplyResources(this.ultraGroupBoxPrivacy, "ultraGroupBoxPrivacy");
            this.ultraGroupBoxPrivacy.Name = "ultraGroupBoxPrivacy";
            // 
            // ultraLabelLegalInfo
            // 
            resources.ApplyResources(this.ultraLabelLegalInfo, "ultraLabelLegalInfo");
            this.ultraLabelLegalInfo.Name = "ultraLabelLegalInfo";
            // 
            // linkLabelUsageData
            // 
            resources.ApplyResources(this.linkLabelUsageData, "linkLabelUsageData");
            this.linkLabelUsageData.Name = "linkLabelUsageData";
            this.linkLabelUsageData.TabStop = true;
            this.linkLabelUsageData.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelUsageData_LinkClicked);
            // 
            // ultraLabelUsageDataInfo
            // 
            resources.ApplyResources(this.ultraLabelUsageDataInfo, "ultraLabelUsageDataInfo");
            this.ultraLabelUsageDataInfo.Name = "ultraLabelUsageDataInfo";
            // 
            // chkCollectUserData
            // 
            resources.ApplyResources(appearance24, "appearance24");
            resources.ApplyResources(appearance24.FontData, "appearance24.FontData");
            appearance24.ForceApplyResources = "FontData|";
            this.chkCollectUserData.Appearance = appearance24;
            this.chkCollectUserData.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            resources.ApplyResources(this.chkCollectUserData, "chkCollectUserData");
            this.chkCollectUserData.Name = "chkCollectUserData";
            // 
            // ultraTabPageControl7
            // 
            resources.ApplyResources(this.ultraTabPageControl7, "ultraTabPageControl7");
            this.ultraTabPageControl7.Name = "ultraTabPageControl7";
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.grpCustomEvents);
            resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            // 
            // grpCustomEvents
            // 
            this.grpCustomEvents.Controls.Add(this.btnDeleteEvent);
            this.grpCustomEvents.Controls.Add(this.btnEditEvent);
            this.grpCustomEvents.Controls.Add(this.btnNewEvent);
            this.grpCustomEvents.Controls.Add(this.treeCustomEvents);
            resources.ApplyResources(this.grpCustomEvents, "grpCustomEvents");
            this.grpCustomEvents.Name = "grpCustomEvents";
            // 
            // btnDeleteEvent
            // 
            resources.ApplyResources(this.btnDeleteEvent, "btnDeleteEvent");
            this.btnDeleteEvent.Name = "btnDeleteEvent";
            // 
            // btnEditEvent
            // 
            resources.ApplyResources(this.btnEditEvent, "btnEditEvent");
            this.btnEditEvent.Name = "btnEditEvent";
            // 
            // btnNewEvent
            // 
            resources.ApplyResources(this.btnNewEvent, "btnNewEvent");
            this.btnNewEvent.Name = "btnNewEvent";
            // 
            // treeCustomEvents
            // 
            this.treeCustomEvents.FullRowSelect = true;
            this.treeCustomEvents.HideSelection = false;
            resources.ApplyResources(this.treeCustomEvents, "treeCustomEvents");
            this.treeCustomEvents.Name = "treeCustomEvents";
            this.treeCustomEvents.SettingsKey = "DialogOptions.treeCustomEvents";
            this.treeCustomEvents.ShowLines = false;
            this.treeCustomEvents.ShowRootLines = false;
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // TabControl
            // 
            this.TabControl.BackColorInternal = System.Drawing.Color.Transparent;
            this.TabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.TabControl.Controls.Add(this.ultraTabPageControl1);
            this.TabControl.Controls.Add(this.ultraTabPageControl3);
            this.TabControl.Controls.Add(this.TabPageControlSystemLogs);
            this.TabControl.Controls.Add(this.ultraTabPageControl5);
            this.TabControl.Controls.Add(this.ultraTabPageControl4);
            this.TabControl.Controls.Add(this.ultraTabPageControl6);
            this.TabControl.Controls.Add(this.ultraTabPageControl8);
            this.TabControl.Controls.Add(this.ultraTabPageControl9);
            this.TabControl.Controls.Add(this.ultraTabPageControl10);
            this.TabControl.Controls.Add(this.ultraTabPageControl11);
            this.TabControl.Controls.Add(this.ultraTabPageControl12);
            resources.ApplyResources(this.TabControl, "TabControl");
            this.TabControl.Name = "TabControl";
            this.TabControl.SharedControls.AddRange(new System.Windows.Forms.Control[] {
            this.panel1});
            this.TabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            ultraTab4.Key = "General";
            ultraTab4.TabPage = this.ultraTabPageControl5;
            resources.ApplyResources(ultraTab4, "ultraTab1");
            ultraTab4.ForceApplyResources = "";
            ultraTab3.Key = "SystemLogs";
            ultraTab3.TabPage = this.TabPageControlSystemLogs;
            resources.ApplyResources(ultraTab3, "ultraTab2");
            ultraTab3.ForceApplyResources = "";
            ultraTab5.Key = "MailServer";
            ultraTab5.TabPage = this.ultraTabPageControl1;
            resources.ApplyResources(ultraTab5, "ultraTab3");
            ultraTab5.ForceApplyResources = "";
            ultraTab1.Key = "AVIGeneration";
            ultraTab1.TabPage = this.ultraTabPageControl3;
            resources.ApplyResources(ultraTab1, "ultraTab4");
            ultraTab1.ForceApplyResources = "";
            ultraTab2.Key = "Network";
            ultraTab2.TabPage = this.ultraTabPageControl4;
            resources.ApplyResources(ultraTab2, "ultraTab5");
            ultraTab2.ForceApplyResources = "";
            ultraTab7.Key = "Bookmark";
            ultraTab7.TabPage = this.ultraTabPageControl6;
            resources.ApplyResources(ultraTab7, "ultraTab6");
            ultraTab7.ForceApplyResources = "";
            ultraTab11.Key = "UserSettings";
            ultraTab11.TabPage = this.ultraTabPageControl8;
            resources.ApplyResources(ultraTab11, "ultraTab7");
            ultraTab11.ForceApplyResources = "";
            ultraTab8.Key = "ExternalIDP";
            ultraTab8.TabPage = this.ultraTabPageControl12;
            resources.ApplyResources(ultraTab8, "ultraTab11");
            ultraTab8.ForceApplyResources = "";
            ultraTab9.Key = "EvidenceLock";
            ultraTab9.TabPage = this.ultraTabPageControl9;
            resources.ApplyResources(ultraTab9, "ultraTab8");
            ultraTab9.ForceApplyResources = "";
            ultraTab10.Key = "AudioMessages";
            ultraTab10.TabPage = this.ultraTabPageControl10;
            resources.ApplyResources(ultraTab10, "ultraTab9");
            ultraTab10.ForceApplyResources = "";
            ultraTab6.Key = "PrivacySettings";
            ultraTab6.TabPage = this.ultraTabPageControl11;
            resources.ApplyResources(ultraTab6, "ultraTab10");
            ultraTab6.ForceApplyResources = "";
            this.TabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab4,
            ultraTab3,
            ultraTab5,
            ultraTab1,
            ultraTab2,
            ultraTab7,
            ultraTab11,
            ultraTab8,
            ultraTab9,
            ultraTab10,
            ultraTab6});
            this.TabControl.TabStop = false;
            this.TabControl.ActiveTabChanged += new Infragistics.Win.UltraWinTabControl.ActiveTabChangedEventHandler(this.TabControl_ActiveTabChanged);
            this.TabControl.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.ultraTabControl1_SelectedTabChanged);
            // 
            // chkCollectTelemetry
            // 
            resources.ApplyResources(appearance3, "appearance3");
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            appearance3.ForceApplyResources = "FontData|";
            this.chkCollectTelemetry.Appearance = appearance3;
            this.chkCollectTelemetry.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkCollectTelemetry.Checked = true;
            this.chkCollectTelemetry.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkCollectTelemetry, "chkCollectTelemetry");
            this.chkCollectTelemetry.Name = "chkCollectTelemetry";
            // 
            // DialogOptions
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.TabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogOptions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DialogOptions_FormClosed);
            this.Load += new System.EventHandler(this.OnLoad);
            this.ultraTabPageControl5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupManagementClientSettings)).EndInit();
            this.groupManagementClientSettings.ResumeLayout(false);
            this.groupManagementClientSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbAllowInsecureConnection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbGenerateSmartSearchData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEnableLiveMulticast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbMotionDetection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMaxPreviews)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupRecorderSettings)).EndInit();
            this.groupRecorderSettings.ResumeLayout(false);
            this.groupRecorderSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbUseDefaultPresetAsPTZHome)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbManualPtzNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbPausePatrollingNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbExclusivePtzNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDeviceTimeout)).EndInit();
            this.TabPageControlSystemLogs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grMainLogSettings)).EndInit();
            this.grMainLogSettings.ResumeLayout(false);
            this.grMainLogSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grLogSettings)).EndInit();
            this.grLogSettings.ResumeLayout(false);
            this.grLogSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtFramesBeforeLogging)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPlaybackSequenceLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDaysToKeep)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUserAccessLogging)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEnabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeLogs)).EndInit();
            this.ultraTabPageControl1.ResumeLayout(false);
            this.gbEmailSettings.ResumeLayout(false);
            this.gbEmailSettings.PerformLayout();
            this.ultraTabPageControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gpVideoSettings)).EndInit();
            this.gpVideoSettings.ResumeLayout(false);
            this.gpVideoSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtDataRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtKeyFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDataRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkKeyFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbQuality)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboCompressor)).EndInit();
            this.ultraTabPageControl4.ResumeLayout(false);
            this.ultraTabPageControl4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbIPProtocolVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridIPRange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsIPRange)).EndInit();
            this.ultraTabPageControl6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            this.ultraGroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtBookmarkPostTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBookmarkPreTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBookmarkIDPrefix)).EndInit();
            this.ultraTabPageControl8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).EndInit();
            this.ultraGroupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkShowInfoOnEnableEdgeStorage)).EndInit();
            this.ultraTabPageControl12.ResumeLayout(false);
            this.gBoxRedirectUri.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridRedirectUri)).EndInit();
            this.gBoxRegistredClaims.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridRegisteredClaims)).EndInit();
            this.gBoxExternalIdp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridExternalIdp)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ultraTabPageControl9.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBoxEvidenceLock)).EndInit();
            this.ultraGroupBoxEvidenceLock.ResumeLayout(false);
            this.ultraGroupBoxEvidenceLock.PerformLayout();
            this.ultraTabPageControl10.ResumeLayout(false);
            this.ultraTabPageControl10.PerformLayout();
            this.groupBoxAudioMessages.ResumeLayout(false);
            this.ultraTabPageControl11.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBoxPrivacy)).EndInit();
            this.ultraGroupBoxPrivacy.ResumeLayout(false);
            this.ultraGroupBoxPrivacy.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkCollectUserData)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpCustomEvents)).EndInit();
            this.grpCustomEvents.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeCustomEvents)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).EndInit();
            this.TabControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkCollectTelemetry)).EndInit();
            this.ResumeLayout(false);
        }

        // The controls that InitializeComponent creates.
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl5;
        private Infragistics.Win.Misc.UltraGroupBox groupManagementClientSettings;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbAllowInsecureConnection;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbGenerateSmartSearchData;
        private System.Windows.Forms.ComboBox cmbLanguage;
        private Infragistics.Win.Misc.UltraLabel lblLanguage;
        private System.Windows.Forms.Label label2;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkEnableLiveMulticast;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbMotionDetection;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbMaxPreviews;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private Infragistics.Win.Misc.UltraGroupBox groupRecorderSettings;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbUseDefaultPresetAsPTZHome;
        private System.Windows.Forms.ComboBox cbPausePatrollingInterval;
        private System.Windows.Forms.ComboBox cbManualPtzInterval;
        private System.Windows.Forms.NumericUpDown tbManualPtzNumber;
        private System.Windows.Forms.NumericUpDown tbPausePatrollingNumber;
        private System.Windows.Forms.ComboBox cbExclusivePtzInterval;
        private System.Windows.Forms.NumericUpDown tbExclusivePtzNumber;
        private Infragistics.Win.Misc.UltraLabel lblPausePatrollingTimeout;
        private Infragistics.Win.Misc.UltraLabel lblResewrvedPtzTimeout;
        private Infragistics.Win.Misc.UltraLabel lblIgnoreDeviceCommunicationTimeout;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbDeviceTimeout;
        private Infragistics.Win.Misc.UltraLabel lblPtzManualTimeout;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPageControlSystemLogs;
        private Infragistics.Win.Misc.UltraGroupBox grMainLogSettings;
        private System.Windows.Forms.CheckBox cbDisableLegacySecurity;
        private Infragistics.Win.Misc.UltraGroupBox grLogSettings;
        private System.Windows.Forms.ComboBox cmbLogLevel;
        private System.Windows.Forms.Label labelLogFilter;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtFramesBeforeLogging;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtPlaybackSequenceLength;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtDaysToKeep;
        private Infragistics.Win.Misc.UltraLabel lblRecords;
        private Infragistics.Win.Misc.UltraLabel lblFramesBeforeLogging;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkUserAccessLogging;
        private Infragistics.Win.Misc.UltraLabel lblSecounds;
        private Infragistics.Win.Misc.UltraLabel lblPlaybackSeqLength;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkEnabled;
        private Infragistics.Win.Misc.UltraLabel lblDaysToKeepLogEntries;
        private Infragistics.Win.UltraWinTree.UltraTree treeLogs;
        private System.Windows.Forms.ImageList imageList;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private System.Windows.Forms.GroupBox gbEmailSettings;
        private System.Windows.Forms.CheckBox chkSmtpUseSsl;
        private System.Windows.Forms.TextBox txtSmtpPort;
        private System.Windows.Forms.Label lblSmtpPort;
        private System.Windows.Forms.Label lblSmtpPassword;
        private System.Windows.Forms.TextBox txtSMTPPassword;
        private System.Windows.Forms.Label lblSmtpUsername;
        private System.Windows.Forms.TextBox txtSMTPUsername;
        private System.Windows.Forms.CheckBox chkSMTPLogon;
        private System.Windows.Forms.TextBox txtSMTPSender;
        private System.Windows.Forms.Label lblSmtpMailAddress;
        private System.Windows.Forms.TextBox txtSMTPServer;
        private System.Windows.Forms.Label lblSmtpServer;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.Misc.UltraGroupBox gpVideoSettings;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtDataRate;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtKeyFrame;
        private Infragistics.Win.Misc.UltraLabel lblQuality;
        private Infragistics.Win.Misc.UltraLabel lblQualityInPercent;
        private Infragistics.Win.Misc.UltraLabel lblWait;
        private Infragistics.Win.Misc.UltraButton btnAbout;
        private Infragistics.Win.Misc.UltraButton btnConfigure;
        private Infragistics.Win.Misc.UltraLabel lblDataRate;
        private Infragistics.Win.Misc.UltraLabel lblKeyFrame;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkDataRate;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkKeyFrame;
        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar sbQuality;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboCompressor;
        private Infragistics.Win.Misc.UltraLabel lblCompressor;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbIPProtocolVersion;
        private Infragistics.Win.Misc.UltraButton btnIPRangeAdd;
        private Infragistics.Win.Misc.UltraButton btnIPRangeRemove;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel7;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridIPRange;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource dsIPRange;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl6;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel9;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtBookmarkPostTime;
        private Infragistics.Win.Misc.UltraLabel ultraLabel13;
        private Infragistics.Win.Misc.UltraLabel ultraLabel12;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtBookmarkPreTime;
        private Infragistics.Win.Misc.UltraLabel ultraLabel10;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtBookmarkIDPrefix;
        private Infragistics.Win.Misc.UltraLabel ultraLabel11;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl8;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox4;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShowInfoOnEnableEdgeStorage;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl12;
        private System.Windows.Forms.GroupBox gBoxRedirectUri;
        private System.Windows.Forms.DataGridView gridRedirectUri;
        private System.Windows.Forms.DataGridViewTextBoxColumn RedirectUriIdColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn RedirectUriValueColumn;
        private System.Windows.Forms.Button btnRedirectUriRemove;
        private System.Windows.Forms.Button btnRedirectUriEdit;
        private System.Windows.Forms.Button btnRedirectUriAdd;
        private System.Windows.Forms.GroupBox gBoxRegistredClaims;
        private System.Windows.Forms.DataGridView gridRegisteredClaims;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClaimIdColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn RegisteredClaimLoginProviderIdColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ExternalIdpNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClaimNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClaimDisplayNameColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ClaimCaseSensitiveColumn;
        private System.Windows.Forms.Button btnRegClaimsRemove;
        private System.Windows.Forms.Button btnRegClaimsEdit;
        private System.Windows.Forms.Button btnRegClaimsAdd;
        private System.Windows.Forms.GroupBox gBoxExternalIdp;
        private System.Windows.Forms.DataGridView gridExternalIdp;
        private System.Windows.Forms.DataGridViewTextBoxColumn LoginProviderIdColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn AuthEnabledColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn AuthNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn AuthenticationAuthColumn;
        private System.Windows.Forms.Button btnExtIdpRemove;
        private System.Windows.Forms.Button btnExtIdpEdit;
        private System.Windows.Forms.Button btnExtIdpAdd;
        private System.Windows.Forms.Panel panel1;
        private Infragistics.Win.Misc.UltraButton cmdHelp;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraButton btnOK;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl9;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBoxEvidenceLock;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxOptionName;
        private System.Windows.Forms.TextBox textBoxTimeUnit;
        private System.Windows.Forms.ComboBox comboBoxTimeType;
        private System.Windows.Forms.Button buttonRemoveTime;
        private System.Windows.Forms.Button buttonAddTime;
        private System.Windows.Forms.Button buttonRemoveOption;
        private System.Windows.Forms.Button buttonAddOption;
        private System.Windows.Forms.ListView listViewTimes;
        private System.Windows.Forms.ListView listViewOptions;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl10;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBoxAudioMessages;
        private System.Windows.Forms.Button buttonPlay;
        private System.Windows.Forms.Button buttonAudioRemove;
        private System.Windows.Forms.Button buttonAudioEdit;
        private System.Windows.Forms.Button buttonAudioAdd;
        private System.Windows.Forms.ListView listViewAudioMessages;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderDescription;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl11;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBoxPrivacy;
        private Infragistics.Win.Misc.UltraLabel ultraLabelLegalInfo;
        private System.Windows.Forms.LinkLabel linkLabelUsageData;
        private Infragistics.Win.Misc.UltraLabel ultraLabelUsageDataInfo;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkCollectUserData;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl7;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.Misc.UltraGroupBox grpCustomEvents;
        private Infragistics.Win.Misc.UltraButton btnDeleteEvent;
        private Infragistics.Win.Misc.UltraButton btnEditEvent;
        private Infragistics.Win.Misc.UltraButton btnNewEvent;
        private Infragistics.Win.UltraWinTree.UltraTree treeCustomEvents;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl TabControl;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkCollectTelemetry;
    }
}
