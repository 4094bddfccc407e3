using System.Runtime.InteropServices;
using IStream = System.Runtime.InteropServices.ComTypes.IStream;

namespace VideoOS.RemoteClient.OpticalMediaRecorder
{
	internal static class NativeMethods
	{
		/// <summary>Opens a file as a COM stream (shlwapi), for the files added to the disc image.</summary>
		[DllImport("shlwapi.dll", CharSet = CharSet.Unicode, PreserveSig = true)]
		internal static extern int SHCreateStreamOnFileEx(string pszFile, uint grfMode, uint dwAttributes, bool fCreate, IStream pstmTemplate, ref IStream ppstm);
	}
}
