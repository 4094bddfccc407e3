using System;

namespace VideoOS.DirectXMW.DirectSound
{
	public partial class CaptureMW
	{
		/// <summary>
		/// Opens the capture device with the GUID given (Guid.Empty: the default device); false when
		/// it cannot be opened.
		/// </summary>
		public unsafe bool Initialize(Guid captureDeviceGuid)
		{
			if (m_disposed)
			{
				return false;
			}
			FreeNativeCapture();
			NativeCapture* capture = (NativeCapture*)Module1.@new((ulong)sizeof(NativeCapture));
			if (Module1.CreateCapture(capture, captureDeviceGuid) < 0)
			{
				Module1.delete(capture);
				return false;
			}
			m_NativeCapture = capture;
			return true;
		}
	}
}
