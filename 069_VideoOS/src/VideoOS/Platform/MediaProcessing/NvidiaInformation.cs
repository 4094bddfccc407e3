using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NmHardwareInformation;

namespace VideoOS.Platform.MediaProcessing
{
	/// <summary>
	/// The native GPU query object, if one was made, is freed on dispose.
	/// </summary>
	public class NvidiaInformation : IDisposable
	{
		private unsafe CmNvidiaInformation* m_pNvidiaInformation;

		private unsafe void DisposeNative()
		{
			// Deleting a null native object does nothing (the queries run over the management
			// library, so none is made).
			if (m_pNvidiaInformation != null)
			{
				Module1.delete(m_pNvidiaInformation, 1ul);
			}
			m_pNvidiaInformation = null;
		}

		public unsafe CmNvidiaInformation* GetNative()
		{
			if (m_pNvidiaInformation == null)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.NvidiaInformation");
			}
			return m_pNvidiaInformation;
		}

		/// <summary>
		/// True when the management library runs and finds a device that can decode.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool HasHACapability()
		{
			return NvidiaManagementLibrary.IsAvailable && NvidiaManagementLibrary.DeviceCount > 0;
		}

		/// <summary>
		/// The CUDA index of each device, as text; the other queries take one of these ids.
		/// </summary>
		public List<string> GetDeviceIds()
		{
			List<string> ids = new List<string>();
			for (uint i = 0; i < NvidiaManagementLibrary.DeviceCount; i++)
			{
				ids.Add(i.ToString(CultureInfo.InvariantCulture));
			}
			return ids;
		}

		public string GetDeviceName(string id)
		{
			return NvidiaManagementLibrary.GetDeviceName(ParseId(id));
		}

		public uint GetDeviceGPULoad(string id)
		{
			return NvidiaManagementLibrary.GetUtilization(ParseId(id));
		}

		public uint GetDeviceMemoryUsage(string id)
		{
			return NvidiaManagementLibrary.GetMemoryUsage(ParseId(id));
		}

		public uint GetDeviceDecoderLoad(string id)
		{
			return NvidiaManagementLibrary.GetDecoderUtilization(ParseId(id));
		}

		private static uint ParseId(string id)
		{
			return uint.Parse(id, CultureInfo.InvariantCulture);
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			DisposeNative();
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
