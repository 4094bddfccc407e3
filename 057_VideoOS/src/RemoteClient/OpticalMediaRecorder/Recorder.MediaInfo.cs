/*
 * Reads the state of the disc in the drive using its own short-lived recorder and format objects,
 * separate from any Write in progress. On success the media counts as present and sector counts
 * become bytes; a COMException is turned into flags by SetMediaInfoFromException, and any other
 * failure marks the state unknown.
 */
using IMAPI2.Interop;
using System.Runtime.InteropServices;

namespace VideoOS.RemoteClient.OpticalMediaRecorder
{
	public partial class Recorder
	{
		public MediaInfo GetMediaInfo()
		{
			MediaInfo result = new MediaInfo();

			IMAPI2.Interop.MsftDiscRecorder2 discRecorder = null;
			MsftDiscFormat2Data discFormat = null;
			try
			{
				discRecorder = (IMAPI2.Interop.MsftDiscRecorder2)new IMAPI2.Interop.MsftDiscRecorder2Class();
				discRecorder.InitializeDiscRecorder(_recorderId);

				discFormat = (MsftDiscFormat2Data)new MsftDiscFormat2DataClass();
				discFormat.Recorder = discRecorder;

				result.MediaIsBlank = discFormat.MediaHeuristicallyBlank;
				result.MediaIsPresent = true;
				// Sector counts are multiplied by 2048 bytes per sector, with the ulong cast first
				// so large counts do not overflow.
				result.FreeBytes = (ulong)discFormat.FreeSectorsOnMedia * 2048UL;
				result.TotalBytes = (ulong)discFormat.TotalSectorsOnMedia * 2048UL;
				result.MediaIsSupported = discFormat.IsCurrentMediaSupported(discRecorder);
			}
			catch (COMException cex)
			{
				result.FreeBytes = 0;
				result.TotalBytes = 0;

				SetMediaInfoFromException(result, cex);
			}
			catch
			{
				result.MediaStateIsUnknown = true;
				result.FreeBytes = 0;
				result.TotalBytes = 0;
			}
			finally
			{
				// Released in reverse order of creation, format before recorder.
				if (discFormat != null)
					Marshal.FinalReleaseComObject(discFormat);

				if (discRecorder != null)
					Marshal.FinalReleaseComObject(discRecorder);
			}

			return result;
		}

		private void SetMediaInfoFromException(MediaInfo result, COMException cex)
		{
			// Each known code sets one flag; any other code is logged and marks the state unknown.
			switch ((uint)cex.ErrorCode)
			{
				case 0xC0AA0202:
				case 0xC0AA0204:
					result.MediaIsPresent = false;
					break;
				case 0xC0AA0203:
				case 0xC0AA0209:
				case 0xC0AA020E:
				case 0xC0AA020F:
				case 0xC0AA0402:
				case 0xC0AA0407:
					result.MediaIsSupported = false;
					break;
				case 0xC0AA0205:
					result.RecorderIsBecomingReady = true;
					break;
				case 0xC0AA0206:
				case 0xC0AA0207:
				case 0xC0AA0210:
				case 0xC0AA0400:
					result.RecorderIsBusy = true;
					break;
				case 0xC0AA0201:
				case 0xC0AA0208:
				case 0xC0AA02FF:
					result.MediaStateIsUnknown = true;
					break;
				default:
					LogUnhandledException(cex);
					result.MediaStateIsUnknown = true;
					break;
			}
		}
	}
}
