/*
 * Wraps a native AVI export client from MWAVIExportClient.dll. The constructor allocates a
 * 344-byte unmanaged block, has CreateAVIExportClient build the client in it, and keeps the
 * returned pointer in m_AVIExportClient. The stream, time-stamp, zoom, progress and cancel methods
 * each pass that pointer to the native function of the same name, so they depend on the
 * constructor having stored it. GetLastErrorCode reads the error state straight from the native
 * client's memory and maps it to ErrorCode. __dtor ends the object's life explicitly.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoOS.AVIExporterClient
{
    public partial class AVIExportClient
    {
        /// <summary>
        /// Each import takes the native client pointer first; bool parameters marshal as a single
        /// byte (U1).
        /// </summary>
        [DllImportAttribute("MWAVIExportClient.dll", CharSet = CharSet.Unicode)]
        private static extern unsafe IntPtr CreateAVIExportClient(IntPtr* avi, [MarshalAs(UnmanagedType.U1)] bool coinit);
        [DllImportAttribute("MWAVIExportClient.dll", CharSet = CharSet.Unicode)]
        private static extern unsafe IntPtr CloseImageStream(IntPtr* avi);
        [DllImportAttribute("MWAVIExportClient.dll", CharSet = CharSet.Unicode)]
        private static extern unsafe IntPtr CloseAudioStream(IntPtr* avi);
        [DllImportAttribute("MWAVIExportClient.dll", CharSet = CharSet.Unicode)]
        private static extern unsafe IntPtr SetIncludeTimeStamp(IntPtr* avi, [MarshalAs(UnmanagedType.U1)] bool includeTimeStamp);
        [DllImportAttribute("MWAVIExportClient.dll", CharSet = CharSet.Unicode)]
        private static extern unsafe IntPtr SetDigitalZoomRectangle(IntPtr* avi, uint refWidth, uint refHeight, uint left, uint top, uint right, uint bottom);
        [DllImportAttribute("MWAVIExportClient.dll", CharSet = CharSet.Unicode)]
        private static extern unsafe uint QueryProgress(IntPtr* avi);
        [DllImportAttribute("MWAVIExportClient.dll", CharSet = CharSet.Unicode)]
        private static extern unsafe void Cancel(IntPtr* avi);
        [DllImportAttribute("MWAVIExportClient.dll", CharSet = CharSet.Unicode)]
        private static extern unsafe int GetErrorCode(IntPtr* error);
        
        /// <summary>
        /// Set once by the constructor; every later call hands this pointer to native code.
        /// </summary>
        unsafe IntPtr* m_AVIExportClient;

        public unsafe AVIExportClient([MarshalAs(UnmanagedType.U1)] bool coinit)
        {
            IntPtr* memory = (IntPtr*) Marshal.AllocHGlobal(344).ToPointer();
            // Set only after CreateAVIExportClient returns, so the finally block frees the memory
            // only when construction throws; on success the native client keeps the block.
            bool constructed = false;
            IntPtr* client;
            try
            {
                if (memory != null)
                {
                    // The unmanaged block is passed as storage for the native client, and the
                    // pointer the native side returns is what gets stored.
                    client = (IntPtr*) CreateAVIExportClient(memory, coinit);
                }
                else
                {
                    client = null;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    Marshal.FreeHGlobal(new IntPtr(memory));
                }
            }
            m_AVIExportClient = client;
        }

        /// <summary>
        /// The parameterless form always passes true for coinit.
        /// </summary>
        public AVIExportClient() : this(true)
        {
        }

        public unsafe void CloseImageStream()
        {
            CloseImageStream(m_AVIExportClient);
        }

        public unsafe void CloseAudioStream()
        {
            CloseAudioStream(m_AVIExportClient);
        }

        public unsafe void SetIncludeTimeStamp([MarshalAs(UnmanagedType.U1)] bool includeTimeStamp)
        {
            SetIncludeTimeStamp(m_AVIExportClient, includeTimeStamp);
        }

        public unsafe void SetDigitalZoomRectangle(uint refWidth, uint refHeight, uint left, uint top, uint right, uint bottom)
        {
            SetDigitalZoomRectangle(m_AVIExportClient, refWidth, refHeight, left, top, right, bottom);
        }

        public unsafe uint QueryProgress()
        {
            // The native progress value is returned unchanged.
            return QueryProgress(m_AVIExportClient);
        }

        public unsafe void Cancel()
        {
            Cancel(m_AVIExportClient);
        }

        public unsafe ErrorCode GetLastErrorCode()
        {
            // Takes the 32-bit value at byte offset 4 of the native client and uses it as the
            // pointer to its error object; zero means no error is recorded.
            IntPtr* error = (IntPtr*) *(int*) ((byte*) m_AVIExportClient + 4);
            if (error == null)
            {
                return ErrorCode.NO_ERROR_OCCURRED;
            }
            int ret = GetErrorCode(error);
            // Native numbers run one below the enum values. For example, native 3 gives
            // ERROR_STARTING_AVI_ENCODER (4) and native 8 gives EXPORT_CANCELED (9). Any value
            // outside 0 to 8 gives UNKNOWN_ERROR.
            switch (ret)
            {
                case 0:
                    return ErrorCode.ERROR_OPENING_IMAGE_STREAM;
                case 1:
                    return ErrorCode.ERROR_OPENING_AUDIO_STREAM;
                case 2:
                    return ErrorCode.ERROR_INITIALIZING_EXPORT;
                case 3:
                    return ErrorCode.ERROR_STARTING_AVI_ENCODER;
                case 4:
                    return ErrorCode.ERROR_GETTING_NEXT_IMAGE_FROM_STREAM;
                case 5:
                    return ErrorCode.ERROR_GETTING_AUDIO_FROM_STREAM;
                case 6:
                    return ErrorCode.ERROR_ADDING_IMAGE_TO_AVI_ENCODER;
                case 7:
                    return ErrorCode.ERROR_ADDING_AUDIO_TO_AVI_ENCODER;
                case 8:
                    return ErrorCode.EXPORT_CANCELED;
                default:
                    return ErrorCode.UNKNOWN_ERROR;
            }
         }

        public void __dtor()
        {
            // Stops the runtime from running this object's finalizer once teardown has been done
            // explicitly here.
            GC.SuppressFinalize(this);
            DestroyNativeClient();
        }
    }
}
