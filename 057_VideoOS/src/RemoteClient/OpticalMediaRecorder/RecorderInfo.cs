/*
 * Constructs a Recorder for one drive ID and reads the drive's identity once, releasing the COM
 * object afterwards. The public TryEjectMedia opens its own recorder object, so it does not depend
 * on a Write having run.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Extensions.Logging;

namespace VideoOS.RemoteClient.OpticalMediaRecorder
{
	public partial class Recorder
	{
		private readonly string _recorderId;
		internal string RecorderId { get { return _recorderId; } }

		public RecorderIdentifier Identifier { get; private set; }

		private readonly string _clientName;

		private ILogger _logger;
		
		#region ctor

		public Recorder(string recorderId, ILogger logger)
		{
			_logger = logger;
			_recorderId = recorderId;
			// A new GUID makes the client name unique per instance; it is passed to IMAPI as the
			// client holding exclusive access.
			_clientName = "CDBurnerTest_" + System.Guid.NewGuid().ToString();

			IMAPI2.Interop.MsftDiscRecorder2 discRecorder = null;
			try
			{
				discRecorder = (IMAPI2.Interop.MsftDiscRecorder2)new IMAPI2.Interop.MsftDiscRecorder2Class();
				discRecorder.InitializeDiscRecorder(_recorderId);

				string driveLetter = "";
				for (int i = 0; i < discRecorder.VolumePathNames.Length; ++i)
				{
					string nextVolume = discRecorder.VolumePathNames[i] as string;
					// Takes the letter of the first volume path with a colon in second place, so
					// E:\ gives E; if there is none, DriveLetter stays empty.
					if (nextVolume.Length > 1 && nextVolume[1] == ':')
					{
						driveLetter = nextVolume.Substring(0, 1);
						break;
					}
				}

				Identifier = new RecorderIdentifier()
				{
					IncludeDriveLetter = true,
					DriveLetter = driveLetter,
					VendorId = discRecorder.VendorId,
					ProductId = discRecorder.ProductId
				};
			}
			catch(COMException cex)
			{
				// On a COM failure Identifier stays null and ToString falls back to the default
				// text.
				LogUnhandledException(cex);
			}
			finally
			{
				if (discRecorder != null)
					Marshal.FinalReleaseComObject(discRecorder);
			}
		}

		#endregion

		#region EjectMedia

		public void TryEjectMedia()
		{
			IMAPI2.Interop.MsftDiscRecorder2 discRecorder = null;
			try
			{
				discRecorder = (IMAPI2.Interop.MsftDiscRecorder2)new IMAPI2.Interop.MsftDiscRecorder2Class();
				discRecorder.InitializeDiscRecorder(_recorderId);
				discRecorder.EjectMedia();
			}
			catch
			{
				// Don't care if fails (since we are throwing away the object)
			}
			finally
			{
				if (discRecorder != null)
					Marshal.FinalReleaseComObject(discRecorder);
			}
		}

		#endregion
	}
}
