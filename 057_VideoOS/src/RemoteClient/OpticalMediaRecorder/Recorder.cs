/*
 * Constants and shared COM fields for the burning code. The Write steps set the fields and its
 * finally block releases them; _writerLock allows one Write at a time and _cancelLock guards
 * CancelWrite.
 */
using IMAPI2.Interop;
using Microsoft.Extensions.Logging;

namespace VideoOS.RemoteClient.OpticalMediaRecorder
{
	public partial class Recorder
	{
		private const FsiFileSystems FileSystemsToCreate = FsiFileSystems.FsiFileSystemISO9660 | FsiFileSystems.FsiFileSystemJoliet | FsiFileSystems.FsiFileSystemUDF;
		
		#region UDF Revision

		private const int UDFRevisionToCreate = 0x150;

		#endregion

		private MsftDiscRecorder2 _recorder;
		private MsftFileSystemImage _image;
		private IFileSystemImageResult _imageResult;
		private System.Runtime.InteropServices.ComTypes.IStream _imageStream;
		private MsftDiscFormat2Data _discFormat;

		private readonly object _writerLock = new object();
		private object _cancelLock = new object();
	}
}
