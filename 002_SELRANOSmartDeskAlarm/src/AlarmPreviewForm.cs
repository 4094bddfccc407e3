/*
 * Shows a topmost pop-up that previews one alarm. ShowHoverDialog fills the labels from an
 * AlarmLine and an image, moves the window to the given point and shows it, switching to the UI
 * thread first when needed. Hovering over the form or its child controls stops a close timer.
 * Leaving the form or the preview image restarts it, and when it fires the form raises
 * RequestToHide instead of hiding itself. Both action buttons pass the current alarm line to
 * subscribers and then call HideWindow.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SELRANO.Calbevia.UI.CustomControl;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;

namespace SELRANO.SmartDesk.Alarm
{
	public class AlarmPreviewForm : CustomForm
	{
		public event EventHandler RequestToHide;

		#region Private Fields

		/// <summary>
		/// Set by each ShowHoverDialog call and passed as the sender of the two button events; it
		/// stays null until the first call.
		/// </summary>
		private VideoOS.Platform.Proxy.Alarm.AlarmLine currentAlarmLine;
		private bool isSizeInitialized;

		#endregion

		#region Public methods

		public AlarmPreviewForm()
		{
			InitializeComponent();

			// The base form's TopPanel also cancels a pending close, like the children wired in
			// InitializeComponent.
			TopPanel.MouseEnter += AlarmPreviewForm_MouseEnter;
			
		}

		public VideoOS.Platform.Proxy.Alarm.AlarmLine CurrentAlarmLine
		{ get { return currentAlarmLine; } }

		public void ShowHoverDialog(int x, int y, Image image, VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine, VideoOS.Platform.Data.Alarm alarm)
		{
			if (InvokeRequired)
			{
				ShowHoverDialogDelegate sayDelegate = ShowHoverDialog;
				// Invoke blocks the calling thread until this same method has run on the UI
				// thread.
				Invoke(sayDelegate, x, y, image, alarmLine, alarm);
			}
			else
			{
				currentAlarmLine = alarmLine;

				// Cancels a close started by an earlier mouse leave, so a newly shown alarm is not
				// hidden a second later.
				_CloseTimer.Stop();
				_CloseTimer.Enabled = false;

				Location = new Point(x, y);

				_LblAlarmName.Text = alarmLine.Name;
				_LblAlarmDate.Text = alarmLine.Timestamp.ToLocalTime().ToString();
				_LblSource.Text = alarmLine.SourceName;
				if (alarmLine.Description.Equals(string.Empty))
				{
					_TxtDescription.Text = "No instructions...";
				}
				else
				{
					_TxtDescription.Text = alarmLine.Description;
				}
				// Any exception from the lookup, including a null item on the next line, shows the
				// fallback text instead.
				try
				{
					var item = SmartDeskForm.getItemOfKindCamera(alarmLine.CameraId);
					_LblCameraName.Text = item.Name;
				}
				catch (Exception)
				{
					_LblCameraName.Text = "No related camera found!";
				}

				previewImage.BackgroundImageLayout = ImageLayout.Zoom;
				previewImage.BackgroundImage = image;

				ShowWindow();

				_LblAlarmName.BringToFront();
				previewImage.BringToFront();
				BringToFront();
			}
		}

		internal void UpdateAlarmImage(Image image)
		{
			previewImage.BackgroundImage = image;
		}

		private void AlarmPreviewForm_MouseLeave(object sender, EventArgs e)
		{
			startCloseTimer();
		}

		public void startCloseTimer()
		{
			if (InvokeRequired)
			{
				startCloseTimerDelegate sayDelegate = startCloseTimer;
				Invoke(sayDelegate);
			}
			else
			{
				_CloseTimer.Stop();
				// The 1000 ms set here replaces the designer's 500 ms before every start, so the
				// hide request comes one second after the mouse leaves.
				_CloseTimer.Interval = 1000;
				_CloseTimer.Start();
			}
		}

		private void _BtnClose_Click(object sender, EventArgs e)
		{
			HideWindow();
		}

		private void _CloseTimer_Tick(object sender, EventArgs e)
		{
			// The owner decides how to hide the form; disabling the timer afterwards makes each
			// start fire only once.
			if (RequestToHide != null)
				RequestToHide(this, new EventArgs());

			_CloseTimer.Enabled = false;
		}

		private void AlarmPreviewForm_MouseEnter(object sender, EventArgs e)
		{
			_CloseTimer.Stop();
			_CloseTimer.Enabled = false;
		}

		#region Events

		public event EventHandler onKeepAlarmOpenItemClicked;

		private void _BtnKeepAlarmOpen_Click(object sender, EventArgs e)
		{
			if (onKeepAlarmOpenItemClicked != null)
				onKeepAlarmOpenItemClicked(currentAlarmLine, new EventArgs());
			HideWindow();
		}

		public event EventHandler onCloseAlarmItemClicked;

		private void _BtnCloseAlarm_Click(object sender, EventArgs e)
		{
			if (onCloseAlarmItemClicked != null)
				onCloseAlarmItemClicked(currentAlarmLine, new EventArgs());
			HideWindow();
		}

		public bool SizeInitialized
		{
			get => isSizeInitialized;
			set => isSizeInitialized = value;
		}

		#endregion Events

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					// The container owns _CloseTimer, so disposing it also stops and releases the
					// timer.
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		private Timer _CloseTimer;
		private Label _LblCameraName;
		private Button _BtnCloseAlarm;
		private PictureBox previewImage;
		private Button _BtnKeepAlarmOpen;
		private Label _LblAlarmName;
		private Label _LblSource;
		private Label _LblAlarmDate;
		private Label label1;
		private Label label2;
		private Label label3;
		private Panel _PanelDescription;
		private Label _TxtDescription;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmPreviewForm));
			this._CloseTimer = new System.Windows.Forms.Timer(this.components);
			this._LblCameraName = new System.Windows.Forms.Label();
			this._BtnCloseAlarm = new System.Windows.Forms.Button();
			this.previewImage = new System.Windows.Forms.PictureBox();
			this._BtnKeepAlarmOpen = new System.Windows.Forms.Button();
			this._LblAlarmName = new System.Windows.Forms.Label();
			this._LblSource = new System.Windows.Forms.Label();
			this._LblAlarmDate = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this._PanelDescription = new System.Windows.Forms.Panel();
			this._TxtDescription = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.previewImage)).BeginInit();
			this._PanelDescription.SuspendLayout();
			this.SuspendLayout();
			// 
			// _CloseTimer
			// 
			this._CloseTimer.Interval = 500;
			this._CloseTimer.Tick += new System.EventHandler(this._CloseTimer_Tick);
			// 
			// _LblCameraName
			// 
			this._LblCameraName.AutoSize = true;
			this._LblCameraName.BackColor = System.Drawing.Color.Transparent;
			this._LblCameraName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._LblCameraName.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this._LblCameraName.Location = new System.Drawing.Point(69, 87);
			this._LblCameraName.Name = "_LblCameraName";
			this._LblCameraName.Size = new System.Drawing.Size(86, 15);
			this._LblCameraName.TabIndex = 19;
			this._LblCameraName.Text = "Camera name";
			this._LblCameraName.MouseEnter += new System.EventHandler(this.AlarmPreviewForm_MouseEnter);
			// 
			// _BtnCloseAlarm
			// 
			this._BtnCloseAlarm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._BtnCloseAlarm.Location = new System.Drawing.Point(174, 170);
			this._BtnCloseAlarm.Name = "_BtnCloseAlarm";
			this._BtnCloseAlarm.Size = new System.Drawing.Size(75, 23);
			this._BtnCloseAlarm.TabIndex = 17;
			this._BtnCloseAlarm.Text = "Close";
			this._BtnCloseAlarm.UseVisualStyleBackColor = true;
			this._BtnCloseAlarm.Click += new System.EventHandler(this._BtnCloseAlarm_Click);
			this._BtnCloseAlarm.MouseEnter += new System.EventHandler(this.AlarmPreviewForm_MouseEnter);
			// 
			// previewImage
			// 
			this.previewImage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.previewImage.Location = new System.Drawing.Point(259, 21);
			this.previewImage.Name = "previewImage";
			this.previewImage.Size = new System.Drawing.Size(241, 173);
			this.previewImage.TabIndex = 12;
			this.previewImage.TabStop = false;
			this.previewImage.MouseEnter += new System.EventHandler(this.AlarmPreviewForm_MouseEnter);
			this.previewImage.MouseLeave += new System.EventHandler(this.AlarmPreviewForm_MouseLeave);
			// 
			// _BtnKeepAlarmOpen
			// 
			this._BtnKeepAlarmOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._BtnKeepAlarmOpen.Location = new System.Drawing.Point(11, 170);
			this._BtnKeepAlarmOpen.Name = "_BtnKeepAlarmOpen";
			this._BtnKeepAlarmOpen.Size = new System.Drawing.Size(75, 23);
			this._BtnKeepAlarmOpen.TabIndex = 16;
			this._BtnKeepAlarmOpen.Text = "Keep open";
			this._BtnKeepAlarmOpen.UseVisualStyleBackColor = true;
			this._BtnKeepAlarmOpen.Click += new System.EventHandler(this._BtnKeepAlarmOpen_Click);
			this._BtnKeepAlarmOpen.MouseEnter += new System.EventHandler(this.AlarmPreviewForm_MouseEnter);
			// 
			// _LblAlarmName
			// 
			this._LblAlarmName.BackColor = System.Drawing.Color.Transparent;
			this._LblAlarmName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._LblAlarmName.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this._LblAlarmName.Location = new System.Drawing.Point(7, 20);
			this._LblAlarmName.Name = "_LblAlarmName";
			this._LblAlarmName.Size = new System.Drawing.Size(246, 27);
			this._LblAlarmName.TabIndex = 13;
			this._LblAlarmName.Text = "Alarm name";
			this._LblAlarmName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._LblAlarmName.MouseEnter += new System.EventHandler(this.AlarmPreviewForm_MouseEnter);
			// 
			// _LblSource
			// 
			this._LblSource.AutoSize = true;
			this._LblSource.BackColor = System.Drawing.Color.Transparent;
			this._LblSource.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._LblSource.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this._LblSource.Location = new System.Drawing.Point(69, 68);
			this._LblSource.Name = "_LblSource";
			this._LblSource.Size = new System.Drawing.Size(79, 15);
			this._LblSource.TabIndex = 15;
			this._LblSource.Text = "Alarm source";
			this._LblSource.MouseEnter += new System.EventHandler(this.AlarmPreviewForm_MouseEnter);
			// 
			// _LblAlarmDate
			// 
			this._LblAlarmDate.AutoSize = true;
			this._LblAlarmDate.BackColor = System.Drawing.Color.Transparent;
			this._LblAlarmDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._LblAlarmDate.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this._LblAlarmDate.Location = new System.Drawing.Point(69, 49);
			this._LblAlarmDate.Name = "_LblAlarmDate";
			this._LblAlarmDate.Size = new System.Drawing.Size(66, 15);
			this._LblAlarmDate.TabIndex = 14;
			this._LblAlarmDate.Text = "Alarm date";
			this._LblAlarmDate.MouseEnter += new System.EventHandler(this.AlarmPreviewForm_MouseEnter);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label1.Location = new System.Drawing.Point(10, 49);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(36, 15);
			this.label1.TabIndex = 22;
			this.label1.Text = "Date:";
			this.label1.MouseEnter += new System.EventHandler(this.AlarmPreviewForm_MouseEnter);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label2.Location = new System.Drawing.Point(10, 68);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(49, 15);
			this.label2.TabIndex = 23;
			this.label2.Text = "Source:";
			this.label2.MouseEnter += new System.EventHandler(this.AlarmPreviewForm_MouseEnter);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label3.Location = new System.Drawing.Point(10, 87);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(54, 15);
			this.label3.TabIndex = 24;
			this.label3.Text = "Camera:";
			this.label3.MouseEnter += new System.EventHandler(this.AlarmPreviewForm_MouseEnter);
			// 
			// _PanelDescription
			// 
			this._PanelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this._PanelDescription.AutoScroll = true;
			this._PanelDescription.BackColor = System.Drawing.Color.Transparent;
			this._PanelDescription.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._PanelDescription.Controls.Add(this._TxtDescription);
			this._PanelDescription.Location = new System.Drawing.Point(11, 111);
			this._PanelDescription.Name = "_PanelDescription";
			this._PanelDescription.Size = new System.Drawing.Size(238, 53);
			this._PanelDescription.TabIndex = 26;
			// 
			// _TxtDescription
			// 
			this._TxtDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this._TxtDescription.Location = new System.Drawing.Point(0, 0);
			this._TxtDescription.Name = "_TxtDescription";
			this._TxtDescription.Size = new System.Drawing.Size(234, 49);
			this._TxtDescription.TabIndex = 0;
			this._TxtDescription.Text = "label4";
			this._TxtDescription.MouseEnter += new System.EventHandler(this.AlarmPreviewForm_MouseEnter);
			// 
			// AlarmPreviewForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Desktop;
			this.ClientSize = new System.Drawing.Size(503, 196);
			this.CloseBox = false;
			this.Controls.Add(this._PanelDescription);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this._LblCameraName);
			this.Controls.Add(this._BtnCloseAlarm);
			this.Controls.Add(this.previewImage);
			this.Controls.Add(this._BtnKeepAlarmOpen);
			this.Controls.Add(this._LblAlarmName);
			this.Controls.Add(this._LblSource);
			this.Controls.Add(this._LblAlarmDate);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IconImage = ((System.Drawing.Icon)(resources.GetObject("$this.IconImage")));
			this.MinimizeBox = true;
			this.MinimumSize = new System.Drawing.Size(450, 185);
			this.Name = "AlarmPreviewForm";
			this.SetTitleText = "Alarm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StandardControlBox = false;
			this.TitleHeight = 18;
			this.TopMost = true;
			this.MouseEnter += new System.EventHandler(this.AlarmPreviewForm_MouseEnter);
			this.MouseLeave += new System.EventHandler(this.AlarmPreviewForm_MouseLeave);
			this.Resize += new System.EventHandler(this.AlarmPreviewForm_MouseEnter);
			this.Controls.SetChildIndex(this._LblAlarmDate, 0);
			this.Controls.SetChildIndex(this._LblSource, 0);
			this.Controls.SetChildIndex(this._LblAlarmName, 0);
			this.Controls.SetChildIndex(this._BtnKeepAlarmOpen, 0);
			this.Controls.SetChildIndex(this.previewImage, 0);
			this.Controls.SetChildIndex(this._BtnCloseAlarm, 0);
			this.Controls.SetChildIndex(this._LblCameraName, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.label3, 0);
			this.Controls.SetChildIndex(this._PanelDescription, 0);
			((System.ComponentModel.ISupportInitialize)(this.previewImage)).EndInit();
			this._PanelDescription.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Delegates
		/// <summary>
		/// Matches ShowHoverDialog's signature so Invoke can call that method again with the same
		/// arguments.
		/// </summary>
		private delegate void ShowHoverDialogDelegate(int x, int y, Image image, VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine, VideoOS.Platform.Data.Alarm alarm);

		private delegate void startCloseTimerDelegate();
		#endregion
	}
}
