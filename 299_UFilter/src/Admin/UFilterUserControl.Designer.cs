namespace UFilter.Admin
{
    partial class UFilterUserControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this._nameLabel = new System.Windows.Forms.Label();
            this._nameTextBox = new System.Windows.Forms.TextBox();
            this._personSensitivityComboBox = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._hostNameTextBox = new System.Windows.Forms.TextBox();
            this._serverUrlLabel = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this._overloadCooldown = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this._timeoutInput = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this._frameRateInput = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this._coolDownInput = new System.Windows.Forms.NumericUpDown();
            this._coolDownLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this._sendingModeCombobox = new System.Windows.Forms.ComboBox();
            this._durationOnce = new System.Windows.Forms.NumericUpDown();
            this._sampleCountLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this._excludeStoppedAirplaneCheckBox = new System.Windows.Forms.CheckBox();
            this._airplaneSensitivityComboBox = new System.Windows.Forms.ComboBox();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this._excludeStoppedTrainCheckBox = new System.Windows.Forms.CheckBox();
            this._trainSensitivityComboBox = new System.Windows.Forms.ComboBox();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this._excludeStoppedBoatCheckBox = new System.Windows.Forms.CheckBox();
            this._boatSensitivityComboBox = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this._excludeStoppedBusCheckBox = new System.Windows.Forms.CheckBox();
            this._busSensitivityComboBox = new System.Windows.Forms.ComboBox();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this._excludeStoppedTruckCheckBox = new System.Windows.Forms.CheckBox();
            this._truckSensitivityComboBox = new System.Windows.Forms.ComboBox();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this._excludeStoppedCarCheckBox = new System.Windows.Forms.CheckBox();
            this._carSensitivityComboBox = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this._excludeStoppedMotorbikeCheckBox = new System.Windows.Forms.CheckBox();
            this._motorbikeSensitivityComboBox = new System.Windows.Forms.ComboBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this._excludeStoppedBikeCheckBox = new System.Windows.Forms.CheckBox();
            this._bikeSensitivityComboBox = new System.Windows.Forms.ComboBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this._excludeStoppedPersonCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this._maxSizeInput = new System.Windows.Forms.NumericUpDown();
            this.maxSizeLabel = new System.Windows.Forms.Label();
            this.minSizeLabel = new System.Windows.Forms.Label();
            this._minSizeInput = new System.Windows.Forms.NumericUpDown();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._overloadCooldown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._timeoutInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._frameRateInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._coolDownInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._durationOnce)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox14.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._maxSizeInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._minSizeInput)).BeginInit();
            this.SuspendLayout();
            // 
            // _nameLabel
            // 
            this._nameLabel.AutoSize = true;
            this._nameLabel.Location = new System.Drawing.Point(19, 25);
            this._nameLabel.Name = "_nameLabel";
            this._nameLabel.Size = new System.Drawing.Size(35, 13);
            this._nameLabel.TabIndex = 0;
            this._nameLabel.Text = "Name";
            // 
            // _nameTextBox
            // 
            this._nameTextBox.Location = new System.Drawing.Point(84, 22);
            this._nameTextBox.Name = "_nameTextBox";
            this._nameTextBox.Size = new System.Drawing.Size(279, 20);
            this._nameTextBox.TabIndex = 1;
            this._nameTextBox.TextChanged += new System.EventHandler(this.OnUserChange);
            // 
            // _personSensitivityComboBox
            // 
            this._personSensitivityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._personSensitivityComboBox.FormattingEnabled = true;
            this._personSensitivityComboBox.Items.AddRange(new object[] {
            "OFF",
            "Very low",
            "Low",
            "Medium",
            "High",
            "Very high"});
            this._personSensitivityComboBox.Location = new System.Drawing.Point(9, 19);
            this._personSensitivityComboBox.Name = "_personSensitivityComboBox";
            this._personSensitivityComboBox.Size = new System.Drawing.Size(88, 21);
            this._personSensitivityComboBox.TabIndex = 7;
            this._personSensitivityComboBox.SelectedIndexChanged += new System.EventHandler(this._changeExcludedMotionVisibility);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._hostNameTextBox);
            this.groupBox1.Controls.Add(this._serverUrlLabel);
            this.groupBox1.Location = new System.Drawing.Point(13, 48);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(357, 59);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Server config";
            // 
            // _hostNameTextBox
            // 
            this._hostNameTextBox.Location = new System.Drawing.Point(71, 19);
            this._hostNameTextBox.Name = "_hostNameTextBox";
            this._hostNameTextBox.Size = new System.Drawing.Size(279, 20);
            this._hostNameTextBox.TabIndex = 1;
            this._hostNameTextBox.TextChanged += new System.EventHandler(this.OnUserChange);
            // 
            // _serverUrlLabel
            // 
            this._serverUrlLabel.Location = new System.Drawing.Point(6, 22);
            this._serverUrlLabel.Name = "_serverUrlLabel";
            this._serverUrlLabel.Size = new System.Drawing.Size(86, 20);
            this._serverUrlLabel.TabIndex = 0;
            this._serverUrlLabel.Text = "Hostname";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this._overloadCooldown);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this._timeoutInput);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this._frameRateInput);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this._coolDownInput);
            this.groupBox2.Controls.Add(this._coolDownLabel);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this._sendingModeCombobox);
            this.groupBox2.Controls.Add(this._durationOnce);
            this.groupBox2.Controls.Add(this._sampleCountLabel);
            this.groupBox2.Location = new System.Drawing.Point(13, 113);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(505, 198);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Filtering setup";
            // 
            // _overloadCooldown
            // 
            this._overloadCooldown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this._overloadCooldown.Location = new System.Drawing.Point(172, 131);
            this._overloadCooldown.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this._overloadCooldown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._overloadCooldown.Name = "_overloadCooldown";
            this._overloadCooldown.Size = new System.Drawing.Size(120, 20);
            this._overloadCooldown.TabIndex = 16;
            this._overloadCooldown.Value = new decimal(new int[] {
            101,
            0,
            0,
            0});
            this._overloadCooldown.ValueChanged += new System.EventHandler(this.OnUserChange);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(7, 133);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(151, 18);
            this.label10.TabIndex = 15;
            this.label10.Text = "Overload cooldown (seconds)";
            // 
            // _timeoutInput
            // 
            this._timeoutInput.Location = new System.Drawing.Point(172, 161);
            this._timeoutInput.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this._timeoutInput.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._timeoutInput.Name = "_timeoutInput";
            this._timeoutInput.Size = new System.Drawing.Size(120, 20);
            this._timeoutInput.TabIndex = 6;
            this._timeoutInput.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._timeoutInput.ValueChanged += new System.EventHandler(this.OnUserChange);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(7, 163);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(133, 18);
            this.label4.TabIndex = 14;
            this.label4.Text = "Request timeout (seconds)";
            // 
            // _frameRateInput
            // 
            this._frameRateInput.Location = new System.Drawing.Point(172, 77);
            this._frameRateInput.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this._frameRateInput.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._frameRateInput.Name = "_frameRateInput";
            this._frameRateInput.Size = new System.Drawing.Size(120, 20);
            this._frameRateInput.TabIndex = 5;
            this._frameRateInput.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._frameRateInput.ValueChanged += new System.EventHandler(this.OnUserChange);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(7, 79);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(108, 18);
            this.label1.TabIndex = 12;
            this.label1.Text = "Analysis frame rate";
            // 
            // _coolDownInput
            // 
            this._coolDownInput.Location = new System.Drawing.Point(172, 104);
            this._coolDownInput.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this._coolDownInput.Name = "_coolDownInput";
            this._coolDownInput.Size = new System.Drawing.Size(120, 20);
            this._coolDownInput.TabIndex = 4;
            this._coolDownInput.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._coolDownInput.ValueChanged += new System.EventHandler(this.OnUserChange);
            // 
            // _coolDownLabel
            // 
            this._coolDownLabel.Location = new System.Drawing.Point(7, 106);
            this._coolDownLabel.Name = "_coolDownLabel";
            this._coolDownLabel.Size = new System.Drawing.Size(108, 18);
            this._coolDownLabel.TabIndex = 10;
            this._coolDownLabel.Text = "Cooldown (seconds)";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 18);
            this.label3.TabIndex = 8;
            this.label3.Text = "Forwarding mode";
            // 
            // _sendingModeCombobox
            // 
            this._sendingModeCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._sendingModeCombobox.FormattingEnabled = true;
            this._sendingModeCombobox.Items.AddRange(new object[] {
            "once",
            "Start-Stop event"});
            this._sendingModeCombobox.Location = new System.Drawing.Point(172, 46);
            this._sendingModeCombobox.Name = "_sendingModeCombobox";
            this._sendingModeCombobox.Size = new System.Drawing.Size(120, 21);
            this._sendingModeCombobox.TabIndex = 3;
            this._sendingModeCombobox.SelectedIndexChanged += new System.EventHandler(this._sendingModeCombobox_SelectedIndexChanged);
            // 
            // _durationOnce
            // 
            this._durationOnce.Location = new System.Drawing.Point(425, 47);
            this._durationOnce.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this._durationOnce.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._durationOnce.Name = "_durationOnce";
            this._durationOnce.Size = new System.Drawing.Size(68, 20);
            this._durationOnce.TabIndex = 5;
            this._durationOnce.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._durationOnce.ValueChanged += new System.EventHandler(this.OnUserChange);
            // 
            // _sampleCountLabel
            // 
            this._sampleCountLabel.Location = new System.Drawing.Point(319, 49);
            this._sampleCountLabel.Name = "_sampleCountLabel";
            this._sampleCountLabel.Size = new System.Drawing.Size(100, 18);
            this._sampleCountLabel.TabIndex = 5;
            this._sampleCountLabel.Text = "Duration (seconds)";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(19, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 18);
            this.label2.TabIndex = 6;
            this.label2.Text = "Sensitivity";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.groupBox10);
            this.groupBox3.Controls.Add(this.groupBox11);
            this.groupBox3.Controls.Add(this.groupBox12);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.groupBox7);
            this.groupBox3.Controls.Add(this.groupBox8);
            this.groupBox3.Controls.Add(this.groupBox9);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.groupBox6);
            this.groupBox3.Controls.Add(this.groupBox5);
            this.groupBox3.Controls.Add(this.groupBox4);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Location = new System.Drawing.Point(13, 317);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(505, 300);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Class Settings";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(19, 266);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(107, 18);
            this.label8.TabIndex = 22;
            this.label8.Text = "Moving only";
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this._excludeStoppedAirplaneCheckBox);
            this.groupBox10.Controls.Add(this._airplaneSensitivityComboBox);
            this.groupBox10.Location = new System.Drawing.Point(375, 212);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(106, 75);
            this.groupBox10.TabIndex = 21;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Airplane";
            // 
            // _excludeStoppedAirplaneCheckBox
            // 
            this._excludeStoppedAirplaneCheckBox.Location = new System.Drawing.Point(81, 46);
            this._excludeStoppedAirplaneCheckBox.Name = "_excludeStoppedAirplaneCheckBox";
            this._excludeStoppedAirplaneCheckBox.Size = new System.Drawing.Size(16, 24);
            this._excludeStoppedAirplaneCheckBox.TabIndex = 24;
            this._excludeStoppedAirplaneCheckBox.UseVisualStyleBackColor = true;
            this._excludeStoppedAirplaneCheckBox.CheckedChanged += new System.EventHandler(this.OnUserChange);
            // 
            // _airplaneSensitivityComboBox
            // 
            this._airplaneSensitivityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._airplaneSensitivityComboBox.FormattingEnabled = true;
            this._airplaneSensitivityComboBox.Items.AddRange(new object[] {
            "OFF",
            "Very low",
            "Low",
            "Medium",
            "High",
            "Very high"});
            this._airplaneSensitivityComboBox.Location = new System.Drawing.Point(9, 19);
            this._airplaneSensitivityComboBox.Name = "_airplaneSensitivityComboBox";
            this._airplaneSensitivityComboBox.Size = new System.Drawing.Size(88, 21);
            this._airplaneSensitivityComboBox.TabIndex = 23;
            this._airplaneSensitivityComboBox.SelectedIndexChanged += new System.EventHandler(this._changeExcludedMotionVisibility);
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this._excludeStoppedTrainCheckBox);
            this.groupBox11.Controls.Add(this._trainSensitivityComboBox);
            this.groupBox11.Location = new System.Drawing.Point(132, 212);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(106, 75);
            this.groupBox11.TabIndex = 20;
            this.groupBox11.TabStop = false;
            this.groupBox11.Text = "Train";
            // 
            // _excludeStoppedTrainCheckBox
            // 
            this._excludeStoppedTrainCheckBox.Location = new System.Drawing.Point(81, 46);
            this._excludeStoppedTrainCheckBox.Name = "_excludeStoppedTrainCheckBox";
            this._excludeStoppedTrainCheckBox.Size = new System.Drawing.Size(16, 24);
            this._excludeStoppedTrainCheckBox.TabIndex = 22;
            this._excludeStoppedTrainCheckBox.UseVisualStyleBackColor = true;
            this._excludeStoppedTrainCheckBox.CheckedChanged += new System.EventHandler(this.OnUserChange);
            // 
            // _trainSensitivityComboBox
            // 
            this._trainSensitivityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._trainSensitivityComboBox.FormattingEnabled = true;
            this._trainSensitivityComboBox.Items.AddRange(new object[] {
            "OFF",
            "Very low",
            "Low",
            "Medium",
            "High",
            "Very high"});
            this._trainSensitivityComboBox.Location = new System.Drawing.Point(9, 19);
            this._trainSensitivityComboBox.Name = "_trainSensitivityComboBox";
            this._trainSensitivityComboBox.Size = new System.Drawing.Size(88, 21);
            this._trainSensitivityComboBox.TabIndex = 21;
            this._trainSensitivityComboBox.SelectedIndexChanged += new System.EventHandler(this._changeExcludedMotionVisibility);
            // 
            // groupBox12
            // 
            this.groupBox12.Controls.Add(this._excludeStoppedBoatCheckBox);
            this.groupBox12.Controls.Add(this._boatSensitivityComboBox);
            this.groupBox12.Location = new System.Drawing.Point(254, 212);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Size = new System.Drawing.Size(106, 75);
            this.groupBox12.TabIndex = 19;
            this.groupBox12.TabStop = false;
            this.groupBox12.Text = "Boat";
            // 
            // _excludeStoppedBoatCheckBox
            // 
            this._excludeStoppedBoatCheckBox.Location = new System.Drawing.Point(81, 46);
            this._excludeStoppedBoatCheckBox.Name = "_excludeStoppedBoatCheckBox";
            this._excludeStoppedBoatCheckBox.Size = new System.Drawing.Size(16, 24);
            this._excludeStoppedBoatCheckBox.TabIndex = 20;
            this._excludeStoppedBoatCheckBox.UseVisualStyleBackColor = true;
            this._excludeStoppedBoatCheckBox.CheckedChanged += new System.EventHandler(this.OnUserChange);
            // 
            // _boatSensitivityComboBox
            // 
            this._boatSensitivityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._boatSensitivityComboBox.FormattingEnabled = true;
            this._boatSensitivityComboBox.Items.AddRange(new object[] {
            "OFF",
            "Very low",
            "Low",
            "Medium",
            "High",
            "Very high"});
            this._boatSensitivityComboBox.Location = new System.Drawing.Point(9, 19);
            this._boatSensitivityComboBox.Name = "_boatSensitivityComboBox";
            this._boatSensitivityComboBox.Size = new System.Drawing.Size(88, 21);
            this._boatSensitivityComboBox.TabIndex = 19;
            this._boatSensitivityComboBox.SelectedIndexChanged += new System.EventHandler(this._changeExcludedMotionVisibility);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(19, 234);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(59, 18);
            this.label9.TabIndex = 18;
            this.label9.Text = "Sensitivity";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(19, 172);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(107, 18);
            this.label6.TabIndex = 17;
            this.label6.Text = "Moving only";
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this._excludeStoppedBusCheckBox);
            this.groupBox7.Controls.Add(this._busSensitivityComboBox);
            this.groupBox7.Location = new System.Drawing.Point(132, 115);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(106, 75);
            this.groupBox7.TabIndex = 16;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Bus";
            // 
            // _excludeStoppedBusCheckBox
            // 
            this._excludeStoppedBusCheckBox.Location = new System.Drawing.Point(81, 46);
            this._excludeStoppedBusCheckBox.Name = "_excludeStoppedBusCheckBox";
            this._excludeStoppedBusCheckBox.Size = new System.Drawing.Size(16, 24);
            this._excludeStoppedBusCheckBox.TabIndex = 18;
            this._excludeStoppedBusCheckBox.UseVisualStyleBackColor = true;
            this._excludeStoppedBusCheckBox.CheckedChanged += new System.EventHandler(this.OnUserChange);
            // 
            // _busSensitivityComboBox
            // 
            this._busSensitivityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._busSensitivityComboBox.FormattingEnabled = true;
            this._busSensitivityComboBox.Items.AddRange(new object[] {
            "OFF",
            "Very low",
            "Low",
            "Medium",
            "High",
            "Very high"});
            this._busSensitivityComboBox.Location = new System.Drawing.Point(9, 19);
            this._busSensitivityComboBox.Name = "_busSensitivityComboBox";
            this._busSensitivityComboBox.Size = new System.Drawing.Size(88, 21);
            this._busSensitivityComboBox.TabIndex = 17;
            this._busSensitivityComboBox.SelectedIndexChanged += new System.EventHandler(this._changeExcludedMotionVisibility);
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this._excludeStoppedTruckCheckBox);
            this.groupBox8.Controls.Add(this._truckSensitivityComboBox);
            this.groupBox8.Location = new System.Drawing.Point(375, 20);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(106, 75);
            this.groupBox8.TabIndex = 15;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Truck";
            // 
            // _excludeStoppedTruckCheckBox
            // 
            this._excludeStoppedTruckCheckBox.Location = new System.Drawing.Point(81, 46);
            this._excludeStoppedTruckCheckBox.Name = "_excludeStoppedTruckCheckBox";
            this._excludeStoppedTruckCheckBox.Size = new System.Drawing.Size(16, 24);
            this._excludeStoppedTruckCheckBox.TabIndex = 16;
            this._excludeStoppedTruckCheckBox.UseVisualStyleBackColor = true;
            this._excludeStoppedTruckCheckBox.CheckedChanged += new System.EventHandler(this.OnUserChange);
            // 
            // _truckSensitivityComboBox
            // 
            this._truckSensitivityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._truckSensitivityComboBox.FormattingEnabled = true;
            this._truckSensitivityComboBox.Items.AddRange(new object[] {
            "OFF",
            "Very low",
            "Low",
            "Medium",
            "High",
            "Very high"});
            this._truckSensitivityComboBox.Location = new System.Drawing.Point(9, 19);
            this._truckSensitivityComboBox.Name = "_truckSensitivityComboBox";
            this._truckSensitivityComboBox.Size = new System.Drawing.Size(88, 21);
            this._truckSensitivityComboBox.TabIndex = 15;
            this._truckSensitivityComboBox.SelectedIndexChanged += new System.EventHandler(this._changeExcludedMotionVisibility);
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this._excludeStoppedCarCheckBox);
            this.groupBox9.Controls.Add(this._carSensitivityComboBox);
            this.groupBox9.Location = new System.Drawing.Point(254, 20);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(106, 75);
            this.groupBox9.TabIndex = 14;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Car";
            // 
            // _excludeStoppedCarCheckBox
            // 
            this._excludeStoppedCarCheckBox.Location = new System.Drawing.Point(81, 46);
            this._excludeStoppedCarCheckBox.Name = "_excludeStoppedCarCheckBox";
            this._excludeStoppedCarCheckBox.Size = new System.Drawing.Size(16, 24);
            this._excludeStoppedCarCheckBox.TabIndex = 14;
            this._excludeStoppedCarCheckBox.UseVisualStyleBackColor = true;
            this._excludeStoppedCarCheckBox.CheckedChanged += new System.EventHandler(this.OnUserChange);
            // 
            // _carSensitivityComboBox
            // 
            this._carSensitivityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._carSensitivityComboBox.FormattingEnabled = true;
            this._carSensitivityComboBox.Items.AddRange(new object[] {
            "OFF",
            "Very low",
            "Low",
            "Medium",
            "High",
            "Very high"});
            this._carSensitivityComboBox.Location = new System.Drawing.Point(9, 19);
            this._carSensitivityComboBox.Name = "_carSensitivityComboBox";
            this._carSensitivityComboBox.Size = new System.Drawing.Size(88, 21);
            this._carSensitivityComboBox.TabIndex = 13;
            this._carSensitivityComboBox.SelectedIndexChanged += new System.EventHandler(this._changeExcludedMotionVisibility);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(19, 140);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(59, 18);
            this.label7.TabIndex = 13;
            this.label7.Text = "Sensitivity";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(19, 74);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(107, 18);
            this.label5.TabIndex = 12;
            this.label5.Text = "Moving only";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this._excludeStoppedMotorbikeCheckBox);
            this.groupBox6.Controls.Add(this._motorbikeSensitivityComboBox);
            this.groupBox6.Location = new System.Drawing.Point(254, 115);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(106, 75);
            this.groupBox6.TabIndex = 11;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Motorcycle";
            // 
            // _excludeStoppedMotorbikeCheckBox
            // 
            this._excludeStoppedMotorbikeCheckBox.Location = new System.Drawing.Point(81, 46);
            this._excludeStoppedMotorbikeCheckBox.Name = "_excludeStoppedMotorbikeCheckBox";
            this._excludeStoppedMotorbikeCheckBox.Size = new System.Drawing.Size(16, 24);
            this._excludeStoppedMotorbikeCheckBox.TabIndex = 12;
            this._excludeStoppedMotorbikeCheckBox.Text = "checkBox2";
            this._excludeStoppedMotorbikeCheckBox.UseVisualStyleBackColor = true;
            this._excludeStoppedMotorbikeCheckBox.CheckedChanged += new System.EventHandler(this.OnUserChange);
            // 
            // _motorbikeSensitivityComboBox
            // 
            this._motorbikeSensitivityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._motorbikeSensitivityComboBox.FormattingEnabled = true;
            this._motorbikeSensitivityComboBox.Items.AddRange(new object[] {
            "OFF",
            "Very low",
            "Low",
            "Medium",
            "High",
            "Very high"});
            this._motorbikeSensitivityComboBox.Location = new System.Drawing.Point(9, 19);
            this._motorbikeSensitivityComboBox.Name = "_motorbikeSensitivityComboBox";
            this._motorbikeSensitivityComboBox.Size = new System.Drawing.Size(88, 21);
            this._motorbikeSensitivityComboBox.TabIndex = 11;
            this._motorbikeSensitivityComboBox.SelectedIndexChanged += new System.EventHandler(this._changeExcludedMotionVisibility);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this._excludeStoppedBikeCheckBox);
            this.groupBox5.Controls.Add(this._bikeSensitivityComboBox);
            this.groupBox5.Location = new System.Drawing.Point(375, 115);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(106, 75);
            this.groupBox5.TabIndex = 10;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Bicycle";
            // 
            // _excludeStoppedBikeCheckBox
            // 
            this._excludeStoppedBikeCheckBox.Location = new System.Drawing.Point(82, 50);
            this._excludeStoppedBikeCheckBox.Name = "_excludeStoppedBikeCheckBox";
            this._excludeStoppedBikeCheckBox.Size = new System.Drawing.Size(18, 16);
            this._excludeStoppedBikeCheckBox.TabIndex = 10;
            this._excludeStoppedBikeCheckBox.Text = "checkBox1";
            this._excludeStoppedBikeCheckBox.UseVisualStyleBackColor = true;
            this._excludeStoppedBikeCheckBox.CheckedChanged += new System.EventHandler(this.OnUserChange);
            // 
            // _bikeSensitivityComboBox
            // 
            this._bikeSensitivityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._bikeSensitivityComboBox.FormattingEnabled = true;
            this._bikeSensitivityComboBox.Items.AddRange(new object[] {
            "OFF",
            "Very low",
            "Low",
            "Medium",
            "High",
            "Very high"});
            this._bikeSensitivityComboBox.Location = new System.Drawing.Point(9, 19);
            this._bikeSensitivityComboBox.Name = "_bikeSensitivityComboBox";
            this._bikeSensitivityComboBox.Size = new System.Drawing.Size(88, 21);
            this._bikeSensitivityComboBox.TabIndex = 9;
            this._bikeSensitivityComboBox.SelectedIndexChanged += new System.EventHandler(this._changeExcludedMotionVisibility);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this._excludeStoppedPersonCheckBox);
            this.groupBox4.Controls.Add(this._personSensitivityComboBox);
            this.groupBox4.Location = new System.Drawing.Point(132, 20);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(106, 75);
            this.groupBox4.TabIndex = 9;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Person";
            // 
            // _excludeStoppedPersonCheckBox
            // 
            this._excludeStoppedPersonCheckBox.Location = new System.Drawing.Point(81, 46);
            this._excludeStoppedPersonCheckBox.Name = "_excludeStoppedPersonCheckBox";
            this._excludeStoppedPersonCheckBox.Size = new System.Drawing.Size(16, 24);
            this._excludeStoppedPersonCheckBox.TabIndex = 8;
            this._excludeStoppedPersonCheckBox.UseVisualStyleBackColor = true;
            this._excludeStoppedPersonCheckBox.CheckedChanged += new System.EventHandler(this.OnUserChange);
            // 
            // groupBox13
            // 
            this.groupBox13.Location = new System.Drawing.Point(13, 623);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Size = new System.Drawing.Size(505, 54);
            this.groupBox13.TabIndex = 6;
            this.groupBox13.TabStop = false;
            this.groupBox13.Text = "Size filtering";
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this._maxSizeInput);
            this.groupBox14.Controls.Add(this.maxSizeLabel);
            this.groupBox14.Controls.Add(this.minSizeLabel);
            this.groupBox14.Controls.Add(this._minSizeInput);
            this.groupBox14.Location = new System.Drawing.Point(13, 623);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Size = new System.Drawing.Size(335, 50);
            this.groupBox14.TabIndex = 6;
            this.groupBox14.TabStop = false;
            this.groupBox14.Text = "Size filtering";
            // 
            // _maxSizeInput
            // 
            this._maxSizeInput.Location = new System.Drawing.Point(234, 19);
            this._maxSizeInput.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this._maxSizeInput.Name = "_maxSizeInput";
            this._maxSizeInput.Size = new System.Drawing.Size(88, 20);
            this._maxSizeInput.TabIndex = 3;
            this._maxSizeInput.ValueChanged += new System.EventHandler(this.maxSizeInput_ValueChanged);
            // 
            // maxSizeLabel
            // 
            this.maxSizeLabel.Location = new System.Drawing.Point(172, 21);
            this.maxSizeLabel.Name = "maxSizeLabel";
            this.maxSizeLabel.Size = new System.Drawing.Size(56, 18);
            this.maxSizeLabel.TabIndex = 2;
            this.maxSizeLabel.Text = "Maximum";
            // 
            // minSizeLabel
            // 
            this.minSizeLabel.Location = new System.Drawing.Point(17, 21);
            this.minSizeLabel.Name = "minSizeLabel";
            this.minSizeLabel.Size = new System.Drawing.Size(50, 18);
            this.minSizeLabel.TabIndex = 1;
            this.minSizeLabel.Text = "Minimum";
            // 
            // _minSizeInput
            // 
            this._minSizeInput.Location = new System.Drawing.Point(73, 19);
            this._minSizeInput.Name = "_minSizeInput";
            this._minSizeInput.Size = new System.Drawing.Size(88, 20);
            this._minSizeInput.TabIndex = 0;
            this._minSizeInput.ValueChanged += new System.EventHandler(this.minSizeInput_ValueChanged);
            // 
            // UFilterUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.groupBox14);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this._nameTextBox);
            this.Controls.Add(this._nameLabel);
            this.Name = "UFilterUserControl";
            this.Size = new System.Drawing.Size(529, 677);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._overloadCooldown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._timeoutInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._frameRateInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._coolDownInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._durationOnce)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox10.ResumeLayout(false);
            this.groupBox11.ResumeLayout(false);
            this.groupBox12.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox14.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._maxSizeInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._minSizeInput)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox13;
        private System.Windows.Forms.GroupBox groupBox14;
        private System.Windows.Forms.NumericUpDown _minSizeInput;
        private System.Windows.Forms.Label minSizeLabel;
        private System.Windows.Forms.Label maxSizeLabel;
        private System.Windows.Forms.NumericUpDown _maxSizeInput;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown _overloadCooldown;
        private System.Windows.Forms.ComboBox _motorbikeSensitivityComboBox;
        private System.Windows.Forms.ComboBox _bikeSensitivityComboBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.CheckBox _excludeStoppedBusCheckBox;
        private System.Windows.Forms.ComboBox _busSensitivityComboBox;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.CheckBox _excludeStoppedTruckCheckBox;
        private System.Windows.Forms.ComboBox _truckSensitivityComboBox;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.CheckBox _excludeStoppedCarCheckBox;
        private System.Windows.Forms.ComboBox _carSensitivityComboBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.CheckBox _excludeStoppedAirplaneCheckBox;
        private System.Windows.Forms.ComboBox _airplaneSensitivityComboBox;
        private System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.CheckBox _excludeStoppedTrainCheckBox;
        private System.Windows.Forms.ComboBox _trainSensitivityComboBox;
        private System.Windows.Forms.GroupBox groupBox12;
        private System.Windows.Forms.CheckBox _excludeStoppedBoatCheckBox;
        private System.Windows.Forms.ComboBox _boatSensitivityComboBox;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox _excludeStoppedPersonCheckBox;
        private System.Windows.Forms.CheckBox _excludeStoppedBikeCheckBox;
        private System.Windows.Forms.CheckBox _excludeStoppedMotorbikeCheckBox;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown _timeoutInput;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown _frameRateInput;
        private System.Windows.Forms.NumericUpDown _coolDownInput;
        private System.Windows.Forms.Label _coolDownLabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label _serverUrlLabel;
        private System.Windows.Forms.NumericUpDown _durationOnce;
        private System.Windows.Forms.ComboBox _sendingModeCombobox;
        private System.Windows.Forms.Label _sampleCountLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox _personSensitivityComboBox;
        private System.Windows.Forms.Label _nameLabel;
        private System.Windows.Forms.TextBox _nameTextBox;
        private System.Windows.Forms.TextBox _hostNameTextBox;
    }
}
