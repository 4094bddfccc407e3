/*
 * Turns IMAPI progress callbacks during a burn into WriteProgressChanged events and carries a
 * cancel request into the running write. WriteData attaches DiscFormat_Update for the length of
 * the write, and ConvertWriteAction maps IMAPI actions through a table built once.
 */
using IMAPI2.Interop;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace VideoOS.RemoteClient.OpticalMediaRecorder
{
	public partial class Recorder
	{
		private void DiscFormat_Update([In, MarshalAs(UnmanagedType.IDispatch)]object sender, [In, MarshalAs(UnmanagedType.IDispatch)]object progress)
		{
			WriteAction writeAction = WriteAction.Unknown;

			var format2Data = sender as IDiscFormat2Data;
			// A pending cancel stops the burn from inside the callback and reports Canceling
			// instead of the drive's current action.
			if (_cancel)
			{
				writeAction = WriteAction.Canceling;
				CancelWrite(format2Data);
			}

			var eventArgsProgress = progress as IDiscFormat2DataEventArgs;
			double percentProgress = 0;

			if(eventArgsProgress != null)
			{
				if (writeAction == WriteAction.Unknown)
					writeAction = ConvertWriteAction(eventArgsProgress.CurrentAction);
				
				// Progress is the fraction of sectors written, from 0 to 1: StartLba 1000,
				// LastWrittenLba 1500 and SectorCount 2000 give 500 / 2000 = 0.25. A zero sector
				// count or a last LBA before the start leaves it at 0.
				int currentLba = eventArgsProgress.LastWrittenLba - eventArgsProgress.StartLba;
				if (eventArgsProgress.SectorCount > 0 && currentLba >= 0)
					percentProgress = (double)currentLba / (double)eventArgsProgress.SectorCount;
			}

			var cea = new WriteProgressChangedEventArgs(percentProgress, writeAction);

			OnWriteProgressChanged(cea);
		}

		private void CancelWrite(IDiscFormat2Data format2Data)
		{
			// Serializes cancel requests so CancelWrite is not called at the same time from
			// overlapping callbacks.
			lock (_cancelLock)
			{
				_cancel = true;

				if(format2Data != null)
					format2Data.CancelWrite();
			}
		}

		#region ActionConversion

		/// <summary>
		/// Lazy builds the table on first use, so it is created once and shared by all instances.
		/// </summary>
		private static Lazy<Dictionary<IMAPI_FORMAT2_DATA_WRITE_ACTION, WriteAction>> _writeActionMap = new Lazy<Dictionary<IMAPI_FORMAT2_DATA_WRITE_ACTION, WriteAction>>(() => PopulateWriteActionMap());

		private static WriteAction ConvertWriteAction(IMAPI_FORMAT2_DATA_WRITE_ACTION imapiAction)
		{
			// IMAPI actions missing from the table report Unknown.
			if (!_writeActionMap.Value.ContainsKey(imapiAction))
				return WriteAction.Unknown;

			return _writeActionMap.Value[imapiAction];
		}

		private static Dictionary<IMAPI_FORMAT2_DATA_WRITE_ACTION, WriteAction> PopulateWriteActionMap()
		{
			Dictionary<IMAPI_FORMAT2_DATA_WRITE_ACTION, WriteAction> result = new Dictionary<IMAPI_FORMAT2_DATA_WRITE_ACTION, WriteAction>();

			result[IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_CALIBRATING_POWER] = WriteAction.CalibratingPower;
			result[IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_COMPLETED] = WriteAction.Completed;
			result[IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_FINALIZATION] = WriteAction.Finalizing;
			result[IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_FORMATTING_MEDIA] = WriteAction.FormattingMedia;
			result[IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_INITIALIZING_HARDWARE] = WriteAction.InitializingHardware;
			result[IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_VALIDATING_MEDIA] = WriteAction.ValidatingMedia;
			result[IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_VERIFYING] = WriteAction.Verifying;
			result[IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_WRITING_DATA] = WriteAction.WritingData;

			return result;
		}

		#endregion ActionConversion
	}
}
