namespace SELRANO.SmartDesk.Alarm.Config
{
    partial class ConfigurationForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationForm));
            this._BtnCancel = new System.Windows.Forms.Button();
            this._BtnApply = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this._TxtServerAddress = new System.Windows.Forms.TextBox();
            this._TxtUsername = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this._TxtPassword = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this._CmbAuthenticationType = new System.Windows.Forms.ComboBox();
            this._TabCtrlSettings = new System.Windows.Forms.TabControl();
            this._TabPageLogin = new System.Windows.Forms.TabPage();
            this._ChkAutoLogin = new System.Windows.Forms.CheckBox();
            this._TabPageStartupSettings = new System.Windows.Forms.TabPage();
            this._CmbMouseStartPosition = new System.Windows.Forms.ComboBox();
            this._ChkStartMinimized = new System.Windows.Forms.CheckBox();
            this._BtnAutostart = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label18 = new System.Windows.Forms.Label();
            this._BtnCurrentAlarmPreview = new System.Windows.Forms.Button();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this._TxtHeightAlarmPrev = new System.Windows.Forms.TextBox();
            this._TxtWidthAlarmPrev = new System.Windows.Forms.TextBox();
            this._TxtPosYAlarmPrev = new System.Windows.Forms.TextBox();
            this._TxtPosXAlarmPrev = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this._BtnCurrentAlarmList = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this._TxtHeightAlarmList = new System.Windows.Forms.TextBox();
            this._TxtWidthAlarmList = new System.Windows.Forms.TextBox();
            this._TxtPosYAlarmList = new System.Windows.Forms.TextBox();
            this._TxtPosXAlarmList = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this._BtnGetCurrent = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this._LblX = new System.Windows.Forms.Label();
            this._TxtHeight = new System.Windows.Forms.TextBox();
            this._TxtWidth = new System.Windows.Forms.TextBox();
            this._TxtPosY = new System.Windows.Forms.TextBox();
            this._TxtPosX = new System.Windows.Forms.TextBox();
            this._RadioUseDefaultPosition = new System.Windows.Forms.RadioButton();
            this._RadioUseLastPosition = new System.Windows.Forms.RadioButton();
            this._TabPageAdvanced = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this._ChkGetAllAlarms = new System.Windows.Forms.CheckBox();
            this._ChkGetAssignedToAll = new System.Windows.Forms.CheckBox();
            this._ChkGetAssignedToMe = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this._TxtExportDirectory = new System.Windows.Forms.TextBox();
            this._BtnBrowseExportDirectory = new System.Windows.Forms.Button();
            this._TabPageAutoTimers = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this._NumericAutoHide = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this._NumericAutoLive = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this._ChkNewestAlarmOnTop = new System.Windows.Forms.CheckBox();
            this._ChkMinimizeWhenAllClosed = new System.Windows.Forms.CheckBox();
            this._ChkShowAlarmPreviewOnHover = new System.Windows.Forms.CheckBox();
            this._TabHardware = new System.Windows.Forms.TabPage();
            this._CmbHardwareAccelerationMode = new System.Windows.Forms.ComboBox();
            this._ChkHWAccelerationOn = new System.Windows.Forms.CheckBox();
            this._TabPageAccess = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this._LblAccessPasswordMatch = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this._TxtConfirmConfigPassword = new System.Windows.Forms.TextBox();
            this._ChkSecureConfig = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this._TxtConfigPassword = new System.Windows.Forms.TextBox();
            this._FolderBrowserDialog_Export = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this._chkAllowPlayback = new System.Windows.Forms.CheckBox();
            this._TabCtrlSettings.SuspendLayout();
            this._TabPageLogin.SuspendLayout();
            this._TabPageStartupSettings.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this._TabPageAdvanced.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this._TabPageAutoTimers.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._NumericAutoHide)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._NumericAutoLive)).BeginInit();
            this.groupBox6.SuspendLayout();
            this._TabHardware.SuspendLayout();
            this._TabPageAccess.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.SuspendLayout();
            // 
            // _BtnCancel
            // 
            this._BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._BtnCancel.Location = new System.Drawing.Point(309, 295);
            this._BtnCancel.Name = "_BtnCancel";
            this._BtnCancel.Size = new System.Drawing.Size(75, 23);
            this._BtnCancel.TabIndex = 7;
            this._BtnCancel.Text = "Abort";
            this._BtnCancel.UseVisualStyleBackColor = true;
            this._BtnCancel.Click += new System.EventHandler(this._BtnCancel_Click);
            // 
            // _BtnApply
            // 
            this._BtnApply.Location = new System.Drawing.Point(390, 295);
            this._BtnApply.Name = "_BtnApply";
            this._BtnApply.Size = new System.Drawing.Size(75, 23);
            this._BtnApply.TabIndex = 8;
            this._BtnApply.Text = "Apply";
            this._BtnApply.UseVisualStyleBackColor = true;
            this._BtnApply.Click += new System.EventHandler(this._BtnApply_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(19, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Server address:";
            // 
            // _TxtServerAddress
            // 
            this._TxtServerAddress.Location = new System.Drawing.Point(106, 29);
            this._TxtServerAddress.Name = "_TxtServerAddress";
            this._TxtServerAddress.Size = new System.Drawing.Size(260, 20);
            this._TxtServerAddress.TabIndex = 1;
            // 
            // _TxtUsername
            // 
            this._TxtUsername.Location = new System.Drawing.Point(106, 82);
            this._TxtUsername.Name = "_TxtUsername";
            this._TxtUsername.Size = new System.Drawing.Size(260, 20);
            this._TxtUsername.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(39, 85);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(61, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "User name:";
            // 
            // _TxtPassword
            // 
            this._TxtPassword.Location = new System.Drawing.Point(106, 108);
            this._TxtPassword.Name = "_TxtPassword";
            this._TxtPassword.PasswordChar = '*';
            this._TxtPassword.Size = new System.Drawing.Size(260, 20);
            this._TxtPassword.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(44, 111);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "Password:";
            // 
            // _CmbAuthenticationType
            // 
            this._CmbAuthenticationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._CmbAuthenticationType.FormattingEnabled = true;
            this._CmbAuthenticationType.ItemHeight = 13;
            this._CmbAuthenticationType.Items.AddRange(new object[] {
            "Basic",
            "Windows",
            "Windows (Current Default)"});
            this._CmbAuthenticationType.Location = new System.Drawing.Point(106, 55);
            this._CmbAuthenticationType.Name = "_CmbAuthenticationType";
            this._CmbAuthenticationType.Size = new System.Drawing.Size(260, 21);
            this._CmbAuthenticationType.TabIndex = 17;
            this._CmbAuthenticationType.SelectedIndexChanged += new System.EventHandler(this._CmbAuthenticationType_SelectedIndexChanged);
            // 
            // _TabCtrlSettings
            // 
            this._TabCtrlSettings.Controls.Add(this._TabPageLogin);
            this._TabCtrlSettings.Controls.Add(this._TabPageStartupSettings);
            this._TabCtrlSettings.Controls.Add(this._TabPageAdvanced);
            this._TabCtrlSettings.Controls.Add(this._TabPageAutoTimers);
            this._TabCtrlSettings.Controls.Add(this._TabHardware);
            this._TabCtrlSettings.Controls.Add(this._TabPageAccess);
            this._TabCtrlSettings.Location = new System.Drawing.Point(7, 37);
            this._TabCtrlSettings.Name = "_TabCtrlSettings";
            this._TabCtrlSettings.SelectedIndex = 0;
            this._TabCtrlSettings.Size = new System.Drawing.Size(458, 252);
            this._TabCtrlSettings.TabIndex = 18;
            // 
            // _TabPageLogin
            // 
            this._TabPageLogin.Controls.Add(this._ChkAutoLogin);
            this._TabPageLogin.Controls.Add(this._CmbAuthenticationType);
            this._TabPageLogin.Controls.Add(this.label1);
            this._TabPageLogin.Controls.Add(this._TxtPassword);
            this._TabPageLogin.Controls.Add(this._TxtServerAddress);
            this._TabPageLogin.Controls.Add(this.label3);
            this._TabPageLogin.Controls.Add(this.label2);
            this._TabPageLogin.Controls.Add(this._TxtUsername);
            this._TabPageLogin.Location = new System.Drawing.Point(4, 22);
            this._TabPageLogin.Name = "_TabPageLogin";
            this._TabPageLogin.Padding = new System.Windows.Forms.Padding(3);
            this._TabPageLogin.Size = new System.Drawing.Size(450, 202);
            this._TabPageLogin.TabIndex = 0;
            this._TabPageLogin.Text = "Login:";
            this._TabPageLogin.UseVisualStyleBackColor = true;
            // 
            // _ChkAutoLogin
            // 
            this._ChkAutoLogin.AutoSize = true;
            this._ChkAutoLogin.Checked = true;
            this._ChkAutoLogin.CheckState = System.Windows.Forms.CheckState.Checked;
            this._ChkAutoLogin.Location = new System.Drawing.Point(106, 144);
            this._ChkAutoLogin.Name = "_ChkAutoLogin";
            this._ChkAutoLogin.Size = new System.Drawing.Size(73, 17);
            this._ChkAutoLogin.TabIndex = 5;
            this._ChkAutoLogin.Text = "Auto-login";
            this._ChkAutoLogin.UseVisualStyleBackColor = true;
            // 
            // _TabPageStartupSettings
            // 
            this._TabPageStartupSettings.Controls.Add(this._CmbMouseStartPosition);
            this._TabPageStartupSettings.Controls.Add(this._ChkStartMinimized);
            this._TabPageStartupSettings.Controls.Add(this._BtnAutostart);
            this._TabPageStartupSettings.Controls.Add(this.groupBox2);
            this._TabPageStartupSettings.Location = new System.Drawing.Point(4, 22);
            this._TabPageStartupSettings.Name = "_TabPageStartupSettings";
            this._TabPageStartupSettings.Padding = new System.Windows.Forms.Padding(3);
            this._TabPageStartupSettings.Size = new System.Drawing.Size(450, 202);
            this._TabPageStartupSettings.TabIndex = 1;
            this._TabPageStartupSettings.Text = "Application Start:";
            this._TabPageStartupSettings.UseVisualStyleBackColor = true;
            // 
            // _CmbMouseStartPosition
            // 
            this._CmbMouseStartPosition.FormattingEnabled = true;
            this._CmbMouseStartPosition.Items.AddRange(new object[] {
            "Don\'t move mouse",
            "Set mouse to upper left corner",
            "Set mouse to upper right corner"});
            this._CmbMouseStartPosition.Location = new System.Drawing.Point(15, 16);
            this._CmbMouseStartPosition.Name = "_CmbMouseStartPosition";
            this._CmbMouseStartPosition.Size = new System.Drawing.Size(176, 21);
            this._CmbMouseStartPosition.TabIndex = 30;
            // 
            // _ChkStartMinimized
            // 
            this._ChkStartMinimized.AutoSize = true;
            this._ChkStartMinimized.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._ChkStartMinimized.Location = new System.Drawing.Point(197, 18);
            this._ChkStartMinimized.Name = "_ChkStartMinimized";
            this._ChkStartMinimized.Size = new System.Drawing.Size(96, 17);
            this._ChkStartMinimized.TabIndex = 29;
            this._ChkStartMinimized.Text = "Start minimized";
            this._ChkStartMinimized.UseVisualStyleBackColor = true;
            // 
            // _BtnAutostart
            // 
            this._BtnAutostart.Appearance = System.Windows.Forms.Appearance.Button;
            this._BtnAutostart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._BtnAutostart.Location = new System.Drawing.Point(313, 13);
            this._BtnAutostart.Name = "_BtnAutostart";
            this._BtnAutostart.Size = new System.Drawing.Size(129, 24);
            this._BtnAutostart.TabIndex = 28;
            this._BtnAutostart.Text = "Add to Autostart";
            this._BtnAutostart.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._BtnAutostart.UseVisualStyleBackColor = true;
            this._BtnAutostart.CheckedChanged += new System.EventHandler(this._BtnAutostart_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label18);
            this.groupBox2.Controls.Add(this._BtnCurrentAlarmPreview);
            this.groupBox2.Controls.Add(this.label19);
            this.groupBox2.Controls.Add(this.label20);
            this.groupBox2.Controls.Add(this.label21);
            this.groupBox2.Controls.Add(this.label22);
            this.groupBox2.Controls.Add(this._TxtHeightAlarmPrev);
            this.groupBox2.Controls.Add(this._TxtWidthAlarmPrev);
            this.groupBox2.Controls.Add(this._TxtPosYAlarmPrev);
            this.groupBox2.Controls.Add(this._TxtPosXAlarmPrev);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this._BtnCurrentAlarmList);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.Controls.Add(this._TxtHeightAlarmList);
            this.groupBox2.Controls.Add(this._TxtWidthAlarmList);
            this.groupBox2.Controls.Add(this._TxtPosYAlarmList);
            this.groupBox2.Controls.Add(this._TxtPosXAlarmList);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this._BtnGetCurrent);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this._LblX);
            this.groupBox2.Controls.Add(this._TxtHeight);
            this.groupBox2.Controls.Add(this._TxtWidth);
            this.groupBox2.Controls.Add(this._TxtPosY);
            this.groupBox2.Controls.Add(this._TxtPosX);
            this.groupBox2.Controls.Add(this._RadioUseDefaultPosition);
            this.groupBox2.Controls.Add(this._RadioUseLastPosition);
            this.groupBox2.Location = new System.Drawing.Point(8, 47);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(436, 152);
            this.groupBox2.TabIndex = 27;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Application start location: ";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(17, 123);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(76, 13);
            this.label18.TabIndex = 31;
            this.label18.Text = "Alarm preview:";
            // 
            // _BtnCurrentAlarmPreview
            // 
            this._BtnCurrentAlarmPreview.Location = new System.Drawing.Point(380, 118);
            this._BtnCurrentAlarmPreview.Name = "_BtnCurrentAlarmPreview";
            this._BtnCurrentAlarmPreview.Size = new System.Drawing.Size(51, 22);
            this._BtnCurrentAlarmPreview.TabIndex = 30;
            this._BtnCurrentAlarmPreview.Text = "GET";
            this._BtnCurrentAlarmPreview.UseVisualStyleBackColor = true;
            this._BtnCurrentAlarmPreview.Click += new System.EventHandler(this._BtnCurrentAlarmPreview_Click);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Enabled = false;
            this.label19.Location = new System.Drawing.Point(310, 123);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(18, 13);
            this.label19.TabIndex = 29;
            this.label19.Text = "H:";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Enabled = false;
            this.label20.Location = new System.Drawing.Point(237, 123);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(21, 13);
            this.label20.TabIndex = 28;
            this.label20.Text = "W:";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Enabled = false;
            this.label21.Location = new System.Drawing.Point(168, 123);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(17, 13);
            this.label21.TabIndex = 27;
            this.label21.Text = "Y:";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Enabled = false;
            this.label22.Location = new System.Drawing.Point(99, 123);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(17, 13);
            this.label22.TabIndex = 26;
            this.label22.Text = "X:";
            // 
            // _TxtHeightAlarmPrev
            // 
            this._TxtHeightAlarmPrev.Enabled = false;
            this._TxtHeightAlarmPrev.Location = new System.Drawing.Point(334, 120);
            this._TxtHeightAlarmPrev.Name = "_TxtHeightAlarmPrev";
            this._TxtHeightAlarmPrev.Size = new System.Drawing.Size(40, 20);
            this._TxtHeightAlarmPrev.TabIndex = 25;
            // 
            // _TxtWidthAlarmPrev
            // 
            this._TxtWidthAlarmPrev.Enabled = false;
            this._TxtWidthAlarmPrev.Location = new System.Drawing.Point(264, 120);
            this._TxtWidthAlarmPrev.Name = "_TxtWidthAlarmPrev";
            this._TxtWidthAlarmPrev.Size = new System.Drawing.Size(40, 20);
            this._TxtWidthAlarmPrev.TabIndex = 24;
            // 
            // _TxtPosYAlarmPrev
            // 
            this._TxtPosYAlarmPrev.Enabled = false;
            this._TxtPosYAlarmPrev.Location = new System.Drawing.Point(191, 120);
            this._TxtPosYAlarmPrev.Name = "_TxtPosYAlarmPrev";
            this._TxtPosYAlarmPrev.Size = new System.Drawing.Size(40, 20);
            this._TxtPosYAlarmPrev.TabIndex = 23;
            // 
            // _TxtPosXAlarmPrev
            // 
            this._TxtPosXAlarmPrev.Enabled = false;
            this._TxtPosXAlarmPrev.Location = new System.Drawing.Point(122, 120);
            this._TxtPosXAlarmPrev.Name = "_TxtPosXAlarmPrev";
            this._TxtPosXAlarmPrev.Size = new System.Drawing.Size(40, 20);
            this._TxtPosXAlarmPrev.TabIndex = 22;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(17, 95);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(51, 13);
            this.label13.TabIndex = 21;
            this.label13.Text = "Alarm list:";
            // 
            // _BtnCurrentAlarmList
            // 
            this._BtnCurrentAlarmList.Location = new System.Drawing.Point(380, 90);
            this._BtnCurrentAlarmList.Name = "_BtnCurrentAlarmList";
            this._BtnCurrentAlarmList.Size = new System.Drawing.Size(51, 22);
            this._BtnCurrentAlarmList.TabIndex = 20;
            this._BtnCurrentAlarmList.Text = "GET";
            this._BtnCurrentAlarmList.UseVisualStyleBackColor = true;
            this._BtnCurrentAlarmList.Click += new System.EventHandler(this._BtnCurrentAlarmList_Click);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Enabled = false;
            this.label14.Location = new System.Drawing.Point(310, 95);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(18, 13);
            this.label14.TabIndex = 19;
            this.label14.Text = "H:";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Enabled = false;
            this.label15.Location = new System.Drawing.Point(237, 95);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(21, 13);
            this.label15.TabIndex = 18;
            this.label15.Text = "W:";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Enabled = false;
            this.label16.Location = new System.Drawing.Point(168, 95);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(17, 13);
            this.label16.TabIndex = 17;
            this.label16.Text = "Y:";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Enabled = false;
            this.label17.Location = new System.Drawing.Point(99, 95);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(17, 13);
            this.label17.TabIndex = 16;
            this.label17.Text = "X:";
            // 
            // _TxtHeightAlarmList
            // 
            this._TxtHeightAlarmList.Enabled = false;
            this._TxtHeightAlarmList.Location = new System.Drawing.Point(334, 92);
            this._TxtHeightAlarmList.Name = "_TxtHeightAlarmList";
            this._TxtHeightAlarmList.Size = new System.Drawing.Size(40, 20);
            this._TxtHeightAlarmList.TabIndex = 15;
            // 
            // _TxtWidthAlarmList
            // 
            this._TxtWidthAlarmList.Enabled = false;
            this._TxtWidthAlarmList.Location = new System.Drawing.Point(264, 92);
            this._TxtWidthAlarmList.Name = "_TxtWidthAlarmList";
            this._TxtWidthAlarmList.Size = new System.Drawing.Size(40, 20);
            this._TxtWidthAlarmList.TabIndex = 14;
            // 
            // _TxtPosYAlarmList
            // 
            this._TxtPosYAlarmList.Enabled = false;
            this._TxtPosYAlarmList.Location = new System.Drawing.Point(191, 92);
            this._TxtPosYAlarmList.Name = "_TxtPosYAlarmList";
            this._TxtPosYAlarmList.Size = new System.Drawing.Size(40, 20);
            this._TxtPosYAlarmList.TabIndex = 13;
            // 
            // _TxtPosXAlarmList
            // 
            this._TxtPosXAlarmList.Enabled = false;
            this._TxtPosXAlarmList.Location = new System.Drawing.Point(122, 92);
            this._TxtPosXAlarmList.Name = "_TxtPosXAlarmList";
            this._TxtPosXAlarmList.Size = new System.Drawing.Size(40, 20);
            this._TxtPosXAlarmList.TabIndex = 12;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(17, 69);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(33, 13);
            this.label12.TabIndex = 11;
            this.label12.Text = "Main:";
            // 
            // _BtnGetCurrent
            // 
            this._BtnGetCurrent.Location = new System.Drawing.Point(380, 64);
            this._BtnGetCurrent.Name = "_BtnGetCurrent";
            this._BtnGetCurrent.Size = new System.Drawing.Size(51, 22);
            this._BtnGetCurrent.TabIndex = 10;
            this._BtnGetCurrent.Text = "GET";
            this._BtnGetCurrent.UseVisualStyleBackColor = true;
            this._BtnGetCurrent.Click += new System.EventHandler(this._BtnGetCurrent_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Enabled = false;
            this.label11.Location = new System.Drawing.Point(310, 69);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(18, 13);
            this.label11.TabIndex = 9;
            this.label11.Text = "H:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Enabled = false;
            this.label10.Location = new System.Drawing.Point(237, 69);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(21, 13);
            this.label10.TabIndex = 8;
            this.label10.Text = "W:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Enabled = false;
            this.label9.Location = new System.Drawing.Point(168, 69);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(17, 13);
            this.label9.TabIndex = 7;
            this.label9.Text = "Y:";
            // 
            // _LblX
            // 
            this._LblX.AutoSize = true;
            this._LblX.Enabled = false;
            this._LblX.Location = new System.Drawing.Point(99, 69);
            this._LblX.Name = "_LblX";
            this._LblX.Size = new System.Drawing.Size(17, 13);
            this._LblX.TabIndex = 6;
            this._LblX.Text = "X:";
            // 
            // _TxtHeight
            // 
            this._TxtHeight.Enabled = false;
            this._TxtHeight.Location = new System.Drawing.Point(334, 66);
            this._TxtHeight.Name = "_TxtHeight";
            this._TxtHeight.Size = new System.Drawing.Size(40, 20);
            this._TxtHeight.TabIndex = 5;
            // 
            // _TxtWidth
            // 
            this._TxtWidth.Enabled = false;
            this._TxtWidth.Location = new System.Drawing.Point(264, 66);
            this._TxtWidth.Name = "_TxtWidth";
            this._TxtWidth.Size = new System.Drawing.Size(40, 20);
            this._TxtWidth.TabIndex = 4;
            // 
            // _TxtPosY
            // 
            this._TxtPosY.Enabled = false;
            this._TxtPosY.Location = new System.Drawing.Point(191, 66);
            this._TxtPosY.Name = "_TxtPosY";
            this._TxtPosY.Size = new System.Drawing.Size(40, 20);
            this._TxtPosY.TabIndex = 3;
            // 
            // _TxtPosX
            // 
            this._TxtPosX.Enabled = false;
            this._TxtPosX.Location = new System.Drawing.Point(122, 66);
            this._TxtPosX.Name = "_TxtPosX";
            this._TxtPosX.Size = new System.Drawing.Size(40, 20);
            this._TxtPosX.TabIndex = 2;
            // 
            // _RadioUseDefaultPosition
            // 
            this._RadioUseDefaultPosition.AutoSize = true;
            this._RadioUseDefaultPosition.Location = new System.Drawing.Point(9, 44);
            this._RadioUseDefaultPosition.Name = "_RadioUseDefaultPosition";
            this._RadioUseDefaultPosition.Size = new System.Drawing.Size(98, 17);
            this._RadioUseDefaultPosition.TabIndex = 1;
            this._RadioUseDefaultPosition.Text = "Default position";
            this._RadioUseDefaultPosition.UseVisualStyleBackColor = true;
            this._RadioUseDefaultPosition.CheckedChanged += new System.EventHandler(this._RadioUseDefaultPosition_CheckedChanged);
            // 
            // _RadioUseLastPosition
            // 
            this._RadioUseLastPosition.AutoSize = true;
            this._RadioUseLastPosition.Checked = true;
            this._RadioUseLastPosition.Location = new System.Drawing.Point(9, 21);
            this._RadioUseLastPosition.Name = "_RadioUseLastPosition";
            this._RadioUseLastPosition.Size = new System.Drawing.Size(84, 17);
            this._RadioUseLastPosition.TabIndex = 0;
            this._RadioUseLastPosition.TabStop = true;
            this._RadioUseLastPosition.Text = "Last position";
            this._RadioUseLastPosition.UseVisualStyleBackColor = true;
            this._RadioUseLastPosition.CheckedChanged += new System.EventHandler(this._RadioUseDefaultPosition_CheckedChanged);
            // 
            // _TabPageAdvanced
            // 
            this._TabPageAdvanced.Controls.Add(this.groupBox7);
            this._TabPageAdvanced.Controls.Add(this.groupBox4);
            this._TabPageAdvanced.Controls.Add(this.groupBox3);
            this._TabPageAdvanced.Location = new System.Drawing.Point(4, 22);
            this._TabPageAdvanced.Name = "_TabPageAdvanced";
            this._TabPageAdvanced.Padding = new System.Windows.Forms.Padding(3);
            this._TabPageAdvanced.Size = new System.Drawing.Size(450, 226);
            this._TabPageAdvanced.TabIndex = 2;
            this._TabPageAdvanced.Text = "Advanced: ";
            this._TabPageAdvanced.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this._ChkGetAllAlarms);
            this.groupBox4.Controls.Add(this._ChkGetAssignedToAll);
            this.groupBox4.Controls.Add(this._ChkGetAssignedToMe);
            this.groupBox4.Location = new System.Drawing.Point(8, 10);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(436, 95);
            this.groupBox4.TabIndex = 4;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Alarm settings:  ";
            // 
            // _ChkGetAllAlarms
            // 
            this._ChkGetAllAlarms.AutoSize = true;
            this._ChkGetAllAlarms.Location = new System.Drawing.Point(49, 19);
            this._ChkGetAllAlarms.Name = "_ChkGetAllAlarms";
            this._ChkGetAllAlarms.Size = new System.Drawing.Size(89, 17);
            this._ChkGetAllAlarms.TabIndex = 5;
            this._ChkGetAllAlarms.Text = "Get all alarms";
            this._ChkGetAllAlarms.UseVisualStyleBackColor = true;
            // 
            // _ChkGetAssignedToAll
            // 
            this._ChkGetAssignedToAll.AutoSize = true;
            this._ChkGetAssignedToAll.Location = new System.Drawing.Point(94, 65);
            this._ChkGetAssignedToAll.Name = "_ChkGetAssignedToAll";
            this._ChkGetAssignedToAll.Size = new System.Drawing.Size(146, 17);
            this._ChkGetAssignedToAll.TabIndex = 4;
            this._ChkGetAssignedToAll.Text = "Get alarms assigned to all";
            this._ChkGetAssignedToAll.UseVisualStyleBackColor = true;
            // 
            // _ChkGetAssignedToMe
            // 
            this._ChkGetAssignedToMe.AutoSize = true;
            this._ChkGetAssignedToMe.Location = new System.Drawing.Point(94, 42);
            this._ChkGetAssignedToMe.Name = "_ChkGetAssignedToMe";
            this._ChkGetAssignedToMe.Size = new System.Drawing.Size(150, 17);
            this._ChkGetAssignedToMe.TabIndex = 3;
            this._ChkGetAssignedToMe.Text = "Get alarms assigned to me";
            this._ChkGetAssignedToMe.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this._TxtExportDirectory);
            this.groupBox3.Controls.Add(this._BtnBrowseExportDirectory);
            this.groupBox3.Location = new System.Drawing.Point(8, 115);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(436, 53);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Default Export path:  ";
            // 
            // _TxtExportDirectory
            // 
            this._TxtExportDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._TxtExportDirectory.Location = new System.Drawing.Point(6, 19);
            this._TxtExportDirectory.Name = "_TxtExportDirectory";
            this._TxtExportDirectory.Size = new System.Drawing.Size(343, 20);
            this._TxtExportDirectory.TabIndex = 0;
            // 
            // _BtnBrowseExportDirectory
            // 
            this._BtnBrowseExportDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._BtnBrowseExportDirectory.Location = new System.Drawing.Point(355, 17);
            this._BtnBrowseExportDirectory.Name = "_BtnBrowseExportDirectory";
            this._BtnBrowseExportDirectory.Size = new System.Drawing.Size(75, 23);
            this._BtnBrowseExportDirectory.TabIndex = 2;
            this._BtnBrowseExportDirectory.Text = "Browse";
            this._BtnBrowseExportDirectory.UseVisualStyleBackColor = true;
            this._BtnBrowseExportDirectory.Click += new System.EventHandler(this._BtnBrowseExportDirectory_Click);
            // 
            // _TabPageAutoTimers
            // 
            this._TabPageAutoTimers.Controls.Add(this.groupBox1);
            this._TabPageAutoTimers.Controls.Add(this.groupBox6);
            this._TabPageAutoTimers.Location = new System.Drawing.Point(4, 22);
            this._TabPageAutoTimers.Name = "_TabPageAutoTimers";
            this._TabPageAutoTimers.Padding = new System.Windows.Forms.Padding(3);
            this._TabPageAutoTimers.Size = new System.Drawing.Size(450, 202);
            this._TabPageAutoTimers.TabIndex = 4;
            this._TabPageAutoTimers.Text = "Timers and behaviors:";
            this._TabPageAutoTimers.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this._NumericAutoHide);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this._NumericAutoLive);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new System.Drawing.Point(10, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(434, 84);
            this.groupBox1.TabIndex = 27;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Auto Timers: ";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(224, 54);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(134, 13);
            this.label7.TabIndex = 25;
            this.label7.Text = "sec. when playback pause";
            // 
            // _NumericAutoHide
            // 
            this._NumericAutoHide.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this._NumericAutoHide.Location = new System.Drawing.Point(166, 27);
            this._NumericAutoHide.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this._NumericAutoHide.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this._NumericAutoHide.Name = "_NumericAutoHide";
            this._NumericAutoHide.Size = new System.Drawing.Size(52, 20);
            this._NumericAutoHide.TabIndex = 20;
            this._NumericAutoHide.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(47, 54);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(111, 13);
            this.label6.TabIndex = 24;
            this.label6.Text = "Auto back to live after";
            // 
            // _NumericAutoLive
            // 
            this._NumericAutoLive.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this._NumericAutoLive.Location = new System.Drawing.Point(166, 52);
            this._NumericAutoLive.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this._NumericAutoLive.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this._NumericAutoLive.Name = "_NumericAutoLive";
            this._NumericAutoLive.Size = new System.Drawing.Size(52, 20);
            this._NumericAutoLive.TabIndex = 21;
            this._NumericAutoLive.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(224, 29);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(157, 13);
            this.label5.TabIndex = 23;
            this.label5.Text = "sec. when no response to alarm";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 29);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(149, 13);
            this.label4.TabIndex = 22;
            this.label4.Text = "Auto hide to System Tray after";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this._ChkNewestAlarmOnTop);
            this.groupBox6.Controls.Add(this._ChkMinimizeWhenAllClosed);
            this.groupBox6.Controls.Add(this._ChkShowAlarmPreviewOnHover);
            this.groupBox6.Location = new System.Drawing.Point(10, 98);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(434, 98);
            this.groupBox6.TabIndex = 30;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Alarm preview behavior:  ";
            // 
            // _ChkNewestAlarmOnTop
            // 
            this._ChkNewestAlarmOnTop.AutoSize = true;
            this._ChkNewestAlarmOnTop.Checked = true;
            this._ChkNewestAlarmOnTop.CheckState = System.Windows.Forms.CheckState.Checked;
            this._ChkNewestAlarmOnTop.Location = new System.Drawing.Point(72, 26);
            this._ChkNewestAlarmOnTop.Name = "_ChkNewestAlarmOnTop";
            this._ChkNewestAlarmOnTop.Size = new System.Drawing.Size(242, 17);
            this._ChkNewestAlarmOnTop.TabIndex = 30;
            this._ChkNewestAlarmOnTop.Text = "Show newest Alarm on Top else use a Queue";
            this._ChkNewestAlarmOnTop.UseVisualStyleBackColor = true;
            // 
            // _ChkMinimizeWhenAllClosed
            // 
            this._ChkMinimizeWhenAllClosed.AutoSize = true;
            this._ChkMinimizeWhenAllClosed.Location = new System.Drawing.Point(72, 72);
            this._ChkMinimizeWhenAllClosed.Name = "_ChkMinimizeWhenAllClosed";
            this._ChkMinimizeWhenAllClosed.Size = new System.Drawing.Size(249, 17);
            this._ChkMinimizeWhenAllClosed.TabIndex = 29;
            this._ChkMinimizeWhenAllClosed.Text = "Minimize Application when all Alarms are closed";
            this._ChkMinimizeWhenAllClosed.UseVisualStyleBackColor = true;
            // 
            // _ChkShowAlarmPreviewOnHover
            // 
            this._ChkShowAlarmPreviewOnHover.AutoSize = true;
            this._ChkShowAlarmPreviewOnHover.Checked = true;
            this._ChkShowAlarmPreviewOnHover.CheckState = System.Windows.Forms.CheckState.Checked;
            this._ChkShowAlarmPreviewOnHover.Location = new System.Drawing.Point(72, 49);
            this._ChkShowAlarmPreviewOnHover.Name = "_ChkShowAlarmPreviewOnHover";
            this._ChkShowAlarmPreviewOnHover.Size = new System.Drawing.Size(318, 17);
            this._ChkShowAlarmPreviewOnHover.TabIndex = 28;
            this._ChkShowAlarmPreviewOnHover.Text = "Show Alarm preview Window when hovering over a thumbnail";
            this._ChkShowAlarmPreviewOnHover.UseVisualStyleBackColor = true;
            // 
            // _TabHardware
            // 
            this._TabHardware.Controls.Add(this._CmbHardwareAccelerationMode);
            this._TabHardware.Controls.Add(this._ChkHWAccelerationOn);
            this._TabHardware.Location = new System.Drawing.Point(4, 22);
            this._TabHardware.Name = "_TabHardware";
            this._TabHardware.Padding = new System.Windows.Forms.Padding(3);
            this._TabHardware.Size = new System.Drawing.Size(450, 202);
            this._TabHardware.TabIndex = 6;
            this._TabHardware.Text = "Hardware:";
            this._TabHardware.UseVisualStyleBackColor = true;
            // 
            // _CmbHardwareAccelerationMode
            // 
            this._CmbHardwareAccelerationMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._CmbHardwareAccelerationMode.FormattingEnabled = true;
            this._CmbHardwareAccelerationMode.Location = new System.Drawing.Point(128, 51);
            this._CmbHardwareAccelerationMode.Name = "_CmbHardwareAccelerationMode";
            this._CmbHardwareAccelerationMode.Size = new System.Drawing.Size(180, 21);
            this._CmbHardwareAccelerationMode.TabIndex = 9;
            // 
            // _ChkHWAccelerationOn
            // 
            this._ChkHWAccelerationOn.AutoSize = true;
            this._ChkHWAccelerationOn.Checked = true;
            this._ChkHWAccelerationOn.CheckState = System.Windows.Forms.CheckState.Checked;
            this._ChkHWAccelerationOn.Location = new System.Drawing.Point(28, 28);
            this._ChkHWAccelerationOn.Name = "_ChkHWAccelerationOn";
            this._ChkHWAccelerationOn.Size = new System.Drawing.Size(291, 17);
            this._ChkHWAccelerationOn.TabIndex = 8;
            this._ChkHWAccelerationOn.Text = "Use Hardware acceleration if possible in following mode:";
            this._ChkHWAccelerationOn.UseVisualStyleBackColor = true;
            // 
            // _TabPageAccess
            // 
            this._TabPageAccess.Controls.Add(this.groupBox5);
            this._TabPageAccess.Location = new System.Drawing.Point(4, 22);
            this._TabPageAccess.Name = "_TabPageAccess";
            this._TabPageAccess.Size = new System.Drawing.Size(450, 202);
            this._TabPageAccess.TabIndex = 5;
            this._TabPageAccess.Text = "Access: ";
            this._TabPageAccess.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this._LblAccessPasswordMatch);
            this.groupBox5.Controls.Add(this.label23);
            this.groupBox5.Controls.Add(this._TxtConfirmConfigPassword);
            this.groupBox5.Controls.Add(this._ChkSecureConfig);
            this.groupBox5.Controls.Add(this.label8);
            this.groupBox5.Controls.Add(this._TxtConfigPassword);
            this.groupBox5.Location = new System.Drawing.Point(8, 18);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(432, 92);
            this.groupBox5.TabIndex = 1;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Configuration: ";
            // 
            // _LblAccessPasswordMatch
            // 
            this._LblAccessPasswordMatch.BackColor = System.Drawing.Color.Transparent;
            this._LblAccessPasswordMatch.ForeColor = System.Drawing.Color.DarkRed;
            this._LblAccessPasswordMatch.Location = new System.Drawing.Point(135, 69);
            this._LblAccessPasswordMatch.Name = "_LblAccessPasswordMatch";
            this._LblAccessPasswordMatch.Size = new System.Drawing.Size(215, 15);
            this._LblAccessPasswordMatch.TabIndex = 8;
            this._LblAccessPasswordMatch.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(132, 49);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(45, 13);
            this.label23.TabIndex = 4;
            this.label23.Text = "Confirm:";
            // 
            // _TxtConfirmConfigPassword
            // 
            this._TxtConfirmConfigPassword.Location = new System.Drawing.Point(183, 46);
            this._TxtConfirmConfigPassword.Name = "_TxtConfirmConfigPassword";
            this._TxtConfirmConfigPassword.Size = new System.Drawing.Size(167, 20);
            this._TxtConfirmConfigPassword.TabIndex = 4;
            this._TxtConfirmConfigPassword.UseSystemPasswordChar = true;
            this._TxtConfirmConfigPassword.TextChanged += new System.EventHandler(this._TxtConfirmConfigPassword_TextChanged);
            // 
            // _ChkSecureConfig
            // 
            this._ChkSecureConfig.AutoSize = true;
            this._ChkSecureConfig.Location = new System.Drawing.Point(44, 22);
            this._ChkSecureConfig.Name = "_ChkSecureConfig";
            this._ChkSecureConfig.Size = new System.Drawing.Size(60, 17);
            this._ChkSecureConfig.TabIndex = 1;
            this._ChkSecureConfig.Text = "Secure";
            this._ChkSecureConfig.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(118, 23);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(59, 13);
            this.label8.TabIndex = 1;
            this.label8.Text = "Password: ";
            // 
            // _TxtConfigPassword
            // 
            this._TxtConfigPassword.Location = new System.Drawing.Point(183, 20);
            this._TxtConfigPassword.Name = "_TxtConfigPassword";
            this._TxtConfigPassword.Size = new System.Drawing.Size(167, 20);
            this._TxtConfigPassword.TabIndex = 3;
            this._TxtConfigPassword.UseSystemPasswordChar = true;
            this._TxtConfigPassword.TextChanged += new System.EventHandler(this._TxtConfirmConfigPassword_TextChanged);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this._chkAllowPlayback);
            this.groupBox7.Location = new System.Drawing.Point(8, 174);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(436, 46);
            this.groupBox7.TabIndex = 5;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Live / Playback settings:";
            // 
            // _chkAllowPlayback
            // 
            this._chkAllowPlayback.AutoSize = true;
            this._chkAllowPlayback.Checked = true;
            this._chkAllowPlayback.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkAllowPlayback.Location = new System.Drawing.Point(27, 21);
            this._chkAllowPlayback.Name = "_chkAllowPlayback";
            this._chkAllowPlayback.Size = new System.Drawing.Size(403, 17);
            this._chkAllowPlayback.TabIndex = 5;
            this._chkAllowPlayback.Text = "Allow Global Playback (Disabled: Alarm Snapshots and Previews default to Live)";
            this._chkAllowPlayback.UseVisualStyleBackColor = true;
            // 
            // ConfigurationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._BtnCancel;
            this.ClientSize = new System.Drawing.Size(470, 327);
            this.CloseBox = false;
            this.Controls.Add(this._TabCtrlSettings);
            this.Controls.Add(this._BtnApply);
            this.Controls.Add(this._BtnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IconImage = ((System.Drawing.Icon)(resources.GetObject("$this.IconImage")));
            this.Name = "ConfigurationForm";
            this.SetTitleText = "Smart Desk Alarm - Configuration";
            this.ShowControlBoxes = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Controls.SetChildIndex(this._BtnCancel, 0);
            this.Controls.SetChildIndex(this._BtnApply, 0);
            this.Controls.SetChildIndex(this._TabCtrlSettings, 0);
            this._TabCtrlSettings.ResumeLayout(false);
            this._TabPageLogin.ResumeLayout(false);
            this._TabPageLogin.PerformLayout();
            this._TabPageStartupSettings.ResumeLayout(false);
            this._TabPageStartupSettings.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this._TabPageAdvanced.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this._TabPageAutoTimers.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._NumericAutoHide)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._NumericAutoLive)).EndInit();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this._TabHardware.ResumeLayout(false);
            this._TabHardware.PerformLayout();
            this._TabPageAccess.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button _BtnCancel;
        private System.Windows.Forms.Button _BtnApply;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox _TxtServerAddress;
        private System.Windows.Forms.TextBox _TxtUsername;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox _TxtPassword;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox _CmbAuthenticationType;
        private System.Windows.Forms.TabControl _TabCtrlSettings;
        private System.Windows.Forms.TabPage _TabPageLogin;
        private System.Windows.Forms.CheckBox _ChkAutoLogin;
        private System.Windows.Forms.TabPage _TabPageStartupSettings;
        private System.Windows.Forms.TabPage _TabPageAdvanced;
        private System.Windows.Forms.Button _BtnBrowseExportDirectory;
        private System.Windows.Forms.TextBox _TxtExportDirectory;
        private System.Windows.Forms.FolderBrowserDialog _FolderBrowserDialog_Export;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton _RadioUseDefaultPosition;
        private System.Windows.Forms.RadioButton _RadioUseLastPosition;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label _LblX;
        private System.Windows.Forms.TextBox _TxtHeight;
        private System.Windows.Forms.TextBox _TxtWidth;
        private System.Windows.Forms.TextBox _TxtPosY;
        private System.Windows.Forms.TextBox _TxtPosX;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button _BtnGetCurrent;
        private System.Windows.Forms.TabPage _TabPageAutoTimers;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown _NumericAutoHide;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown _NumericAutoLive;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Button _BtnCurrentAlarmPreview;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox _TxtHeightAlarmPrev;
        private System.Windows.Forms.TextBox _TxtWidthAlarmPrev;
        private System.Windows.Forms.TextBox _TxtPosYAlarmPrev;
        private System.Windows.Forms.TextBox _TxtPosXAlarmPrev;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button _BtnCurrentAlarmList;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox _TxtHeightAlarmList;
        private System.Windows.Forms.TextBox _TxtWidthAlarmList;
        private System.Windows.Forms.TextBox _TxtPosYAlarmList;
        private System.Windows.Forms.TextBox _TxtPosXAlarmList;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox _ChkGetAllAlarms;
        private System.Windows.Forms.CheckBox _ChkGetAssignedToAll;
        private System.Windows.Forms.CheckBox _ChkGetAssignedToMe;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TabPage _TabPageAccess;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.CheckBox _ChkSecureConfig;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox _TxtConfigPassword;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox _TxtConfirmConfigPassword;
        private System.Windows.Forms.Label _LblAccessPasswordMatch;
        private System.Windows.Forms.CheckBox _BtnAutostart;
        private System.Windows.Forms.CheckBox _ChkStartMinimized;
        private System.Windows.Forms.ComboBox _CmbMouseStartPosition;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.CheckBox _ChkMinimizeWhenAllClosed;
        private System.Windows.Forms.CheckBox _ChkShowAlarmPreviewOnHover;
        private System.Windows.Forms.CheckBox _ChkNewestAlarmOnTop;
        private System.Windows.Forms.TabPage _TabHardware;
        private System.Windows.Forms.ComboBox _CmbHardwareAccelerationMode;
        private System.Windows.Forms.CheckBox _ChkHWAccelerationOn;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.CheckBox _chkAllowPlayback;
    }
}
