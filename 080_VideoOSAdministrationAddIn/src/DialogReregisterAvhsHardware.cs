/*
 * Re-registers every hosted hardware item known for one hosting server, using a background status
 * thread so the dialog stays responsive. Load starts the thread. The thread first tests the server
 * connection and credentials, then checks the dispatch credentials, then registers each item in
 * turn. Each step raises ReregistrationProgress, and the handler marshals it onto the UI thread to
 * append text to the read-only log. A final event marked Complete hides the spinner, enables Close
 * and Copy, and shows a message box. Closing the form interrupts the thread and waits a bounded
 * time for it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Hosting;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
	public class DialogReregisterAvhsHardware : Form
	{
		#region Private fields

		/// <summary>
		/// Created in StartStatusThread and cleared in StopStatusThread.
		/// </summary>
		private Thread _statusThread;
		private string _dispatchUserName;
		private string _dispatchPassword;
		private AvhsTree _treeAvhs;
		private AxisTunnelServer _hostingServer;
		/// <summary>
		/// Captured on the UI thread so that the status thread formats resource strings in the same
		/// UI culture.
		/// </summary>
		private CultureInfo _uiCulture;

		#endregion

		#region Events and Delegates

		/// <summary>
		/// Helper class for passing information about the complete or partial reregistration process 
		/// to DialogReregisterAvhsHardware_ReregistrationProgress
		/// </summary>
		private class ReregistrationInfoArgs : EventArgs
		{
			/// <summary>
			/// Get a value indicating whether the present event denotes completion of the reregistration
			/// </summary>
			public bool Complete { get; private set; }

			/// <summary>
			/// Get the information text for the present event
			/// </summary>
			public string InfoText { get; private set; }

			public ReregistrationInfoArgs(bool complete, string infoText)
			{
				Complete = complete;
				InfoText = infoText;
			}
		}

		/// <summary>
		/// Event telling the complete or partial reregistration process to notify the dialog
		/// </summary>
		private event EventHandler<ReregistrationInfoArgs> ReregistrationProgress;

		/// <summary>
		/// Events raised before StartStatusThread subscribes, or after StopStatusThread
		/// unsubscribes, have no handler and are dropped.
		/// </summary>
		private void OnReregistrationProgress(ReregistrationInfoArgs e)
		{
			if (ReregistrationProgress != null)
				ReregistrationProgress(this, e);
		}

		/// <summary>
		/// Matches the progress handler's signature so Control.Invoke can call it back on the UI
		/// thread.
		/// </summary>
		private delegate void DialogReregisterAvhsHardware_OnInfoTextInvoke(object sender, ReregistrationInfoArgs e);

		#endregion

		#region Public methods

		public DialogReregisterAvhsHardware(AvhsTree treeAvhs, string dispatchUserName, string dispatchPassword, AxisTunnelServer hostingServer)
		{
			InitializeComponent();
			_treeAvhs = treeAvhs;
			_dispatchUserName = dispatchUserName;
			_dispatchPassword = dispatchPassword;
			_hostingServer = hostingServer;
		}
		
		#endregion

		#region Private methods

		private void StartStatusThread()
		{
			try
			{
				// Subscribing before Start ensures the thread's first event already has a handler.
				ReregistrationProgress += DialogReregisterAvhsHardware_ReregistrationProgress;
				_uiCulture = CultureInfo.CurrentUICulture;
				_statusThread = new Thread(StatusThreadFunc);
				_statusThread.Name = "Status Thread";
				// A background thread does not keep the process alive if the dialog goes away
				// while it runs.
				_statusThread.IsBackground = true;
				_statusThread.Start();
			}
			catch (ThreadStateException)
			{
				btnClose.Enabled = true;
				btnCopy.Enabled = true;
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxCameraReregistrationFailedToStart, this);
				Close();
			}
		}

		private void StopStatusThread()
		{
			if (_statusThread != null && _statusThread.IsAlive)
			{
				// Tell the thread to interrupt and wait for it to join
				_statusThread.Interrupt();
				// At most ten 500 ms joins, about 5 seconds in all; if the thread is still alive
				// after that, its reference is dropped anyway.
				for (var i = 0; i < 10; i++)
				{
					if (_statusThread.Join(500)) break;
				}
			}
			_statusThread = null;

			// After this, any late events from the thread find no handler.
			ReregistrationProgress -= DialogReregisterAvhsHardware_ReregistrationProgress;
		}

		private void DialogReregisterAvhsHardware_ReregistrationProgress(object sender, ReregistrationInfoArgs e)
		{
			// Events arrive on the status thread; Invoke runs the handler synchronously on the UI
			// thread, so the worker waits until the text is appended.
			if (InvokeRequired)
			{
				Invoke(new DialogReregisterAvhsHardware_OnInfoTextInvoke(DialogReregisterAvhsHardware_ReregistrationProgress), new[] { sender, e });
				return;
			}

			// The completion event raised from the finally block carries null text, so it only
			// triggers the completion effects below.
			if (!string.IsNullOrWhiteSpace(e.InfoText))
				rtbHostedHardwares.AppendText(e.InfoText);

			if (e.Complete)
			{
				statusProgressBar.Visible = false;
				btnClose.Enabled = true;
				btnCopy.Enabled = true;
				Utils.ShowMessageAsInformation(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxCameraReregistrationCompleted, this);
			}
		}


		/// <summary>
		/// Runs on the status thread and reports only through OnReregistrationProgress, never by
		/// touching controls directly.
		/// </summary>
		private void StatusThreadFunc()
		{
			// Without this, resource lookups on this thread might use a different culture from the
			// rest of the dialog.
			Thread.CurrentThread.CurrentUICulture = _uiCulture;

			// Test the connection and credentials
			string msgBoxMessage;
			string infoText;
			try
			{
				// These catches sit outside the later try/finally, so each one raises the single
				// completion event itself, carrying the server failure text.
				SecureTunnelServer.TestConnectionAndCredentials(_hostingServer.InternalAddress, _hostingServer.UserName, _hostingServer.Password);
			}
			catch (IOException)
			{
				// The IOException path builds the same message shape as the other two catches but
				// writes no log entry.
				msgBoxMessage = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerIOException, _hostingServer.Name);
				infoText = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxAllReregistrationFailed, msgBoxMessage);
				OnReregistrationProgress(new ReregistrationInfoArgs(true, infoText + Environment.NewLine));
				return;
			}
			catch (ConnectException exception)
			{
				App.Logger.LogWarning("TestConnectionAndCredentials failed. Exception: {0}", exception);
				msgBoxMessage = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerConnectException, _hostingServer.Name);
				infoText = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxAllReregistrationFailed, msgBoxMessage);
				OnReregistrationProgress(new ReregistrationInfoArgs(true, infoText + Environment.NewLine));
				return;
			}
			catch (AuthenticationException exception)
			{
				App.Logger.LogWarning("TestConnectionAndCredentials failed. Exception: {0}", exception);
				msgBoxMessage = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerAuthenticationException, _hostingServer.Name);
				infoText = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxAllReregistrationFailed, msgBoxMessage);
				OnReregistrationProgress(new ReregistrationInfoArgs(true, infoText + Environment.NewLine));
				return;
			}


			// Start the reregistration process
			try
			{
				// Dispatch parameters
				if (string.IsNullOrWhiteSpace(_dispatchUserName))
				{
					OnReregistrationProgress(new ReregistrationInfoArgs(false, AxisOneClickResources.MsgBoxRegistrationErrorNoDispatchUserName + Environment.NewLine));
					return;
				}
				if (string.IsNullOrWhiteSpace(_dispatchPassword))
				{
					OnReregistrationProgress(new ReregistrationInfoArgs(false, AxisOneClickResources.MsgBoxRegistrationErrorNoDispatchPassword + Environment.NewLine));
					return;
				}

				// Reregister the AVHS hardware for the selected hosting server
				var hardwareInfoTreeItems = _treeAvhs.QueryHardwareInfoTreeItemsForServer(_hostingServer.Id);
				foreach (var hardwareInfoTreeItem in hardwareInfoTreeItems)
				{
					// Each listed failure writes one log entry for that item and continues with
					// the next one; any other exception type leaves the loop, and the finally
					// block still raises completion.
					try
					{
						SecureTunnelServer.RegisterHardware(_dispatchUserName, _dispatchPassword, hardwareInfoTreeItem.HostedHardware.ManufacturerId,
							hardwareInfoTreeItem.HostedHardware.OwnerAuthenticationKey, hardwareInfoTreeItem.HostedHardware.Password, _hostingServer.InternalAddress,
							_hostingServer.ExternalAddress, _hostingServer.UserName, _hostingServer.Password);

						infoText = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxCameraReregistrationSuccess, hardwareInfoTreeItem.HostedHardware.Name);
						// The two newlines leave a blank line between item entries.
						OnReregistrationProgress(new ReregistrationInfoArgs(false, infoText + Environment.NewLine + Environment.NewLine));

						continue;
					}
					catch (IOException)
					{
						msgBoxMessage = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerIOException, _hostingServer.Name);
						infoText = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxCameraReregistrationFailed, hardwareInfoTreeItem.HostedHardware.Name, msgBoxMessage);
						OnReregistrationProgress(new ReregistrationInfoArgs(false, infoText + Environment.NewLine + Environment.NewLine));
						continue;
					}
					catch (ConnectException)
					{
						msgBoxMessage = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerConnectException, _hostingServer.Name);
						infoText = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxCameraReregistrationFailed, hardwareInfoTreeItem.HostedHardware.Name, msgBoxMessage);
						OnReregistrationProgress(new ReregistrationInfoArgs(false, infoText + Environment.NewLine + Environment.NewLine));
						continue;
					}
					catch (AuthenticationException)
					{
						msgBoxMessage = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerAuthenticationException, _hostingServer.Name);
						infoText = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxCameraReregistrationFailed, hardwareInfoTreeItem.HostedHardware.Name, msgBoxMessage);
						OnReregistrationProgress(new ReregistrationInfoArgs(false, infoText + Environment.NewLine + Environment.NewLine));
						continue;
					}
					catch (RegistrationException)
					{
						// From here on, the detail text names the camera, or takes no argument,
						// rather than naming the hosting server.
						msgBoxMessage = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxCameraRegistrationException, hardwareInfoTreeItem.HostedHardware.Name);
						infoText = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxCameraReregistrationFailed, hardwareInfoTreeItem.HostedHardware.Name, msgBoxMessage);
						OnReregistrationProgress(new ReregistrationInfoArgs(false, infoText + Environment.NewLine + Environment.NewLine));
						continue;
					}
					catch (SubscriptionKeyCheckException)
					{
						msgBoxMessage = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSubscriptionKeyCheckException, hardwareInfoTreeItem.HostedHardware.Name);
						infoText = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxCameraReregistrationFailed, hardwareInfoTreeItem.HostedHardware.Name, msgBoxMessage);
						OnReregistrationProgress(new ReregistrationInfoArgs(false, infoText + Environment.NewLine + Environment.NewLine));
						continue;
					}
					catch (DispatcherAuthenticationException)
					{
						msgBoxMessage = AxisOneClickResources.MsgBoxDispatcherAuthenticationException;
						infoText = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxCameraReregistrationFailed, hardwareInfoTreeItem.HostedHardware.Name, msgBoxMessage);
						OnReregistrationProgress(new ReregistrationInfoArgs(false, infoText + Environment.NewLine + Environment.NewLine));
						continue;
					}
					catch (DispatcherCommunicationException)
					{
						msgBoxMessage = AxisOneClickResources.MsgBoxDispatcherCommunicationException;
						infoText = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxCameraReregistrationFailed, hardwareInfoTreeItem.HostedHardware.Name, msgBoxMessage);
						OnReregistrationProgress(new ReregistrationInfoArgs(false, infoText + Environment.NewLine + Environment.NewLine));
						continue;
					}
					catch (UnknownRegisterException)
					{
						msgBoxMessage = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxCameraUnknownRegisterException);
						infoText = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxCameraReregistrationFailed, hardwareInfoTreeItem.HostedHardware.Name, msgBoxMessage);
						OnReregistrationProgress(new ReregistrationInfoArgs(false, infoText + Environment.NewLine + Environment.NewLine));
						continue;
					}
				}
			}
			catch (ThreadInterruptedException)
			{
				return;
			}
			finally
			{
				// Runs after success, after the dispatch checks return early, and after an
				// interruption alike.
				OnReregistrationProgress(new ReregistrationInfoArgs(true, null));
			}
		}

		#endregion

		#region Event processing

		private void DialogReregisterAvhsHardware_Load(object sender, EventArgs e)
		{
			// The spinner colours come from the OEM login bar colour names, and the non-zero Speed
			// starts it moving, since the designer sets Speed to 0.
			statusProgressBar.GradientColor1 = Color.FromName(OemResources.Instance.Manager.LoginBarColorName1);
			statusProgressBar.GradientColor2 = Color.FromName(OemResources.Instance.Manager.LoginBarColorName2);
			statusProgressBar.Speed = 3;

			StartStatusThread();
		}

		private void DialogReregisterAvhsHardware_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Ensures the thread is stopped and unsubscribed before the form goes away.
			StopStatusThread();
		}

		private void btnCopy_Click(object sender, EventArgs e)
		{
			// Selects all text so that Copy puts the whole log on the clipboard, then clears the
			// selection.
			rtbHostedHardwares.SelectAll();
			rtbHostedHardwares.Copy();
			rtbHostedHardwares.DeselectAll();
		}

		#endregion

		#region Windows Form Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region InitializeComponent
		[ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(DialogReregisterAvhsHardware));
			this.btnClose = new Infragistics.Win.Misc.UltraButton();
			this.rtbHostedHardwares = new RichTextBox();
			this.btnCopy = new Infragistics.Win.Misc.UltraButton();
			this.statusProgressBar = new SpinnerBox();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.DialogResult = DialogResult.OK;
			this.btnClose.Name = "btnClose";
			// 
			// rtbHostedHardwares
			// 
			resources.ApplyResources(this.rtbHostedHardwares, "rtbHostedHardwares");
			this.rtbHostedHardwares.Name = "rtbHostedHardwares";
			this.rtbHostedHardwares.ReadOnly = true;
			this.rtbHostedHardwares.Text = ReplaceHardwareResources.HomePageHeaderCaption;
			// 
			// btnCopy
			// 
			resources.ApplyResources(this.btnCopy, "btnCopy");
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Click += new EventHandler(btnCopy_Click);
			// 
			// statusProgressBar
			// 
			resources.ApplyResources(this.statusProgressBar, "statusProgressBar");
			this.statusProgressBar.BackColor = Color.White;
			this.statusProgressBar.GradientColor1 = Color.DodgerBlue;
			this.statusProgressBar.GradientColor2 = Color.White;
			this.statusProgressBar.Interval = 10;
			this.statusProgressBar.Name = "statusProgressBar";
			this.statusProgressBar.ScrollWay = default(SpinnerBox.SCROLLGRADIENTALIGN);
			this.statusProgressBar.Speed = 0;
			this.statusProgressBar.TabStop = false;
			// 
			// DialogReregisterAvhsHardware
			// 
			this.AcceptButton = this.btnClose;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.statusProgressBar);
			this.Controls.Add(this.rtbHostedHardwares);
			this.Controls.Add(this.btnCopy);
			this.Controls.Add(this.btnClose);
			this.Name = "DialogReregisterAvhsHardware";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosing += DialogReregisterAvhsHardware_FormClosing;
			this.Load += new EventHandler(this.DialogReregisterAvhsHardware_Load);
			this.ResumeLayout(false);
		}

		#endregion
		private IContainer components;
		private Infragistics.Win.Misc.UltraButton btnClose;
		private RichTextBox rtbHostedHardwares;
		private Infragistics.Win.Misc.UltraButton btnCopy;
		private SpinnerBox statusProgressBar;
		#endregion
	}
}
