namespace VideoOS.Administration.AddIn
{
    partial class DialogHardwareDetectionWizard
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // The wizard's pages in the order of its tabs (Wizard.Tabs): a tab's index is its page.
        private enum TabPage
        {
            Welcome,
            Credentials,
            Drivers,
            ScanRanges,
            ManualHardware,
            HardwareScanning,
            HardwareSetupInfo,
            Naming,
            Grouping
        }

        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPageControlWelcome;
        private VideoOS.Common.Controls.LogoVerticalResizable mainLogo1;
        private System.Windows.Forms.Panel pnlWelcomeIntro;
        private System.Windows.Forms.RadioButton radioWelcomeHosted;
        private System.Windows.Forms.RadioButton radioWelcomeExpress;
        private System.Windows.Forms.Label label2;
        private Infragistics.Win.Misc.UltraLabel lblDetectMethodHeader;
        private Infragistics.Win.Misc.UltraLabel lblWelcome1;
        private System.Windows.Forms.RadioButton radioWelcomeManual;
        private System.Windows.Forms.RadioButton radioWelcomeAutomatic;
        private Infragistics.Win.Misc.UltraLabel lblWelcome;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private System.Windows.Forms.Panel pnlCredentialsWrapper;
        private System.Windows.Forms.Panel pnlCredentials;
        private System.Windows.Forms.Button btnRemoveCredential;
        private System.Windows.Forms.Button btnAddCredential;
        private System.Windows.Forms.DataGridView dataGridCredentials;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnCredentialsInclude;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnCredentialsUserName;
        private VideoOS.Common.Controls.DataGridViewPasswordTextBoxColumn ColumnCredentialsPassword;
        private System.Windows.Forms.Panel pnlProtocolControls;
        private Infragistics.Win.Misc.UltraLabel lblProtocol;
        private System.Windows.Forms.RadioButton radioSecureProtocol;
        private System.Windows.Forms.RadioButton radioUnsecureProtocol;
        private VideoOS.Common.Controls.LogoHorizontalResizable logoHorizontalResizable1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.Misc.UltraButton btnClearAllDrivers;
        private Infragistics.Win.Misc.UltraButton btnSelectAllDrivers;
        private VideoOS.Common.Controls.LogoHorizontalResizable logoHorizontalResizable2;
        private Infragistics.Win.UltraWinTree.UltraTree driverTree;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPageControlSelectScanRange;
        private System.Windows.Forms.Button btnRemoveScanRange;
        private System.Windows.Forms.Button btnAddScanRange;
        private System.Windows.Forms.DataGridView dataGridScanRanges;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnScanRangeInclude;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnScanRangeStartIPAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnScanRangeEndIPAddress;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnUseSecurePort;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnScanRangePort;
        private VideoOS.Common.Controls.LogoHorizontalResizable logoHorizontalResizable3;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPageControlSelectHardware;
        private System.Windows.Forms.DataGridView dataGridManual;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnManualAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnManualPort;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnIsSecurePort;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnManualSecurePort;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColumnManualHardwareDriver;
        private System.Windows.Forms.Button btnRemoveManual;
        private System.Windows.Forms.Button btnAddManual;
        private VideoOS.Common.Controls.LogoHorizontalResizable logoHorizontalResizable4;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPageControlScanningProgress;
        private System.Windows.Forms.CheckBox chkShowHardwareAlreadyAdded;
        private System.Windows.Forms.Button btnStopDetection;
        private VideoOS.Common.Controls.LogoHorizontalResizable logoHorizontalResizable5;
        private System.Windows.Forms.ProgressBar detectionProgressBar;
        private System.Windows.Forms.Panel pnlGridIpv6;
        private System.Windows.Forms.Panel pnlGrid;
        private System.Windows.Forms.Label lblDetected;
        private System.Windows.Forms.DataGridView dataGridDetection;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnScanningAdd;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnScanningHostedHardware;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnScanningAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnScanningPort;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnScanningHardwareDriver;
        private VideoOS.Common.Controls.DataGridViewTextAndImageColumn ColumnScanningStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSecurePort;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnAdditionalPort;
        private System.Windows.Forms.Panel pnlIpv6;
        private System.Windows.Forms.CheckBox chkShowIPv6AddressesInstead;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Label lblButtonBarDivider;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private System.Windows.Forms.DataGridView dataGridHardwareSetupInfo;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSetupInfoHostedHardware;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSetupInfoAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSetupInfoPort;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSetupInfoHardwareDriver;
        private VideoOS.Common.Controls.DataGridViewTextAndImageColumn ColumnSetupInfoStatus;
        private System.Windows.Forms.Label lblCollected;
        private System.Windows.Forms.Button btnStopCollecting;
        private System.Windows.Forms.ProgressBar collectingProgressBar;
        private VideoOS.Common.Controls.LogoHorizontalResizable logoHorizontalResizable6;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
        private System.Windows.Forms.GroupBox gBoxNamingDeviceTypes;
        private System.Windows.Forms.CheckBox cBoxNamingMicrophone;
        private System.Windows.Forms.CheckBox cBoxNamingSpeaker;
        private System.Windows.Forms.CheckBox cBoxNamingMetadata;
        private System.Windows.Forms.CheckBox cBoxNamingInputs;
        private System.Windows.Forms.CheckBox cBoxNamingOutputs;
        private System.Windows.Forms.CheckBox cBoxNamingCameras;
        private System.Windows.Forms.CheckBox cBoxNamingHardware;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cBoxNamingDeviceTemplate;
        private System.Windows.Forms.ComboBox cBoxNamingHardwareTemplate;
        private System.Windows.Forms.DataGridView dataGridNaming;
        private VideoOS.Common.Controls.DataGridViewTextAndImageColumn ColumnNamingHardwareToAdd;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnNamingEnabled;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnNamingName;
        private VideoOS.Common.Controls.LogoHorizontalResizable logoHorizontalResizable7;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl5;
        private System.Windows.Forms.Button btnGroupingMetadata;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtGroupingMetadata;
        private System.Windows.Forms.Label lblDefaultMetadataGroup;
        private System.Windows.Forms.Button btnGroupingOutput;
        private System.Windows.Forms.Button btnGroupingInput;
        private System.Windows.Forms.Button btnGroupingSpeaker;
        private System.Windows.Forms.Button btnGroupingMicrophone;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtGroupingOutput;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtGroupingInput;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtGroupingSpeaker;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtGroupingMicrophone;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtGroupingCamera;
        private System.Windows.Forms.Button btnGroupingCamera;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.DataGridView dataGridGrouping;
        private VideoOS.Common.Controls.DataGridViewTextAndImageColumn ColumnGroupingDevices;
        private VideoOS.Common.Controls.DataGridViewComboAndImageColumn ColumnGroupingAddToGroup;
        private VideoOS.Common.Controls.LogoHorizontalResizable logoHorizontalResizable8;
        private System.Windows.Forms.ImageList imageList;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPageControlHardwareConfirmation;
        private System.Windows.Forms.Panel pnlWelcome;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage TabSharedControlsPage;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl Wizard;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn13;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn14;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn15;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn16;
    }
}
