/*
 * Holds the cancel flag and the progress event used by the burning code. Cancel only sets the
 * volatile flag; Write notices it at its next step check or in the next progress callback, which
 * stops the burn itself.
 */
using System;
using Microsoft.Extensions.Logging;

namespace VideoOS.RemoteClient.OpticalMediaRecorder
{
	public partial class Recorder
	{
		private volatile bool _cancel = false;

		public event EventHandler<WriteProgressChangedEventArgs> WriteProgressChanged;

		public void Cancel()
		{
			_cancel = true;
		}

		#region ToString

		public override string ToString()
		{
			if (Identifier == null)
				return base.ToString();

			return Identifier.DisplayName;
		}

		#endregion

		#region Raise events

		protected virtual void OnWriteProgressChanged(WriteProgressChangedEventArgs e)
		{
			var handler = WriteProgressChanged;
			if (handler != null)
				handler(this, e);
		}

		#endregion

		#region Logging

		private void LogUnhandledException(Exception ex)
		{
			if (_logger is not null)
				_logger.LogError(ex, "Unhandled exception caught in OpticalMediaRecorder: {ExceptionMessage}", ex.Message);
		}

		#endregion
	}
}
