using System;
using System.Runtime.InteropServices;

namespace VideoOS.AVIExporterClient
{
    public partial class AVIExportClient : IDisposable
    {
        ~AVIExportClient()
        {
            DestroyNativeClient();
        }

        public void Dispose()
        {
            __dtor();
        }

        /// <summary>
        /// Frees the block that the constructor kept for the native client, once.
        /// </summary>
        private unsafe void DestroyNativeClient()
        {
            if (m_AVIExportClient != null)
            {
                Marshal.FreeHGlobal(new IntPtr(m_AVIExportClient));
                m_AVIExportClient = null;
            }
        }
    }
}
