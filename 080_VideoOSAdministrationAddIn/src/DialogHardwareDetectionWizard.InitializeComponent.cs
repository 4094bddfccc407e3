/*
 * Builds the hardware detection wizard: nine keyed tab pages, their grids and columns, the event
 * handler wiring, and the Back, Next, Cancel and Help buttons shared by every page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using VideoOS.Common.Controls;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// This form enables scanning for new hardware.
	/// </summary>
	public partial class DialogHardwareDetectionWizard : HelpForm
	{
        #region Designer code ---------------------------------------------------------------

        /// <summary>
        /// Layout and initialization stay suspended until every control is configured, so grids and
        /// tabs are not laid out halfway through setup.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogHardwareDetectionWizard));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle ColumnCredentialsUserName_dataGridViewCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle ColumnScanRangeStartIPAddress_dataGridViewCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle ColumnScanRangeEndIPAddress_dataGridViewCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle ColumnScanRangePort_dataGridViewCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle ColumnNamingName_dataGridViewCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle21 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle22 = new System.Windows.Forms.DataGridViewCellStyle();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab7 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab8 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab9 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle23 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle24 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle25 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle26 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle27 = new System.Windows.Forms.DataGridViewCellStyle();
			this.TabPageControlWelcome = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.mainLogo1 = new VideoOS.Common.Controls.LogoVerticalResizable();
			this.pnlWelcomeIntro = new System.Windows.Forms.Panel();
			this.radioWelcomeHosted = new System.Windows.Forms.RadioButton();
			this.radioWelcomeExpress = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.lblDetectMethodHeader = new Infragistics.Win.Misc.UltraLabel();
			this.lblWelcome1 = new Infragistics.Win.Misc.UltraLabel();
			this.radioWelcomeManual = new System.Windows.Forms.RadioButton();
			this.radioWelcomeAutomatic = new System.Windows.Forms.RadioButton();
			this.lblWelcome = new Infragistics.Win.Misc.UltraLabel();
			this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.pnlCredentialsWrapper = new System.Windows.Forms.Panel();
			this.pnlCredentials = new System.Windows.Forms.Panel();
			this.btnRemoveCredential = new System.Windows.Forms.Button();
			this.btnAddCredential = new System.Windows.Forms.Button();
			this.dataGridCredentials = new System.Windows.Forms.DataGridView();
			this.ColumnCredentialsInclude = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.ColumnCredentialsUserName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnCredentialsPassword = new VideoOS.Common.Controls.DataGridViewPasswordTextBoxColumn();
			this.pnlProtocolControls = new System.Windows.Forms.Panel();
			this.lblProtocol = new Infragistics.Win.Misc.UltraLabel();
			this.radioSecureProtocol = new System.Windows.Forms.RadioButton();
			this.radioUnsecureProtocol = new System.Windows.Forms.RadioButton();
			this.logoHorizontalResizable1 = new VideoOS.Common.Controls.LogoHorizontalResizable();
			this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.btnClearAllDrivers = new Infragistics.Win.Misc.UltraButton();
			this.btnSelectAllDrivers = new Infragistics.Win.Misc.UltraButton();
			this.logoHorizontalResizable2 = new VideoOS.Common.Controls.LogoHorizontalResizable();
			this.driverTree = new Infragistics.Win.UltraWinTree.UltraTree();
			this.TabPageControlSelectScanRange = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.btnRemoveScanRange = new System.Windows.Forms.Button();
			this.btnAddScanRange = new System.Windows.Forms.Button();
			this.dataGridScanRanges = new System.Windows.Forms.DataGridView();
			this.ColumnScanRangeInclude = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.ColumnScanRangeStartIPAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnScanRangeEndIPAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnUseSecurePort = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.ColumnScanRangePort = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.logoHorizontalResizable3 = new VideoOS.Common.Controls.LogoHorizontalResizable();
			this.TabPageControlSelectHardware = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.dataGridManual = new System.Windows.Forms.DataGridView();
			this.ColumnManualAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnManualPort = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnIsSecurePort = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.ColumnManualSecurePort = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnManualHardwareDriver = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.btnRemoveManual = new System.Windows.Forms.Button();
			this.btnAddManual = new System.Windows.Forms.Button();
			this.logoHorizontalResizable4 = new VideoOS.Common.Controls.LogoHorizontalResizable();
			this.TabPageControlScanningProgress = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.chkShowHardwareAlreadyAdded = new System.Windows.Forms.CheckBox();
			this.btnStopDetection = new System.Windows.Forms.Button();
			this.logoHorizontalResizable5 = new VideoOS.Common.Controls.LogoHorizontalResizable();
			this.detectionProgressBar = new System.Windows.Forms.ProgressBar();
			this.pnlGridIpv6 = new System.Windows.Forms.Panel();
			this.pnlGrid = new System.Windows.Forms.Panel();
			this.lblDetected = new System.Windows.Forms.Label();
			this.dataGridDetection = new System.Windows.Forms.DataGridView();
			this.ColumnScanningAdd = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.ColumnScanningHostedHardware = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnScanningAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnScanningPort = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnScanningHardwareDriver = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnScanningStatus = new VideoOS.Common.Controls.DataGridViewTextAndImageColumn();
			this.ColumnSecurePort = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnAdditionalPort = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.pnlIpv6 = new System.Windows.Forms.Panel();
			this.chkShowIPv6AddressesInstead = new System.Windows.Forms.CheckBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnBack = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.lblButtonBarDivider = new System.Windows.Forms.Label();
			this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.dataGridHardwareSetupInfo = new System.Windows.Forms.DataGridView();
			this.ColumnSetupInfoHostedHardware = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnSetupInfoAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnSetupInfoPort = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnSetupInfoHardwareDriver = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnSetupInfoStatus = new VideoOS.Common.Controls.DataGridViewTextAndImageColumn();
			this.lblCollected = new System.Windows.Forms.Label();
			this.btnStopCollecting = new System.Windows.Forms.Button();
			this.collectingProgressBar = new System.Windows.Forms.ProgressBar();
			this.logoHorizontalResizable6 = new VideoOS.Common.Controls.LogoHorizontalResizable();
			this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.gBoxNamingDeviceTypes = new System.Windows.Forms.GroupBox();
			this.cBoxNamingMicrophone = new System.Windows.Forms.CheckBox();
			this.cBoxNamingSpeaker = new System.Windows.Forms.CheckBox();
			this.cBoxNamingMetadata = new System.Windows.Forms.CheckBox();
			this.cBoxNamingInputs = new System.Windows.Forms.CheckBox();
			this.cBoxNamingOutputs = new System.Windows.Forms.CheckBox();
			this.cBoxNamingCameras = new System.Windows.Forms.CheckBox();
			this.cBoxNamingHardware = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.cBoxNamingDeviceTemplate = new System.Windows.Forms.ComboBox();
			this.cBoxNamingHardwareTemplate = new System.Windows.Forms.ComboBox();
			this.dataGridNaming = new System.Windows.Forms.DataGridView();
			this.ColumnNamingHardwareToAdd = new VideoOS.Common.Controls.DataGridViewTextAndImageColumn();
			this.ColumnNamingEnabled = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.ColumnNamingName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.logoHorizontalResizable7 = new VideoOS.Common.Controls.LogoHorizontalResizable();
			this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.btnGroupingMetadata = new System.Windows.Forms.Button();
			this.txtGroupingMetadata = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.lblDefaultMetadataGroup = new System.Windows.Forms.Label();
			this.btnGroupingOutput = new System.Windows.Forms.Button();
			this.btnGroupingInput = new System.Windows.Forms.Button();
			this.btnGroupingSpeaker = new System.Windows.Forms.Button();
			this.btnGroupingMicrophone = new System.Windows.Forms.Button();
			this.txtGroupingOutput = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.txtGroupingInput = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.txtGroupingSpeaker = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.txtGroupingMicrophone = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.txtGroupingCamera = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.btnGroupingCamera = new System.Windows.Forms.Button();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.dataGridGrouping = new System.Windows.Forms.DataGridView();
			this.ColumnGroupingDevices = new VideoOS.Common.Controls.DataGridViewTextAndImageColumn();
			this.ColumnGroupingAddToGroup = new VideoOS.Common.Controls.DataGridViewComboAndImageColumn();
			this.logoHorizontalResizable8 = new VideoOS.Common.Controls.LogoHorizontalResizable();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.TabPageControlHardwareConfirmation = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.pnlWelcome = new System.Windows.Forms.Panel();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.TabSharedControlsPage = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.Wizard = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn13 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn14 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn15 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn16 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.TabPageControlWelcome.SuspendLayout();
			this.pnlWelcomeIntro.SuspendLayout();
			this.ultraTabPageControl2.SuspendLayout();
			this.pnlCredentialsWrapper.SuspendLayout();
			this.pnlCredentials.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridCredentials)).BeginInit();
			this.pnlProtocolControls.SuspendLayout();
			this.ultraTabPageControl3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.driverTree)).BeginInit();
			this.TabPageControlSelectScanRange.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridScanRanges)).BeginInit();
			this.TabPageControlSelectHardware.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridManual)).BeginInit();
			this.TabPageControlScanningProgress.SuspendLayout();
			this.pnlGridIpv6.SuspendLayout();
			this.pnlGrid.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridDetection)).BeginInit();
			this.pnlIpv6.SuspendLayout();
			this.ultraTabPageControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridHardwareSetupInfo)).BeginInit();
			this.ultraTabPageControl4.SuspendLayout();
			this.gBoxNamingDeviceTypes.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridNaming)).BeginInit();
			this.ultraTabPageControl5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtGroupingMetadata)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtGroupingOutput)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtGroupingInput)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtGroupingSpeaker)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtGroupingMicrophone)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtGroupingCamera)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridGrouping)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Wizard)).BeginInit();
			this.Wizard.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// TabPageControlWelcome
			// 
			this.TabPageControlWelcome.Controls.Add(this.mainLogo1);
			this.TabPageControlWelcome.Controls.Add(this.pnlWelcomeIntro);
			resources.ApplyResources(this.TabPageControlWelcome, "TabPageControlWelcome");
			this.TabPageControlWelcome.Name = "TabPageControlWelcome";
			// 
			// mainLogo1
			// 
			resources.ApplyResources(this.mainLogo1, "mainLogo1");
			this.mainLogo1.Name = "mainLogo1";
			this.mainLogo1.TabStop = false;
			// 
			// pnlWelcomeIntro
			// 
			resources.ApplyResources(this.pnlWelcomeIntro, "pnlWelcomeIntro");
			this.pnlWelcomeIntro.BackColor = System.Drawing.Color.White;
			this.pnlWelcomeIntro.Controls.Add(this.radioWelcomeHosted);
			this.pnlWelcomeIntro.Controls.Add(this.radioWelcomeExpress);
			this.pnlWelcomeIntro.Controls.Add(this.label2);
			this.pnlWelcomeIntro.Controls.Add(this.lblDetectMethodHeader);
			this.pnlWelcomeIntro.Controls.Add(this.lblWelcome1);
			this.pnlWelcomeIntro.Controls.Add(this.radioWelcomeManual);
			this.pnlWelcomeIntro.Controls.Add(this.radioWelcomeAutomatic);
			this.pnlWelcomeIntro.Controls.Add(this.lblWelcome);
			this.pnlWelcomeIntro.Name = "pnlWelcomeIntro";
			this.pnlWelcomeIntro.TabStop = true;
			// 
			// radioWelcomeHosted
			// 
			resources.ApplyResources(this.radioWelcomeHosted, "radioWelcomeHosted");
			this.radioWelcomeHosted.Name = "radioWelcomeHosted";
			// 
			// radioWelcomeExpress
			// 
			resources.ApplyResources(this.radioWelcomeExpress, "radioWelcomeExpress");
			this.radioWelcomeExpress.Checked = true;
			this.radioWelcomeExpress.Name = "radioWelcomeExpress";
			this.radioWelcomeExpress.TabStop = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.BackColor = System.Drawing.SystemColors.GrayText;
			this.label2.Name = "label2";
			// 
			// lblDetectMethodHeader
			// 
			resources.ApplyResources(this.lblDetectMethodHeader, "lblDetectMethodHeader");
			this.lblDetectMethodHeader.Name = "lblDetectMethodHeader";
			// 
			// lblWelcome1
			// 
			resources.ApplyResources(this.lblWelcome1, "lblWelcome1");
			this.lblWelcome1.Name = "lblWelcome1";
			// 
			// radioWelcomeManual
			// 
			resources.ApplyResources(this.radioWelcomeManual, "radioWelcomeManual");
			this.radioWelcomeManual.Name = "radioWelcomeManual";
			// 
			// radioWelcomeAutomatic
			// 
			resources.ApplyResources(this.radioWelcomeAutomatic, "radioWelcomeAutomatic");
			this.radioWelcomeAutomatic.Name = "radioWelcomeAutomatic";
			// 
			// lblWelcome
			// 
			resources.ApplyResources(this.lblWelcome, "lblWelcome");
			this.lblWelcome.Name = "lblWelcome";
			// 
			// ultraTabPageControl2
			// 
			this.ultraTabPageControl2.Controls.Add(this.pnlCredentialsWrapper);
			this.ultraTabPageControl2.Controls.Add(this.logoHorizontalResizable1);
			resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
			this.ultraTabPageControl2.Name = "ultraTabPageControl2";
			// 
			// pnlCredentialsWrapper
			// 
			resources.ApplyResources(this.pnlCredentialsWrapper, "pnlCredentialsWrapper");
			this.pnlCredentialsWrapper.Controls.Add(this.pnlCredentials);
			this.pnlCredentialsWrapper.Controls.Add(this.pnlProtocolControls);
			this.pnlCredentialsWrapper.Name = "pnlCredentialsWrapper";
			// 
			// pnlCredentials
			// 
			resources.ApplyResources(this.pnlCredentials, "pnlCredentials");
			this.pnlCredentials.Controls.Add(this.btnRemoveCredential);
			this.pnlCredentials.Controls.Add(this.btnAddCredential);
			this.pnlCredentials.Controls.Add(this.dataGridCredentials);
			this.pnlCredentials.Name = "pnlCredentials";
			// 
			// btnRemoveCredential
			// 
			resources.ApplyResources(this.btnRemoveCredential, "btnRemoveCredential");
			this.btnRemoveCredential.Name = "btnRemoveCredential";
			this.btnRemoveCredential.UseVisualStyleBackColor = true;
			this.btnRemoveCredential.Click += new System.EventHandler(this.btnRemoveCredential_Click);
			// 
			// btnAddCredential
			// 
			resources.ApplyResources(this.btnAddCredential, "btnAddCredential");
			this.btnAddCredential.Name = "btnAddCredential";
			this.btnAddCredential.UseVisualStyleBackColor = true;
			this.btnAddCredential.Click += new System.EventHandler(this.btnAddCredential_Click);
			// 
			// dataGridCredentials
			// 
			this.dataGridCredentials.AllowUserToAddRows = false;
			this.dataGridCredentials.AllowUserToDeleteRows = false;
			this.dataGridCredentials.AllowUserToResizeRows = false;
			resources.ApplyResources(this.dataGridCredentials, "dataGridCredentials");
			this.dataGridCredentials.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridCredentials.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridCredentials.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridCredentials.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dataGridCredentials.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnCredentialsInclude,
            this.ColumnCredentialsUserName,
            this.ColumnCredentialsPassword});
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridCredentials.DefaultCellStyle = dataGridViewCellStyle2;
			this.dataGridCredentials.MultiSelect = false;
			this.dataGridCredentials.Name = "dataGridCredentials";
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridCredentials.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dataGridCredentials.RowHeadersVisible = false;
			this.dataGridCredentials.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridCredentials.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridCredentials_CellValueChanged);
			this.dataGridCredentials.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridCredentials_CurrentCellDirtyStateChanged);
			this.dataGridCredentials.SelectionChanged += new System.EventHandler(this.dataGridCredentials_SelectionChanged);
			// 
			// ColumnCredentialsInclude
			// 
			this.ColumnCredentialsInclude.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.ColumnCredentialsInclude.FillWeight = 10F;
			resources.ApplyResources(this.ColumnCredentialsInclude, "ColumnCredentialsInclude");
			this.ColumnCredentialsInclude.Name = "ColumnCredentialsInclude";
			// 
			// ColumnCredentialsUserName
			// 
			this.ColumnCredentialsUserName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			ColumnCredentialsUserName_dataGridViewCellStyle.NullValue = "\"\"";
			this.ColumnCredentialsUserName.DefaultCellStyle = ColumnCredentialsUserName_dataGridViewCellStyle;
			this.ColumnCredentialsUserName.FillWeight = 70F;
			resources.ApplyResources(this.ColumnCredentialsUserName, "ColumnCredentialsUserName");
			this.ColumnCredentialsUserName.Name = "ColumnCredentialsUserName";
			this.ColumnCredentialsUserName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// ColumnCredentialsPassword
			// 
			this.ColumnCredentialsPassword.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.ColumnCredentialsPassword, "ColumnCredentialsPassword");
			this.ColumnCredentialsPassword.Name = "ColumnCredentialsPassword";
			this.ColumnCredentialsPassword.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.ColumnCredentialsPassword.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// pnlProtocolControls
			// 
			this.pnlProtocolControls.Controls.Add(this.lblProtocol);
			this.pnlProtocolControls.Controls.Add(this.radioSecureProtocol);
			this.pnlProtocolControls.Controls.Add(this.radioUnsecureProtocol);
			resources.ApplyResources(this.pnlProtocolControls, "pnlProtocolControls");
			this.pnlProtocolControls.Name = "pnlProtocolControls";
			// 
			// lblProtocol
			// 
			resources.ApplyResources(this.lblProtocol, "lblProtocol");
			this.lblProtocol.Name = "lblProtocol";
			// 
			// radioSecureProtocol
			// 
			resources.ApplyResources(this.radioSecureProtocol, "radioSecureProtocol");
			this.radioSecureProtocol.Checked = true;
			this.radioSecureProtocol.Name = "radioSecureProtocol";
			this.radioSecureProtocol.TabStop = true;
			this.radioSecureProtocol.UseVisualStyleBackColor = true;
			// 
			// radioUnsecureProtocol
			// 
			resources.ApplyResources(this.radioUnsecureProtocol, "radioUnsecureProtocol");
			this.radioUnsecureProtocol.Name = "radioUnsecureProtocol";
			this.radioUnsecureProtocol.UseVisualStyleBackColor = true;
			// 
			// logoHorizontalResizable1
			// 
			resources.ApplyResources(this.logoHorizontalResizable1, "logoHorizontalResizable1");
			this.logoHorizontalResizable1.Name = "logoHorizontalResizable1";
			this.logoHorizontalResizable1.TabStop = false;
			// 
			// ultraTabPageControl3
			// 
			this.ultraTabPageControl3.Controls.Add(this.btnClearAllDrivers);
			this.ultraTabPageControl3.Controls.Add(this.btnSelectAllDrivers);
			this.ultraTabPageControl3.Controls.Add(this.logoHorizontalResizable2);
			this.ultraTabPageControl3.Controls.Add(this.driverTree);
			resources.ApplyResources(this.ultraTabPageControl3, "ultraTabPageControl3");
			this.ultraTabPageControl3.Name = "ultraTabPageControl3";
			// 
			// btnClearAllDrivers
			// 
			resources.ApplyResources(this.btnClearAllDrivers, "btnClearAllDrivers");
			this.btnClearAllDrivers.Name = "btnClearAllDrivers";
			this.btnClearAllDrivers.Click += new System.EventHandler(this.btnClearAllDrivers_Click);
			// 
			// btnSelectAllDrivers
			// 
			resources.ApplyResources(this.btnSelectAllDrivers, "btnSelectAllDrivers");
			this.btnSelectAllDrivers.Name = "btnSelectAllDrivers";
			this.btnSelectAllDrivers.Click += new System.EventHandler(this.btnSelectAllDrivers_Click);
			// 
			// logoHorizontalResizable2
			// 
			resources.ApplyResources(this.logoHorizontalResizable2, "logoHorizontalResizable2");
			this.logoHorizontalResizable2.Name = "logoHorizontalResizable2";
			this.logoHorizontalResizable2.TabStop = false;
			// 
			// driverTree
			// 
			resources.ApplyResources(this.driverTree, "driverTree");
			this.driverTree.Name = "driverTree";
			this.driverTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
			this.driverTree.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.driverTree_AfterCheck);
			this.driverTree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.driverTree_MouseUp);
			// 
			// TabPageControlSelectScanRange
			// 
			this.TabPageControlSelectScanRange.Controls.Add(this.btnRemoveScanRange);
			this.TabPageControlSelectScanRange.Controls.Add(this.btnAddScanRange);
			this.TabPageControlSelectScanRange.Controls.Add(this.dataGridScanRanges);
			this.TabPageControlSelectScanRange.Controls.Add(this.logoHorizontalResizable3);
			resources.ApplyResources(this.TabPageControlSelectScanRange, "TabPageControlSelectScanRange");
			this.TabPageControlSelectScanRange.Name = "TabPageControlSelectScanRange";
			// 
			// btnRemoveScanRange
			// 
			resources.ApplyResources(this.btnRemoveScanRange, "btnRemoveScanRange");
			this.btnRemoveScanRange.Name = "btnRemoveScanRange";
			this.btnRemoveScanRange.UseVisualStyleBackColor = true;
			this.btnRemoveScanRange.Click += new System.EventHandler(this.btnRemoveScanRange_Click);
			// 
			// btnAddScanRange
			// 
			resources.ApplyResources(this.btnAddScanRange, "btnAddScanRange");
			this.btnAddScanRange.Name = "btnAddScanRange";
			this.btnAddScanRange.UseVisualStyleBackColor = true;
			this.btnAddScanRange.Click += new System.EventHandler(this.btnAddScanRange_Click);
			// 
			// dataGridScanRanges
			// 
			this.dataGridScanRanges.AllowUserToAddRows = false;
			this.dataGridScanRanges.AllowUserToDeleteRows = false;
			this.dataGridScanRanges.AllowUserToResizeRows = false;
			resources.ApplyResources(this.dataGridScanRanges, "dataGridScanRanges");
			this.dataGridScanRanges.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridScanRanges.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridScanRanges.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
			this.dataGridScanRanges.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridScanRanges.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnScanRangeInclude,
            this.ColumnScanRangeStartIPAddress,
            this.ColumnScanRangeEndIPAddress,
            this.ColumnUseSecurePort,
            this.ColumnScanRangePort});
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridScanRanges.DefaultCellStyle = dataGridViewCellStyle5;
			this.dataGridScanRanges.MultiSelect = false;
			this.dataGridScanRanges.Name = "dataGridScanRanges";
			dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridScanRanges.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
			this.dataGridScanRanges.RowHeadersVisible = false;
			this.dataGridScanRanges.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridScanRanges_CellContentClicked);
			this.dataGridScanRanges.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridScanRanges_CellValueChanged);
			this.dataGridScanRanges.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridScanRanges_CurrentCellDirtyStateChanged);
			this.dataGridScanRanges.SelectionChanged += new System.EventHandler(this.dataGridScanRanges_SelectionChanged);
			// 
			// ColumnScanRangeInclude
			// 
			this.ColumnScanRangeInclude.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.ColumnScanRangeInclude.FillWeight = 10F;
			resources.ApplyResources(this.ColumnScanRangeInclude, "ColumnScanRangeInclude");
			this.ColumnScanRangeInclude.Name = "ColumnScanRangeInclude";
			// 
			// ColumnScanRangeStartIPAddress
			// 
			this.ColumnScanRangeStartIPAddress.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			ColumnScanRangeStartIPAddress_dataGridViewCellStyle.NullValue = "\"\"";
			this.ColumnScanRangeStartIPAddress.DefaultCellStyle = ColumnScanRangeStartIPAddress_dataGridViewCellStyle;
			resources.ApplyResources(this.ColumnScanRangeStartIPAddress, "ColumnScanRangeStartIPAddress");
			this.ColumnScanRangeStartIPAddress.Name = "ColumnScanRangeStartIPAddress";
			// 
			// ColumnScanRangeEndIPAddress
			// 
			this.ColumnScanRangeEndIPAddress.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			ColumnScanRangeEndIPAddress_dataGridViewCellStyle.NullValue = "\"\"";
			this.ColumnScanRangeEndIPAddress.DefaultCellStyle = ColumnScanRangeEndIPAddress_dataGridViewCellStyle;
			resources.ApplyResources(this.ColumnScanRangeEndIPAddress, "ColumnScanRangeEndIPAddress");
			this.ColumnScanRangeEndIPAddress.Name = "ColumnScanRangeEndIPAddress";
			// 
			// ColumnUseSecurePort
			// 
			resources.ApplyResources(this.ColumnUseSecurePort, "ColumnUseSecurePort");
			this.ColumnUseSecurePort.Name = "ColumnUseSecurePort";
			// 
			// ColumnScanRangePort
			// 
			this.ColumnScanRangePort.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			ColumnScanRangePort_dataGridViewCellStyle.NullValue = "\"\"";
			this.ColumnScanRangePort.DefaultCellStyle = ColumnScanRangePort_dataGridViewCellStyle;
			this.ColumnScanRangePort.FillWeight = 50F;
			resources.ApplyResources(this.ColumnScanRangePort, "ColumnScanRangePort");
			this.ColumnScanRangePort.Name = "ColumnScanRangePort";
			// 
			// logoHorizontalResizable3
			// 
			resources.ApplyResources(this.logoHorizontalResizable3, "logoHorizontalResizable3");
			this.logoHorizontalResizable3.Name = "logoHorizontalResizable3";
			this.logoHorizontalResizable3.TabStop = false;
			// 
			// TabPageControlSelectHardware
			// 
			this.TabPageControlSelectHardware.Controls.Add(this.dataGridManual);
			this.TabPageControlSelectHardware.Controls.Add(this.btnRemoveManual);
			this.TabPageControlSelectHardware.Controls.Add(this.btnAddManual);
			this.TabPageControlSelectHardware.Controls.Add(this.logoHorizontalResizable4);
			resources.ApplyResources(this.TabPageControlSelectHardware, "TabPageControlSelectHardware");
			this.TabPageControlSelectHardware.Name = "TabPageControlSelectHardware";
			// 
			// dataGridManual
			// 
			this.dataGridManual.AllowUserToAddRows = false;
			this.dataGridManual.AllowUserToDeleteRows = false;
			this.dataGridManual.AllowUserToResizeRows = false;
			resources.ApplyResources(this.dataGridManual, "dataGridManual");
			this.dataGridManual.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridManual.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
			dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridManual.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
			this.dataGridManual.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridManual.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnManualAddress,
            this.ColumnManualPort,
            this.ColumnIsSecurePort,
            this.ColumnManualSecurePort,
            this.ColumnManualHardwareDriver});
			dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridManual.DefaultCellStyle = dataGridViewCellStyle8;
			this.dataGridManual.MultiSelect = false;
			this.dataGridManual.Name = "dataGridManual";
			dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridManual.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
			this.dataGridManual.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridManual_CellClick);
			this.dataGridManual.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridManual_CellContentClicked);
			this.dataGridManual.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridManual_CellValueChanged);
			this.dataGridManual.RowHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridManual_RowHeaderMouseClick);
			this.dataGridManual.SelectionChanged += new System.EventHandler(this.dataGridManual_SelectionChanged);
			// 
			// ColumnManualAddress
			// 
			this.ColumnManualAddress.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.ColumnManualAddress, "ColumnManualAddress");
			this.ColumnManualAddress.Name = "ColumnManualAddress";
			// 
			// ColumnManualPort
			// 
			this.ColumnManualPort.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			resources.ApplyResources(this.ColumnManualPort, "ColumnManualPort");
			this.ColumnManualPort.Name = "ColumnManualPort";
			// 
			// ColumnIsSecurePort
			// 
			this.ColumnIsSecurePort.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			resources.ApplyResources(this.ColumnIsSecurePort, "ColumnIsSecurePort");
			this.ColumnIsSecurePort.Name = "ColumnIsSecurePort";
			this.ColumnIsSecurePort.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.ColumnIsSecurePort.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// ColumnManualSecurePort
			// 
			this.ColumnManualSecurePort.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.ControlLight;
			dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.GrayText;
			dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.GrayText;
			this.ColumnManualSecurePort.DefaultCellStyle = dataGridViewCellStyle10;
			resources.ApplyResources(this.ColumnManualSecurePort, "ColumnManualSecurePort");
			this.ColumnManualSecurePort.Name = "ColumnManualSecurePort";
			this.ColumnManualSecurePort.ReadOnly = true;
			// 
			// ColumnManualHardwareDriver
			// 
			this.ColumnManualHardwareDriver.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.ColumnManualHardwareDriver, "ColumnManualHardwareDriver");
			this.ColumnManualHardwareDriver.Name = "ColumnManualHardwareDriver";
			this.ColumnManualHardwareDriver.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// btnRemoveManual
			// 
			resources.ApplyResources(this.btnRemoveManual, "btnRemoveManual");
			this.btnRemoveManual.Name = "btnRemoveManual";
			this.btnRemoveManual.UseVisualStyleBackColor = true;
			this.btnRemoveManual.Click += new System.EventHandler(this.btnRemoveManual_Click);
			// 
			// btnAddManual
			// 
			resources.ApplyResources(this.btnAddManual, "btnAddManual");
			this.btnAddManual.Name = "btnAddManual";
			this.btnAddManual.UseVisualStyleBackColor = true;
			this.btnAddManual.Click += new System.EventHandler(this.btnAddManual_Click);
			// 
			// logoHorizontalResizable4
			// 
			resources.ApplyResources(this.logoHorizontalResizable4, "logoHorizontalResizable4");
			this.logoHorizontalResizable4.Name = "logoHorizontalResizable4";
			this.logoHorizontalResizable4.TabStop = false;
			// 
			// TabPageControlScanningProgress
			// 
            this.TabPageControlScanningProgress.Controls.Add(this.chkShowHardwareAlreadyAdded);
			this.TabPageControlScanningProgress.Controls.Add(this.btnStopDetection);
			this.TabPageControlScanningProgress.Controls.Add(this.logoHorizontalResizable5);
			this.TabPageControlScanningProgress.Controls.Add(this.detectionProgressBar);
			this.TabPageControlScanningProgress.Controls.Add(this.pnlGridIpv6);
			this.TabPageControlScanningProgress.Controls.Add(this.btnCancel);
			this.TabPageControlScanningProgress.Controls.Add(this.btnNext);
			this.TabPageControlScanningProgress.Controls.Add(this.btnBack);
			this.TabPageControlScanningProgress.Controls.Add(this.btnHelp);
			this.TabPageControlScanningProgress.Controls.Add(this.lblButtonBarDivider);
			resources.ApplyResources(this.TabPageControlScanningProgress, "TabPageControlScanningProgress");
			this.TabPageControlScanningProgress.Name = "TabPageControlScanningProgress";
			// 
			// chkShowHardwareAlreadyAdded
			// 
			resources.ApplyResources(this.chkShowHardwareAlreadyAdded, "chkShowHardwareAlreadyAdded");
			this.chkShowHardwareAlreadyAdded.Name = "chkShowHardwareAlreadyAdded";
			this.chkShowHardwareAlreadyAdded.CheckedChanged += new System.EventHandler(this.chkShowHardwareAlreadyAdded_CheckedChanged);
			// 
			// btnStopDetection
			// 
			resources.ApplyResources(this.btnStopDetection, "btnStopDetection");
			this.btnStopDetection.Name = "btnStopDetection";
			this.btnStopDetection.UseVisualStyleBackColor = true;
			this.btnStopDetection.Click += new System.EventHandler(this.btnStopDetection_Click);
			// 
			// logoHorizontalResizable5
			// 
			resources.ApplyResources(this.logoHorizontalResizable5, "logoHorizontalResizable5");
			this.logoHorizontalResizable5.Name = "logoHorizontalResizable5";
			this.logoHorizontalResizable5.TabStop = false;
			// 
			// detectionProgressBar
			// 
			resources.ApplyResources(this.detectionProgressBar, "detectionProgressBar");
			this.detectionProgressBar.Name = "detectionProgressBar";
			this.detectionProgressBar.Step = 1;
			// 
			// pnlGridIpv6
			// 
			resources.ApplyResources(this.pnlGridIpv6, "pnlGridIpv6");
			this.pnlGridIpv6.Controls.Add(this.pnlGrid);
			this.pnlGridIpv6.Controls.Add(this.pnlIpv6);
			this.pnlGridIpv6.Name = "pnlGridIpv6";
			// 
			// pnlGrid
			// 
			resources.ApplyResources(this.pnlGrid, "pnlGrid");
			this.pnlGrid.Controls.Add(this.lblDetected);
			this.pnlGrid.Controls.Add(this.dataGridDetection);
			this.pnlGrid.Name = "pnlGrid";
			// 
			// lblDetected
			// 
			resources.ApplyResources(this.lblDetected, "lblDetected");
			this.lblDetected.Name = "lblDetected";
			// 
			// dataGridDetection
			// 
			this.dataGridDetection.AllowUserToAddRows = false;
			this.dataGridDetection.AllowUserToDeleteRows = false;
			this.dataGridDetection.AllowUserToResizeRows = false;
			resources.ApplyResources(this.dataGridDetection, "dataGridDetection");
			this.dataGridDetection.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridDetection.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
			dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridDetection.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle11;
			this.dataGridDetection.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridDetection.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnScanningAdd,
            this.ColumnScanningHostedHardware,
            this.ColumnScanningAddress,
            this.ColumnScanningPort,
            this.ColumnScanningHardwareDriver,
            this.ColumnScanningStatus,
            this.ColumnSecurePort,
            this.ColumnAdditionalPort});
			dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle12.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle12.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle12.SelectionBackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle12.SelectionForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle12.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridDetection.DefaultCellStyle = dataGridViewCellStyle12;
			this.dataGridDetection.MultiSelect = false;
			this.dataGridDetection.Name = "dataGridDetection";
			dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle13.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle13.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle13.SelectionBackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle13.SelectionForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle13.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridDetection.RowHeadersDefaultCellStyle = dataGridViewCellStyle13;
			this.dataGridDetection.RowHeadersVisible = false;
			this.dataGridDetection.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridDetection_CellClick);
			this.dataGridDetection.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridDetection_CellValueChanged);
			this.dataGridDetection.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridDetection_CurrentCellDirtyStateChanged);
			// 
			// ColumnScanningAdd
			// 
			this.ColumnScanningAdd.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.ColumnScanningAdd.FillWeight = 10F;
			resources.ApplyResources(this.ColumnScanningAdd, "ColumnScanningAdd");
			this.ColumnScanningAdd.Name = "ColumnScanningAdd";
			// 
			// ColumnScanningHostedHardware
			// 
			this.ColumnScanningHostedHardware.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.ColumnScanningHostedHardware, "ColumnScanningHostedHardware");
			this.ColumnScanningHostedHardware.Name = "ColumnScanningHostedHardware";
			this.ColumnScanningHostedHardware.ReadOnly = true;
			// 
			// ColumnScanningAddress
			// 
			this.ColumnScanningAddress.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.ColumnScanningAddress, "ColumnScanningAddress");
			this.ColumnScanningAddress.Name = "ColumnScanningAddress";
			this.ColumnScanningAddress.ReadOnly = true;
			// 
			// ColumnScanningPort
			// 
			this.ColumnScanningPort.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			resources.ApplyResources(this.ColumnScanningPort, "ColumnScanningPort");
			this.ColumnScanningPort.Name = "ColumnScanningPort";
			this.ColumnScanningPort.ReadOnly = true;
			// 
			// ColumnScanningHardwareDriver
			// 
			this.ColumnScanningHardwareDriver.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.ColumnScanningHardwareDriver, "ColumnScanningHardwareDriver");
			this.ColumnScanningHardwareDriver.Name = "ColumnScanningHardwareDriver";
			this.ColumnScanningHardwareDriver.ReadOnly = true;
			// 
			// ColumnScanningStatus
			// 
			this.ColumnScanningStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			resources.ApplyResources(this.ColumnScanningStatus, "ColumnScanningStatus");
			this.ColumnScanningStatus.Image = null;
			this.ColumnScanningStatus.ImageOffset = 0;
			this.ColumnScanningStatus.Name = "ColumnScanningStatus";
			this.ColumnScanningStatus.ReadOnly = true;
			this.ColumnScanningStatus.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// ColumnSecurePort
			// 
			resources.ApplyResources(this.ColumnSecurePort, "ColumnSecurePort");
			this.ColumnSecurePort.Name = "ColumnSecurePort";
			this.ColumnSecurePort.ReadOnly = true;
			this.ColumnSecurePort.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// ColumnAdditionalPort
			// 
			this.ColumnAdditionalPort.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			resources.ApplyResources(this.ColumnAdditionalPort, "ColumnAdditionalPort");
			this.ColumnAdditionalPort.Name = "ColumnAdditionalPort";
			this.ColumnAdditionalPort.ReadOnly = true;
			this.ColumnAdditionalPort.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// pnlIpv6
			// 
			this.pnlIpv6.Controls.Add(this.chkShowIPv6AddressesInstead);
			resources.ApplyResources(this.pnlIpv6, "pnlIpv6");
			this.pnlIpv6.Name = "pnlIpv6";
			// 
			// chkShowIPv6AddressesInstead
			// 
			resources.ApplyResources(this.chkShowIPv6AddressesInstead, "chkShowIPv6AddressesInstead");
			this.chkShowIPv6AddressesInstead.Name = "chkShowIPv6AddressesInstead";
			this.chkShowIPv6AddressesInstead.CheckedChanged += new System.EventHandler(this.chkShowIPv6AddressesInstead_CheckedChanged);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnNext
			// 
			resources.ApplyResources(this.btnNext, "btnNext");
			this.btnNext.Name = "btnNext";
			this.btnNext.UseVisualStyleBackColor = true;
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnBack
			// 
			resources.ApplyResources(this.btnBack, "btnBack");
			this.btnBack.Name = "btnBack";
			this.btnBack.UseVisualStyleBackColor = true;
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// lblButtonBarDivider
			// 
			resources.ApplyResources(this.lblButtonBarDivider, "lblButtonBarDivider");
			this.lblButtonBarDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblButtonBarDivider.Name = "lblButtonBarDivider";
			// 
			// ultraTabPageControl1
			// 
			this.ultraTabPageControl1.Controls.Add(this.dataGridHardwareSetupInfo);
			this.ultraTabPageControl1.Controls.Add(this.lblCollected);
			this.ultraTabPageControl1.Controls.Add(this.btnStopCollecting);
			this.ultraTabPageControl1.Controls.Add(this.collectingProgressBar);
			this.ultraTabPageControl1.Controls.Add(this.logoHorizontalResizable6);
			resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			// 
			// dataGridHardwareSetupInfo
			// 
			this.dataGridHardwareSetupInfo.AllowUserToAddRows = false;
			this.dataGridHardwareSetupInfo.AllowUserToDeleteRows = false;
			this.dataGridHardwareSetupInfo.AllowUserToResizeRows = false;
			resources.ApplyResources(this.dataGridHardwareSetupInfo, "dataGridHardwareSetupInfo");
			this.dataGridHardwareSetupInfo.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridHardwareSetupInfo.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
			dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle14.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle14.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle14.SelectionBackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle14.SelectionForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle14.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridHardwareSetupInfo.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle14;
			this.dataGridHardwareSetupInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridHardwareSetupInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnSetupInfoHostedHardware,
            this.ColumnSetupInfoAddress,
            this.ColumnSetupInfoPort,
            this.ColumnSetupInfoHardwareDriver,
            this.ColumnSetupInfoStatus});
			dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle15.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle15.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle15.SelectionBackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle15.SelectionForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle15.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridHardwareSetupInfo.DefaultCellStyle = dataGridViewCellStyle15;
			this.dataGridHardwareSetupInfo.MultiSelect = false;
			this.dataGridHardwareSetupInfo.Name = "dataGridHardwareSetupInfo";
			dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle16.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle16.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle16.SelectionBackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle16.SelectionForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle16.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridHardwareSetupInfo.RowHeadersDefaultCellStyle = dataGridViewCellStyle16;
			this.dataGridHardwareSetupInfo.RowHeadersVisible = false;
			this.dataGridHardwareSetupInfo.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridHardwareSetupInfo_CellClick);
			// 
			// ColumnSetupInfoHostedHardware
			// 
			this.ColumnSetupInfoHostedHardware.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.ColumnSetupInfoHostedHardware, "ColumnSetupInfoHostedHardware");
			this.ColumnSetupInfoHostedHardware.Name = "ColumnSetupInfoHostedHardware";
			this.ColumnSetupInfoHostedHardware.ReadOnly = true;
			// 
			// ColumnSetupInfoAddress
			// 
			this.ColumnSetupInfoAddress.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.ColumnSetupInfoAddress, "ColumnSetupInfoAddress");
			this.ColumnSetupInfoAddress.Name = "ColumnSetupInfoAddress";
			this.ColumnSetupInfoAddress.ReadOnly = true;
			// 
			// ColumnSetupInfoPort
			// 
			this.ColumnSetupInfoPort.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			resources.ApplyResources(this.ColumnSetupInfoPort, "ColumnSetupInfoPort");
			this.ColumnSetupInfoPort.Name = "ColumnSetupInfoPort";
			this.ColumnSetupInfoPort.ReadOnly = true;
			// 
			// ColumnSetupInfoHardwareDriver
			// 
			this.ColumnSetupInfoHardwareDriver.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.ColumnSetupInfoHardwareDriver, "ColumnSetupInfoHardwareDriver");
			this.ColumnSetupInfoHardwareDriver.Name = "ColumnSetupInfoHardwareDriver";
			this.ColumnSetupInfoHardwareDriver.ReadOnly = true;
			// 
			// ColumnSetupInfoStatus
			// 
			this.ColumnSetupInfoStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			resources.ApplyResources(this.ColumnSetupInfoStatus, "ColumnSetupInfoStatus");
			this.ColumnSetupInfoStatus.Image = null;
			this.ColumnSetupInfoStatus.ImageOffset = 0;
			this.ColumnSetupInfoStatus.Name = "ColumnSetupInfoStatus";
			this.ColumnSetupInfoStatus.ReadOnly = true;
			this.ColumnSetupInfoStatus.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// lblCollected
			// 
			resources.ApplyResources(this.lblCollected, "lblCollected");
			this.lblCollected.Name = "lblCollected";
			// 
			// btnStopCollecting
			// 
			resources.ApplyResources(this.btnStopCollecting, "btnStopCollecting");
			this.btnStopCollecting.Name = "btnStopCollecting";
			this.btnStopCollecting.UseVisualStyleBackColor = true;
			this.btnStopCollecting.Click += new System.EventHandler(this.btnStopCollecting_Click);
			// 
			// collectingProgressBar
			// 
			resources.ApplyResources(this.collectingProgressBar, "collectingProgressBar");
			this.collectingProgressBar.Name = "collectingProgressBar";
			this.collectingProgressBar.Step = 1;
			// 
			// logoHorizontalResizable6
			// 
			resources.ApplyResources(this.logoHorizontalResizable6, "logoHorizontalResizable6");
			this.logoHorizontalResizable6.Name = "logoHorizontalResizable6";
			this.logoHorizontalResizable6.TabStop = false;
			// 
			// ultraTabPageControl4
			// 
			this.ultraTabPageControl4.Controls.Add(this.gBoxNamingDeviceTypes);
			this.ultraTabPageControl4.Controls.Add(this.label4);
			this.ultraTabPageControl4.Controls.Add(this.label3);
			this.ultraTabPageControl4.Controls.Add(this.cBoxNamingDeviceTemplate);
			this.ultraTabPageControl4.Controls.Add(this.cBoxNamingHardwareTemplate);
			this.ultraTabPageControl4.Controls.Add(this.dataGridNaming);
			this.ultraTabPageControl4.Controls.Add(this.logoHorizontalResizable7);
			resources.ApplyResources(this.ultraTabPageControl4, "ultraTabPageControl4");
			this.ultraTabPageControl4.Name = "ultraTabPageControl4";
			// 
			// gBoxNamingDeviceTypes
			// 
			resources.ApplyResources(this.gBoxNamingDeviceTypes, "gBoxNamingDeviceTypes");
			this.gBoxNamingDeviceTypes.BackColor = System.Drawing.SystemColors.Control;
			this.gBoxNamingDeviceTypes.Controls.Add(this.cBoxNamingMicrophone);
			this.gBoxNamingDeviceTypes.Controls.Add(this.cBoxNamingSpeaker);
			this.gBoxNamingDeviceTypes.Controls.Add(this.cBoxNamingMetadata);
			this.gBoxNamingDeviceTypes.Controls.Add(this.cBoxNamingInputs);
			this.gBoxNamingDeviceTypes.Controls.Add(this.cBoxNamingOutputs);
			this.gBoxNamingDeviceTypes.Controls.Add(this.cBoxNamingCameras);
			this.gBoxNamingDeviceTypes.Controls.Add(this.cBoxNamingHardware);
			this.gBoxNamingDeviceTypes.Name = "gBoxNamingDeviceTypes";
			this.gBoxNamingDeviceTypes.TabStop = false;
			// 
			// cBoxNamingMicrophone
			// 
			resources.ApplyResources(this.cBoxNamingMicrophone, "cBoxNamingMicrophone");
			this.cBoxNamingMicrophone.Name = "cBoxNamingMicrophone";
			this.cBoxNamingMicrophone.UseVisualStyleBackColor = true;
			this.cBoxNamingMicrophone.CheckedChanged += new System.EventHandler(this.cBoxNamingMicrophone_CheckedChanged);
			// 
			// cBoxNamingSpeaker
			// 
			resources.ApplyResources(this.cBoxNamingSpeaker, "cBoxNamingSpeaker");
			this.cBoxNamingSpeaker.Name = "cBoxNamingSpeaker";
			this.cBoxNamingSpeaker.UseVisualStyleBackColor = true;
			this.cBoxNamingSpeaker.CheckedChanged += new System.EventHandler(this.cBoxNamingSpeaker_CheckedChanged);
			// 
			// cBoxNamingMetadata
			// 
			resources.ApplyResources(this.cBoxNamingMetadata, "cBoxNamingMetadata");
			this.cBoxNamingMetadata.Name = "cBoxNamingMetadata";
			this.cBoxNamingMetadata.UseVisualStyleBackColor = true;
			this.cBoxNamingMetadata.CheckedChanged += new System.EventHandler(this.cBoxNamingMetadata_CheckedChanged);
			// 
			// cBoxNamingInputs
			// 
			resources.ApplyResources(this.cBoxNamingInputs, "cBoxNamingInputs");
			this.cBoxNamingInputs.Name = "cBoxNamingInputs";
			this.cBoxNamingInputs.UseVisualStyleBackColor = true;
			this.cBoxNamingInputs.CheckedChanged += new System.EventHandler(this.cBoxNamingInputs_CheckedChanged);
			// 
			// cBoxNamingOutputs
			// 
			resources.ApplyResources(this.cBoxNamingOutputs, "cBoxNamingOutputs");
			this.cBoxNamingOutputs.Name = "cBoxNamingOutputs";
			this.cBoxNamingOutputs.UseVisualStyleBackColor = true;
			this.cBoxNamingOutputs.CheckedChanged += new System.EventHandler(this.cBoxNamingOutputs_CheckedChanged);
			// 
			// cBoxNamingCameras
			// 
			resources.ApplyResources(this.cBoxNamingCameras, "cBoxNamingCameras");
			this.cBoxNamingCameras.Checked = true;
			this.cBoxNamingCameras.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cBoxNamingCameras.Name = "cBoxNamingCameras";
			this.cBoxNamingCameras.UseVisualStyleBackColor = true;
			this.cBoxNamingCameras.CheckedChanged += new System.EventHandler(this.cBoxNamingCameras_CheckedChanged);
			// 
			// cBoxNamingHardware
			// 
			resources.ApplyResources(this.cBoxNamingHardware, "cBoxNamingHardware");
			this.cBoxNamingHardware.Checked = true;
			this.cBoxNamingHardware.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cBoxNamingHardware.Name = "cBoxNamingHardware";
			this.cBoxNamingHardware.UseVisualStyleBackColor = true;
			this.cBoxNamingHardware.CheckedChanged += new System.EventHandler(this.cBoxNamingHardware_CheckedChanged);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// cBoxNamingDeviceTemplate
			// 
			resources.ApplyResources(this.cBoxNamingDeviceTemplate, "cBoxNamingDeviceTemplate");
			this.cBoxNamingDeviceTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cBoxNamingDeviceTemplate.FormattingEnabled = true;
			this.cBoxNamingDeviceTemplate.Items.AddRange(new object[] {
            resources.GetString("cBoxNamingDeviceTemplate.Items"),
            resources.GetString("cBoxNamingDeviceTemplate.Items1"),
            resources.GetString("cBoxNamingDeviceTemplate.Items2"),
            resources.GetString("cBoxNamingDeviceTemplate.Items3")});
			this.cBoxNamingDeviceTemplate.Name = "cBoxNamingDeviceTemplate";
			this.cBoxNamingDeviceTemplate.SelectedIndexChanged += new System.EventHandler(this.cBoxNamingDeviceTemplate_SelectedIndexChanged);
			// 
			// cBoxNamingHardwareTemplate
			// 
			resources.ApplyResources(this.cBoxNamingHardwareTemplate, "cBoxNamingHardwareTemplate");
			this.cBoxNamingHardwareTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cBoxNamingHardwareTemplate.FormattingEnabled = true;
			this.cBoxNamingHardwareTemplate.Items.AddRange(new object[] {
            resources.GetString("cBoxNamingHardwareTemplate.Items"),
            resources.GetString("cBoxNamingHardwareTemplate.Items1"),
            resources.GetString("cBoxNamingHardwareTemplate.Items2")});
			this.cBoxNamingHardwareTemplate.Name = "cBoxNamingHardwareTemplate";
			this.cBoxNamingHardwareTemplate.SelectedIndexChanged += new System.EventHandler(this.cBoxNamingHardwareTemplate_SelectedIndexChanged);
			// 
			// dataGridNaming
			// 
			this.dataGridNaming.AllowUserToAddRows = false;
			this.dataGridNaming.AllowUserToDeleteRows = false;
			this.dataGridNaming.AllowUserToResizeRows = false;
			resources.ApplyResources(this.dataGridNaming, "dataGridNaming");
			this.dataGridNaming.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridNaming.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
			dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle17.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle17.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle17.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle17.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle17.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridNaming.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle17;
			this.dataGridNaming.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridNaming.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnNamingHardwareToAdd,
            this.ColumnNamingEnabled,
            this.ColumnNamingName});
			dataGridViewCellStyle18.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle18.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle18.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle18.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle18.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle18.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridNaming.DefaultCellStyle = dataGridViewCellStyle18;
			this.dataGridNaming.MultiSelect = false;
			this.dataGridNaming.Name = "dataGridNaming";
			dataGridViewCellStyle19.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle19.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle19.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle19.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle19.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle19.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle19.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridNaming.RowHeadersDefaultCellStyle = dataGridViewCellStyle19;
			this.dataGridNaming.RowHeadersVisible = false;
			this.dataGridNaming.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dataGridNaming.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridNaming_CellEndEdit);
			this.dataGridNaming.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridNaming_CellValueChanged);
			this.dataGridNaming.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridNaming_CurrentCellDirtyStateChanged);
			this.dataGridNaming.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridNaming_EditingControlShowing);
			// 
			// ColumnNamingHardwareToAdd
			// 
			this.ColumnNamingHardwareToAdd.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnNamingHardwareToAdd.FillWeight = 70F;
			resources.ApplyResources(this.ColumnNamingHardwareToAdd, "ColumnNamingHardwareToAdd");
			this.ColumnNamingHardwareToAdd.Image = null;
			this.ColumnNamingHardwareToAdd.ImageOffset = 20;
			this.ColumnNamingHardwareToAdd.Name = "ColumnNamingHardwareToAdd";
			this.ColumnNamingHardwareToAdd.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.ColumnNamingHardwareToAdd.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// ColumnNamingEnabled
			// 
			this.ColumnNamingEnabled.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.ColumnNamingEnabled.FillWeight = 10F;
			resources.ApplyResources(this.ColumnNamingEnabled, "ColumnNamingEnabled");
			this.ColumnNamingEnabled.Name = "ColumnNamingEnabled";
			// 
			// ColumnNamingName
			// 
			this.ColumnNamingName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			ColumnNamingName_dataGridViewCellStyle.NullValue = "\"\"";
			this.ColumnNamingName.DefaultCellStyle = ColumnNamingName_dataGridViewCellStyle;
			resources.ApplyResources(this.ColumnNamingName, "ColumnNamingName");
			this.ColumnNamingName.Name = "ColumnNamingName";
			this.ColumnNamingName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// logoHorizontalResizable7
			// 
			resources.ApplyResources(this.logoHorizontalResizable7, "logoHorizontalResizable7");
			this.logoHorizontalResizable7.Name = "logoHorizontalResizable7";
			this.logoHorizontalResizable7.TabStop = false;
			// 
			// ultraTabPageControl5
			// 
			this.ultraTabPageControl5.Controls.Add(this.btnGroupingMetadata);
			this.ultraTabPageControl5.Controls.Add(this.txtGroupingMetadata);
			this.ultraTabPageControl5.Controls.Add(this.lblDefaultMetadataGroup);
			this.ultraTabPageControl5.Controls.Add(this.btnGroupingOutput);
			this.ultraTabPageControl5.Controls.Add(this.btnGroupingInput);
			this.ultraTabPageControl5.Controls.Add(this.btnGroupingSpeaker);
			this.ultraTabPageControl5.Controls.Add(this.btnGroupingMicrophone);
			this.ultraTabPageControl5.Controls.Add(this.txtGroupingOutput);
			this.ultraTabPageControl5.Controls.Add(this.txtGroupingInput);
			this.ultraTabPageControl5.Controls.Add(this.txtGroupingSpeaker);
			this.ultraTabPageControl5.Controls.Add(this.txtGroupingMicrophone);
			this.ultraTabPageControl5.Controls.Add(this.txtGroupingCamera);
			this.ultraTabPageControl5.Controls.Add(this.btnGroupingCamera);
			this.ultraTabPageControl5.Controls.Add(this.label9);
			this.ultraTabPageControl5.Controls.Add(this.label8);
			this.ultraTabPageControl5.Controls.Add(this.label7);
			this.ultraTabPageControl5.Controls.Add(this.label6);
			this.ultraTabPageControl5.Controls.Add(this.label5);
			this.ultraTabPageControl5.Controls.Add(this.dataGridGrouping);
			this.ultraTabPageControl5.Controls.Add(this.logoHorizontalResizable8);
			resources.ApplyResources(this.ultraTabPageControl5, "ultraTabPageControl5");
			this.ultraTabPageControl5.Name = "ultraTabPageControl5";
			// 
			// btnGroupingMetadata
			// 
			this.btnGroupingMetadata.Image = global::VideoOS.Administration.AddIn.Properties.Resources.Folder_Closed_Flat_16_n_i8;
			resources.ApplyResources(this.btnGroupingMetadata, "btnGroupingMetadata");
			this.btnGroupingMetadata.Name = "btnGroupingMetadata";
			this.btnGroupingMetadata.UseVisualStyleBackColor = true;
			this.btnGroupingMetadata.Click += new System.EventHandler(this.btnGroupingMetadata_Click);
			// 
			// txtGroupingMetadata
			// 
			resources.ApplyResources(this.txtGroupingMetadata, "txtGroupingMetadata");
			this.txtGroupingMetadata.Name = "txtGroupingMetadata";
			this.txtGroupingMetadata.ReadOnly = true;
			this.txtGroupingMetadata.TabStop = false;
			// 
			// lblDefaultMetadataGroup
			// 
			resources.ApplyResources(this.lblDefaultMetadataGroup, "lblDefaultMetadataGroup");
			this.lblDefaultMetadataGroup.Name = "lblDefaultMetadataGroup";
			// 
			// btnGroupingOutput
			// 
			this.btnGroupingOutput.Image = global::VideoOS.Administration.AddIn.Properties.Resources.Folder_Closed_Flat_16_n_i8;
			resources.ApplyResources(this.btnGroupingOutput, "btnGroupingOutput");
			this.btnGroupingOutput.Name = "btnGroupingOutput";
			this.btnGroupingOutput.UseVisualStyleBackColor = true;
			this.btnGroupingOutput.Click += new System.EventHandler(this.btnGroupingOutput_Click);
			// 
			// btnGroupingInput
			// 
			this.btnGroupingInput.Image = global::VideoOS.Administration.AddIn.Properties.Resources.Folder_Closed_Flat_16_n_i8;
			resources.ApplyResources(this.btnGroupingInput, "btnGroupingInput");
			this.btnGroupingInput.Name = "btnGroupingInput";
			this.btnGroupingInput.UseVisualStyleBackColor = true;
			this.btnGroupingInput.Click += new System.EventHandler(this.btnGroupingInput_Click);
			// 
			// btnGroupingSpeaker
			// 
			this.btnGroupingSpeaker.Image = global::VideoOS.Administration.AddIn.Properties.Resources.Folder_Closed_Flat_16_n_i8;
			resources.ApplyResources(this.btnGroupingSpeaker, "btnGroupingSpeaker");
			this.btnGroupingSpeaker.Name = "btnGroupingSpeaker";
			this.btnGroupingSpeaker.UseVisualStyleBackColor = true;
			this.btnGroupingSpeaker.Click += new System.EventHandler(this.btnGroupingSpeaker_Click);
			// 
			// btnGroupingMicrophone
			// 
			this.btnGroupingMicrophone.Image = global::VideoOS.Administration.AddIn.Properties.Resources.Folder_Closed_Flat_16_n_i8;
			resources.ApplyResources(this.btnGroupingMicrophone, "btnGroupingMicrophone");
			this.btnGroupingMicrophone.Name = "btnGroupingMicrophone";
			this.btnGroupingMicrophone.UseVisualStyleBackColor = true;
			this.btnGroupingMicrophone.Click += new System.EventHandler(this.btnGroupingMicrophone_Click);
			// 
			// txtGroupingOutput
			// 
			resources.ApplyResources(this.txtGroupingOutput, "txtGroupingOutput");
			this.txtGroupingOutput.Name = "txtGroupingOutput";
			this.txtGroupingOutput.ReadOnly = true;
			this.txtGroupingOutput.TabStop = false;
			// 
			// txtGroupingInput
			// 
			resources.ApplyResources(this.txtGroupingInput, "txtGroupingInput");
			this.txtGroupingInput.Name = "txtGroupingInput";
			this.txtGroupingInput.ReadOnly = true;
			this.txtGroupingInput.TabStop = false;
			// 
			// txtGroupingSpeaker
			// 
			resources.ApplyResources(this.txtGroupingSpeaker, "txtGroupingSpeaker");
			this.txtGroupingSpeaker.Name = "txtGroupingSpeaker";
			this.txtGroupingSpeaker.ReadOnly = true;
			this.txtGroupingSpeaker.TabStop = false;
			// 
			// txtGroupingMicrophone
			// 
			resources.ApplyResources(this.txtGroupingMicrophone, "txtGroupingMicrophone");
			this.txtGroupingMicrophone.Name = "txtGroupingMicrophone";
			this.txtGroupingMicrophone.ReadOnly = true;
			this.txtGroupingMicrophone.TabStop = false;
			// 
			// txtGroupingCamera
			// 
			resources.ApplyResources(this.txtGroupingCamera, "txtGroupingCamera");
			this.txtGroupingCamera.Name = "txtGroupingCamera";
			this.txtGroupingCamera.ReadOnly = true;
			this.txtGroupingCamera.TabStop = false;
			// 
			// btnGroupingCamera
			// 
			this.btnGroupingCamera.Image = global::VideoOS.Administration.AddIn.Properties.Resources.Folder_Closed_Flat_16_n_i8;
			resources.ApplyResources(this.btnGroupingCamera, "btnGroupingCamera");
			this.btnGroupingCamera.Name = "btnGroupingCamera";
			this.btnGroupingCamera.UseVisualStyleBackColor = true;
			this.btnGroupingCamera.Click += new System.EventHandler(this.btnGroupingCamera_Click);
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// dataGridGrouping
			// 
			this.dataGridGrouping.AllowUserToAddRows = false;
			this.dataGridGrouping.AllowUserToDeleteRows = false;
			this.dataGridGrouping.AllowUserToResizeRows = false;
			resources.ApplyResources(this.dataGridGrouping, "dataGridGrouping");
			this.dataGridGrouping.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridGrouping.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
			dataGridViewCellStyle20.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle20.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle20.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle20.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle20.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle20.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridGrouping.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle20;
			this.dataGridGrouping.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridGrouping.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnGroupingDevices,
            this.ColumnGroupingAddToGroup});
			dataGridViewCellStyle21.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle21.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle21.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle21.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle21.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle21.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridGrouping.DefaultCellStyle = dataGridViewCellStyle21;
			this.dataGridGrouping.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.dataGridGrouping.MultiSelect = false;
			this.dataGridGrouping.Name = "dataGridGrouping";
			dataGridViewCellStyle22.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle22.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle22.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle22.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle22.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle22.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridGrouping.RowHeadersDefaultCellStyle = dataGridViewCellStyle22;
			this.dataGridGrouping.RowHeadersVisible = false;
			this.dataGridGrouping.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			// 
			// ColumnGroupingDevices
			// 
			this.ColumnGroupingDevices.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnGroupingDevices.FillWeight = 86.29442F;
			resources.ApplyResources(this.ColumnGroupingDevices, "ColumnGroupingDevices");
			this.ColumnGroupingDevices.Image = null;
			this.ColumnGroupingDevices.ImageOffset = 20;
			this.ColumnGroupingDevices.Name = "ColumnGroupingDevices";
			this.ColumnGroupingDevices.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.ColumnGroupingDevices.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// ColumnGroupingAddToGroup
			// 
			this.ColumnGroupingAddToGroup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnGroupingAddToGroup.FillWeight = 83.70558F;
			resources.ApplyResources(this.ColumnGroupingAddToGroup, "ColumnGroupingAddToGroup");
			this.ColumnGroupingAddToGroup.Image = null;
			this.ColumnGroupingAddToGroup.ImageOffset = 0;
			this.ColumnGroupingAddToGroup.Name = "ColumnGroupingAddToGroup";
			this.ColumnGroupingAddToGroup.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// logoHorizontalResizable8
			// 
			resources.ApplyResources(this.logoHorizontalResizable8, "logoHorizontalResizable8");
			this.logoHorizontalResizable8.Name = "logoHorizontalResizable8";
			this.logoHorizontalResizable8.TabStop = false;
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "Blue Checkmark 16 n i8.ico");
			this.imageList.Images.SetKeyName(1, "Forbid Sign 1 16 n i8.ico");
			this.imageList.Images.SetKeyName(2, "Unknown 16 n i8.ico");
			this.imageList.Images.SetKeyName(3, "Row Changed 16 n i8.ico");
			this.imageList.Images.SetKeyName(4, "Blue Arrow Right 16 n i8.ico");
			this.imageList.Images.SetKeyName(5, "Error Round Red 16 n i8.ico");
			this.imageList.Images.SetKeyName(6, "warning.ico");
			this.imageList.Images.SetKeyName(7, "Hardware 16 n i8.ico");
			this.imageList.Images.SetKeyName(8, "Camera 16 n i8.ico");
			this.imageList.Images.SetKeyName(9, "Microphone 16 n i8.ico");
			this.imageList.Images.SetKeyName(10, "Speaker 16 n i8.ico");
			this.imageList.Images.SetKeyName(11, "Input 16 n i8.ico");
			this.imageList.Images.SetKeyName(12, "Light Bulb On 16 n i8.ico");
			this.imageList.Images.SetKeyName(13, "Hourglass 16 n i8.ico");
			this.imageList.Images.SetKeyName(14, "folder_closed.ico");
			this.imageList.Images.SetKeyName(15, "folder_open.ico");
			this.imageList.Images.SetKeyName(16, "Interconnected_hardware_16x16.ico");
			this.imageList.Images.SetKeyName(17, "Metadata_device.ico");
			// 
			// TabPageControlHardwareConfirmation
			// 
			resources.ApplyResources(this.TabPageControlHardwareConfirmation, "TabPageControlHardwareConfirmation");
			this.TabPageControlHardwareConfirmation.Name = "TabPageControlHardwareConfirmation";
			// 
			// pnlWelcome
			// 
			resources.ApplyResources(this.pnlWelcome, "pnlWelcome");
			this.pnlWelcome.BackColor = System.Drawing.SystemColors.Window;
			this.pnlWelcome.Name = "pnlWelcome";
			// 
			// ultraLabel2
			// 
			this.ultraLabel2.BackColorInternal = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
			this.ultraLabel2.Name = "ultraLabel2";
			// 
			// TabSharedControlsPage
			// 
			resources.ApplyResources(this.TabSharedControlsPage, "TabSharedControlsPage");
			this.TabSharedControlsPage.Name = "TabSharedControlsPage";
			// 
			// Wizard
			// 
			this.Wizard.Controls.Add(this.TabSharedControlsPage);
			this.Wizard.Controls.Add(this.TabPageControlWelcome);
			this.Wizard.Controls.Add(this.TabPageControlSelectScanRange);
			this.Wizard.Controls.Add(this.ultraTabPageControl1);
			this.Wizard.Controls.Add(this.ultraTabPageControl2);
			this.Wizard.Controls.Add(this.ultraTabPageControl3);
			this.Wizard.Controls.Add(this.ultraTabPageControl4);
			this.Wizard.Controls.Add(this.ultraTabPageControl5);
			this.Wizard.Controls.Add(this.TabPageControlScanningProgress);
			this.Wizard.Controls.Add(this.TabPageControlSelectHardware);
			resources.ApplyResources(this.Wizard, "Wizard");
			this.Wizard.Name = "Wizard";
			this.Wizard.SharedControls.AddRange(new System.Windows.Forms.Control[] {
            this.btnCancel,
            this.btnNext,
            this.btnBack,
            this.btnHelp,
            this.lblButtonBarDivider});
			this.Wizard.SharedControlsPage = this.TabSharedControlsPage;
			this.Wizard.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Wizard;
			// 
			// ultraTab1
			// 
			ultraTab1.Key = "Welcome";
			ultraTab1.TabPage = this.TabPageControlWelcome;
			resources.ApplyResources(ultraTab1, "ultraTab1");
			ultraTab1.ForceApplyResources = "";
			// 
			// ultraTab2
			// 
			ultraTab2.Key = "Credentials";
			ultraTab2.TabPage = this.ultraTabPageControl2;
			resources.ApplyResources(ultraTab2, "ultraTab2");
			ultraTab2.ForceApplyResources = "";
			// 
			// ultraTab3
			// 
			ultraTab3.Key = "Drivers";
			ultraTab3.TabPage = this.ultraTabPageControl3;
			resources.ApplyResources(ultraTab3, "ultraTab3");
			ultraTab3.ForceApplyResources = "";
			// 
			// ultraTab4
			// 
			ultraTab4.Key = "ScanRanges";
			ultraTab4.TabPage = this.TabPageControlSelectScanRange;
			resources.ApplyResources(ultraTab4, "ultraTab4");
			ultraTab4.ForceApplyResources = "";
			// 
			// ultraTab5
			// 
			ultraTab5.Key = "ManualHardware";
			ultraTab5.TabPage = this.TabPageControlSelectHardware;
			resources.ApplyResources(ultraTab5, "ultraTab5");
			ultraTab5.ForceApplyResources = "";
			// 
			// ultraTab6
			// 
			ultraTab6.Key = "HardwareScanning";
			ultraTab6.TabPage = this.TabPageControlScanningProgress;
			resources.ApplyResources(ultraTab6, "ultraTab6");
			ultraTab6.ForceApplyResources = "";
			// 
			// ultraTab7
			// 
			ultraTab7.Key = "HardwareSetupInfo";
			ultraTab7.TabPage = this.ultraTabPageControl1;
			resources.ApplyResources(ultraTab7, "ultraTab7");
			ultraTab7.ForceApplyResources = "";
			// 
			// ultraTab8
			// 
			ultraTab8.Key = "Naming";
			ultraTab8.TabPage = this.ultraTabPageControl4;
			resources.ApplyResources(ultraTab8, "ultraTab8");
			ultraTab8.ForceApplyResources = "";
			// 
			// ultraTab9
			// 
			ultraTab9.Key = "Grouping";
			ultraTab9.TabPage = this.ultraTabPageControl5;
			resources.ApplyResources(ultraTab9, "ultraTab9");
			ultraTab9.ForceApplyResources = "";
			this.Wizard.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5,
            ultraTab6,
            ultraTab7,
            ultraTab8,
            ultraTab9});
			this.Wizard.TabStop = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.SystemColors.HotTrack;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			dataGridViewCellStyle23.NullValue = "\"\"";
			this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle23;
			resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			dataGridViewCellStyle24.NullValue = "\"\"";
			this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle24;
			resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			// 
			// dataGridViewTextBoxColumn3
			// 
			this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			dataGridViewCellStyle25.NullValue = "\"\"";
			this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle25;
			this.dataGridViewTextBoxColumn3.FillWeight = 50F;
			resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
			this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			// 
			// dataGridViewTextBoxColumn4
			// 
			this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewTextBoxColumn4.FillWeight = 70F;
			resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
			this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
			// 
			// dataGridViewTextBoxColumn5
			// 
			this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
			this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
			// 
			// dataGridViewComboBoxColumn1
			// 
			this.dataGridViewComboBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.dataGridViewComboBoxColumn1, "dataGridViewComboBoxColumn1");
			this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
			this.dataGridViewComboBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// dataGridViewTextBoxColumn6
			// 
			this.dataGridViewTextBoxColumn6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
			this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
			this.dataGridViewTextBoxColumn6.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn7
			// 
			this.dataGridViewTextBoxColumn7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.dataGridViewTextBoxColumn7, "dataGridViewTextBoxColumn7");
			this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
			this.dataGridViewTextBoxColumn7.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn8
			// 
			this.dataGridViewTextBoxColumn8.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			resources.ApplyResources(this.dataGridViewTextBoxColumn8, "dataGridViewTextBoxColumn8");
			this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
			this.dataGridViewTextBoxColumn8.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn9
			// 
			this.dataGridViewTextBoxColumn9.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.dataGridViewTextBoxColumn9, "dataGridViewTextBoxColumn9");
			this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
			this.dataGridViewTextBoxColumn9.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn10
			// 
			this.dataGridViewTextBoxColumn10.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.dataGridViewTextBoxColumn10, "dataGridViewTextBoxColumn10");
			this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
			this.dataGridViewTextBoxColumn10.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn11
			// 
			this.dataGridViewTextBoxColumn11.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.dataGridViewTextBoxColumn11, "dataGridViewTextBoxColumn11");
			this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
			this.dataGridViewTextBoxColumn11.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn12
			// 
			this.dataGridViewTextBoxColumn12.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			resources.ApplyResources(this.dataGridViewTextBoxColumn12, "dataGridViewTextBoxColumn12");
			this.dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
			this.dataGridViewTextBoxColumn12.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn13
			// 
			this.dataGridViewTextBoxColumn13.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.dataGridViewTextBoxColumn13, "dataGridViewTextBoxColumn13");
			this.dataGridViewTextBoxColumn13.Name = "dataGridViewTextBoxColumn13";
			this.dataGridViewTextBoxColumn13.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn14
			// 
			resources.ApplyResources(this.dataGridViewTextBoxColumn14, "dataGridViewTextBoxColumn14");
			this.dataGridViewTextBoxColumn14.Name = "dataGridViewTextBoxColumn14";
			this.dataGridViewTextBoxColumn14.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn15
			// 
			this.dataGridViewTextBoxColumn15.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			dataGridViewCellStyle26.NullValue = "\"\"";
			this.dataGridViewTextBoxColumn15.DefaultCellStyle = dataGridViewCellStyle26;
			this.dataGridViewTextBoxColumn15.FillWeight = 70F;
			resources.ApplyResources(this.dataGridViewTextBoxColumn15, "dataGridViewTextBoxColumn15");
			this.dataGridViewTextBoxColumn15.Name = "dataGridViewTextBoxColumn15";
			this.dataGridViewTextBoxColumn15.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// dataGridViewTextBoxColumn16
			// 
			this.dataGridViewTextBoxColumn16.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			dataGridViewCellStyle27.NullValue = "\"\"";
			this.dataGridViewTextBoxColumn16.DefaultCellStyle = dataGridViewCellStyle27;
			resources.ApplyResources(this.dataGridViewTextBoxColumn16, "dataGridViewTextBoxColumn16");
			this.dataGridViewTextBoxColumn16.Name = "dataGridViewTextBoxColumn16";
			this.dataGridViewTextBoxColumn16.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// DialogHardwareDetectionWizard
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.Wizard);
			this.MinimizeBox = false;
			this.Name = "DialogHardwareDetectionWizard";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.DialogHardwareDetectionWizard_Load);
			this.TabPageControlWelcome.ResumeLayout(false);
			this.pnlWelcomeIntro.ResumeLayout(false);
			this.ultraTabPageControl2.ResumeLayout(false);
			this.pnlCredentialsWrapper.ResumeLayout(false);
			this.pnlCredentials.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridCredentials)).EndInit();
			this.pnlProtocolControls.ResumeLayout(false);
			this.pnlProtocolControls.PerformLayout();
			this.ultraTabPageControl3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.driverTree)).EndInit();
			this.TabPageControlSelectScanRange.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridScanRanges)).EndInit();
			this.TabPageControlSelectHardware.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridManual)).EndInit();
			this.TabPageControlScanningProgress.ResumeLayout(false);
            this.TabPageControlScanningProgress.PerformLayout();
			this.pnlGridIpv6.ResumeLayout(false);
			this.pnlGrid.ResumeLayout(false);
			this.pnlGrid.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridDetection)).EndInit();
			this.pnlIpv6.ResumeLayout(false);
			this.pnlIpv6.PerformLayout();
			this.ultraTabPageControl1.ResumeLayout(false);
			this.ultraTabPageControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridHardwareSetupInfo)).EndInit();
			this.ultraTabPageControl4.ResumeLayout(false);
			this.gBoxNamingDeviceTypes.ResumeLayout(false);
			this.gBoxNamingDeviceTypes.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridNaming)).EndInit();
			this.ultraTabPageControl5.ResumeLayout(false);
			this.ultraTabPageControl5.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtGroupingMetadata)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtGroupingOutput)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtGroupingInput)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtGroupingSpeaker)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtGroupingMicrophone)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtGroupingCamera)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridGrouping)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Wizard)).EndInit();
			this.Wizard.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
    }
}
