/*
 * Hosts the recorder service in a small window. Loading the form starts the service. A half-second
 * timer copies its service and connection status into two labels, and closing the form stops the
 * service. During a database rebuild, closing first asks for confirmation with No as the default,
 * and a refused close leaves both the window and the service running.
 */
using System;
using System.Windows.Forms;
using VideoOS.Recorder.Service.Properties;

namespace VideoOS.Recorder.Service
{
	/// <summary>
	/// When running from a window, this form is used to monitor the service.
	/// </summary>
	internal class MainForm : Form
	{
		private RecorderService _service;
		private Button buttonStop;
		private Label label1;
		private Label labelStatus;
		private Timer timerStatus;
		private Label label2;
		private Label labelConnection;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Initializes a new instance of the <see cref="MainForm"/> class.
		/// </summary>
		/// <param name="service">The service.</param>
		public MainForm(RecorderService service)
		{
			_service = service;
			InitializeComponent();
			// Only a nonzero instance id is added to the title: instance 2 gives "[2] " before the
			// resource title, while instance 0 keeps the plain title.
			if (RecorderProcessParameters.Instance.InstanceId != 0)
				Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0}] {1}", RecorderProcessParameters.Instance.InstanceId, Text);
			timerStatus.Start();
			ActiveControl = labelStatus;
		}

		/// <summary>
		/// Cleans up any resources being used.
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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.buttonStop = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.labelStatus = new System.Windows.Forms.Label();
			this.timerStatus = new System.Windows.Forms.Timer(this.components);
			this.label2 = new System.Windows.Forms.Label();
			this.labelConnection = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonStop
			// 
			resources.ApplyResources(this.buttonStop, "buttonStop");
			this.buttonStop.Name = "buttonStop";
			this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// labelStatus
			// 
			resources.ApplyResources(this.labelStatus, "labelStatus");
			this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelStatus.Name = "labelStatus";
			// 
			// timerStatus
			// 
			this.timerStatus.Interval = 500;
			this.timerStatus.Tick += new System.EventHandler(this.timerStatus_Tick);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// labelConnection
			// 
			resources.ApplyResources(this.labelConnection, "labelConnection");
			this.labelConnection.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelConnection.Name = "labelConnection";
			// 
			// MainForm
			// 
			this.AcceptButton = this.buttonStop;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.labelConnection);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.labelStatus);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonStop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.ResumeLayout(false);
		}

		private void buttonStop_Click(object sender, EventArgs e)
		{
			// Closing only the form routes every close, title-bar ones included, through
			// MainForm_Closing, which is where the service is stopped.
			Close();
		}

		private void timerStatus_Tick(object sender, EventArgs e)
		{
			// Both values are read under the state's SyncRoot, so the two labels come from the
			// same locked snapshot.
			lock (_service.State.SyncRoot)
			{
				labelStatus.Text = _service.State.BasicServiceState.ServiceStatus.ToString();
				labelConnection.Text = _service.State.BasicServiceState.ConnectStatus.ToString();
			}
		}

		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (_service.IsDatabaseRebuilding)
			{
				DialogResult result = ShowYesNoMessageBox(Resources.MsgBoxConfirmStopServiceDuringDatabaseRebuild);
				if (result != DialogResult.Yes)
				{
					// Cancelling keeps the window open and skips StopFromWindow, so the rebuild
					// goes on.
					e.Cancel = true;
					return;
				}
			}

			try
			{
				_service.StopFromWindow();
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception ex)
			{
				// Other failures are only reported; e.Cancel stays false, so the form still
				// closes.
				MessageBox.Show(this, "Error stopping service.\n\n" + ex.Message, "Stop Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}

		private DialogResult ShowYesNoMessageBox(string message)
		{
			// Button2 (No) is the default, so pressing Enter does not confirm. Right-to-left
			// reading options are added only for a right-to-left form; otherwise 0 passes no
			// options.
			return MessageBox.Show(
			   this,
			   message,
			   string.Empty,
			   MessageBoxButtons.YesNo,
			   MessageBoxIcon.Question,
			   MessageBoxDefaultButton.Button2,
			   (this.RightToLeft == RightToLeft.Yes) ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0);
		}

		private void MainForm_Load(object sender, EventArgs e)
		{
			_service.StartFromWindow();
		}
	}
}
