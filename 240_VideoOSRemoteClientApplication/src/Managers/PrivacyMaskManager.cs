/*
 * Tracks whether removable privacy masks are temporarily lifted, and allows a lift only when the
 * master server uses privacy masks and the user has permission or gets an authorizing user through
 * a dialog. Init must run first: it stores the controller manager, reads the server setting and
 * picks the timeout after which masks are re-applied. RequestLiftRemovableMasks checks permission
 * on a worker thread, then continues on the caller's context to start the timer, write logs and
 * set the lifted flag. UnliftRemovableMasks, called directly or from the timer through the WPF
 * dispatcher, stops the timer, logs and clears the flag.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using VideoOS.Log.SmartClient_en_US.SmartClient.Camera;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers.AuditLog;
using VideoOS.RemoteClient.Application.Managers.AuditLog.ServerLogBodies;
using VideoOS.RemoteClient.Application.Managers.Resources;
using VideoOS.RemoteClient.Application.UI.PrivacyProtection;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Managers
{
	public class PrivacyMaskManager : IPrivacyMaskManager, IDisposable
	{
		/// <summary>
		/// Null while no lift is active; StartApplyTimer replaces it on every lift.
		/// </summary>
		private System.Timers.Timer _liftTimeoutTimer = null;
		private IControllerManager _controllerManager;
		/// <summary>
		/// A value of 0 means no timer is created, so a lift lasts until UnliftRemovableMasks is
		/// called.
		/// </summary>
		private long _liftTimeoutDurationMS = 30000; //lift timeout duration default value (30 seconds) when "lift privacy mask timeout" option cannot be read.
		private bool __isRemovableMasksLifted;
		private bool __isRemovableMasksLiftPending;

		public event EventHandler RemovableMasksLiftedChanged = delegate { };

		public event EventHandler RemovableMasksLiftPendingChanged = delegate { };

		public bool IsRemovableMasksLiftAllowed { get; private set; }

		public bool IsRemovableMasksLifted
		{
			get => __isRemovableMasksLifted;
			// Raises the event only on a real change, so the reset to false in Init fires nothing
			// when the flag is already false.
			private set
			{
				if (__isRemovableMasksLifted != value)
				{
					__isRemovableMasksLifted = value;
					RemovableMasksLiftedChanged(this, EventArgs.Empty);
				}
			}
		}

		public bool IsRemovableMasksLiftPending
		{
			get => __isRemovableMasksLiftPending;
			private set
			{
				if (__isRemovableMasksLiftPending != value)
				{
					__isRemovableMasksLiftPending = value;
					RemovableMasksLiftPendingChanged(this, EventArgs.Empty);
				}
			}
		}

		public void Init([NotNull] IControllerManager controllerManager, [NotNull] Common.ISystemInformation systemInformation)
		{
			controllerManager.NullCheck();
			systemInformation.NullCheck();

			_controllerManager = controllerManager;

			ServerOptions serverOptions = systemInformation.ServerConfiguration.GetMasterServerOptions();
			// When this is false, RequestLiftRemovableMasks and UnliftRemovableMasks both do
			// nothing.
			IsRemovableMasksLiftAllowed = serverOptions.PrivacyMaskUsed;
			IsRemovableMasksLifted = false;
			IsRemovableMasksLiftPending = false;

			//Get "lift time out" option
			var option = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.PrivacyMaskLiftTimeout) as EnumOption;

			if (option != null)
			{
				// An enum value not listed below keeps the 30 second default.
				switch ((OptionLiftPrivacyMaskTimeout)option.Value)
				{
					case OptionLiftPrivacyMaskTimeout.OneMinute:
						// The OneMinute option maps to 1 minute (60000 ms).
						_liftTimeoutDurationMS = 1000 * 60; //1 minute
						break;
					case OptionLiftPrivacyMaskTimeout.TenMinutes:
						_liftTimeoutDurationMS = 1000 * 60 * 10; //10 minutes
						break;
					case OptionLiftPrivacyMaskTimeout.HalfHour:
						_liftTimeoutDurationMS = 1000 * 60 * 30; //30 minutes
						break;
					case OptionLiftPrivacyMaskTimeout.OneHour:
						_liftTimeoutDurationMS = 1000 * 60 * 60; //1 hours
						break;
					case OptionLiftPrivacyMaskTimeout.TwoHour:
						_liftTimeoutDurationMS = 1000 * 60 * 60 * 2; //2 hours
						break;
					case OptionLiftPrivacyMaskTimeout.Never:
						// StartApplyTimer skips creating a timer for 0, so the lift never expires
						// by itself.
						_liftTimeoutDurationMS = 0;
						break;
				}
			}
		}

		public void RequestLiftRemovableMasks()
		{
			// The pending check stops a second request from starting while the first permission
			// query is still running.
			if (IsRemovableMasksLiftAllowed && !IsRemovableMasksLifted && !IsRemovableMasksLiftPending)
			{
				IsRemovableMasksLiftPending = true;

				bool? hasPermission = null;
				// The server query runs on the thread pool; any exception becomes null, which the
				// continuation reports as a failed server request.
				var task = Task.Run(() => { try { hasPermission = _controllerManager.ServerCommandController.HasLiftPrivacyMaskPermission(false); } catch(Exception) { hasPermission = null; } });

				// FromCurrentSynchronizationContext runs the continuation on the caller's context,
				// which the modal dialog and the event handlers need; it throws
				// InvalidOperationException when the calling thread has no synchronization
				// context.
				task.ContinueWith(_ =>
				{
					if(hasPermission == null)
					{
						_controllerManager.ClientMessageController.AddMessage(Strings.PrivacyMaskLiftErrorServerRequestFailed, Controllers.ClientMessagePriority.Normal, new object());
					}
					else if (hasPermission == false)
					{
						//authorization required by current user. Pop up the authorization dialog...
						var authorizeLiftRemovableMasksDialog = new AuthorizeLiftRemovableMasksDialog(_controllerManager);
						authorizeLiftRemovableMasksDialog.ShowDialog();
						// DialogResult is nullable, so closing the dialog without a result counts
						// as a cancel and the masks stay applied.
						if (authorizeLiftRemovableMasksDialog.DialogResult.GetValueOrDefault())
						{
							//OK, authorization done! start timer and set flag.
							StartApplyTimer();
							// The log names the user who authorized the lift, not the logged-in
							// user.
							AuditLogLift(authorizeLiftRemovableMasksDialog.AuthorizingUser);
							IsRemovableMasksLifted = true;
						}
					}
					else
					{
						//The user has permission to lift removable masks, start timer and set flag.
						StartApplyTimer();
						AuditLogLift(_controllerManager.ApplicationController.SystemInformation.LoginSettings.UserName);
						IsRemovableMasksLifted = true;
					}

					// Cleared on every path, including failure and cancel, so a later request is
					// accepted again.
					IsRemovableMasksLiftPending = false;
				}, TaskScheduler.FromCurrentSynchronizationContext());
			}
		}

		public void UnliftRemovableMasks()
		{
			// Without the lifted check, a timer callback already queued after a manual unlift
			// would write a second "applied" log.
			if (IsRemovableMasksLiftAllowed && IsRemovableMasksLifted)
			{
				StopApplyTimer();
				AuditLogApply();
				IsRemovableMasksLifted = false;
			}
		}

		#region Audit Log

		/// <summary>
		/// Writes two records: a media storage entry, only when a privacy protection logger exists
		/// for the master server, and an audit log entry, which is always written.
		/// </summary>
		private void AuditLogLift(string authUser)
		{
			/* media storage log entry */
			Guid serverId = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerId;
			var logger = _controllerManager.ApplicationController.LogServiceManager.GetCameraPrivacyProtectionLogger(serverId);
			if (logger != null)
			{
				String loginToken = _controllerManager.ServerCommandController.GetLoginToken(serverId);
				logger.CameraPrivacyProtectionLifted(loginToken, String.Empty, String.Empty, String.Empty, String.Empty, DateTime.Now, authUser);
			}

			/* audit log entry */
			var auditServerLogsBody = new AuditServerLogsBodyPrivacyProtectionLifted(String.Empty, String.Empty, String.Empty, serverId, authUser);
			_controllerManager.ApplicationController.AuditLogServiceManager.LogMessage(auditServerLogsBody);
		}

		/// <summary>
		/// Mirrors AuditLogLift for re-application, with no user name in either record.
		/// </summary>
		private void AuditLogApply()
		{
			/* media storage log entry */
			Guid serverId = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerId;
			var logger = Application.ControllerManager.ApplicationController.LogServiceManager.GetCameraPrivacyProtectionLogger(serverId);
			if (logger != null)
			{
				String loginToken = _controllerManager.ServerCommandController.GetLoginToken(serverId);
				logger.CameraPrivacyProtectionApplied(loginToken, String.Empty, String.Empty, String.Empty, String.Empty, DateTime.Now);
			}

			/* audit log entry */
			var auditServerLogsBody = new AuditServerLogsBody("AuditPrivacyProtectionApplied", LogLevel.Info, global::VideoOS.Shared.Log.AuditType.PrivacyMasking, ResourceType.Camera, global::VideoOS.Shared.Log.AccessGranted.Granted, serverId);
			_controllerManager.ApplicationController.AuditLogServiceManager.LogMessage(auditServerLogsBody);
		}

		#endregion

		private void StartApplyTimer()
		{
			// Stopping first ensures an older timer never keeps running beside the new one.
			StopApplyTimer();

			if (_liftTimeoutDurationMS > 0)
			{
				// AutoReset keeps its default of true, but the first Elapsed leads to
				// UnliftRemovableMasks, which stops and disposes this timer.
				_liftTimeoutTimer = new System.Timers.Timer(_liftTimeoutDurationMS);
				_liftTimeoutTimer.Elapsed += _liftTimeoutTimer_Elapsed;
				_liftTimeoutTimer.Start();
			}
		}

		private void StopApplyTimer()
		{
			if (_liftTimeoutTimer != null)
			{
				// Unsubscribing before Dispose keeps a stopped timer from calling back into this
				// instance.
				_liftTimeoutTimer.Elapsed -= _liftTimeoutTimer_Elapsed;
				_liftTimeoutTimer.Stop();
				_liftTimeoutTimer.Dispose();
				_liftTimeoutTimer = null;
			}
		}

		private void _liftTimeoutTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Elapsed fires on a thread-pool thread; BeginInvoke moves the unlift onto the WPF UI
			// thread, so the flags and their events change there.
			System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(UnliftRemovableMasks));
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the timer needs releasing, and only when called from Dispose.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				StopApplyTimer();
			}
		}
	}
}
