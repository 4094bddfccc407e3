/*
 * Wraps a native device-driver layer for managed callers. Marshaling nodes copy .NET strings into
 * unmanaged ANSI, UTF-16 or BSTR memory and free that memory when disposed. The discovery and
 * device wrappers hold native pointers and release them through Module1 calls. A family of
 * serializable exceptions carries native error details across serialization. marshal_context keeps
 * the ANSI copies in a list and frees them together, so each pointer it returns is valid only
 * until that context is disposed. InteropDevice keeps one long-lived context for its server and
 * credential strings, and uses a short-lived context per call for query arguments.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;



namespace msclr.interop
{
    /// <summary>
    /// Common base of the nodes that hold unmanaged memory. It contributes only the static
    /// _Needs_Context flag, which starts as true and is shared by every subclass rather than stored
    /// per instance.
    /// </summary>
    internal class context_node_base
    {
        public static Boolean _Needs_Context = true;
    }

    /// <summary>
    /// Owns the native byte pointer _ptr. Every release path (Destroy, ReleaseOnFinalize and both
    /// branches of Dispose(bool)) hands that same pointer to Module1.DeleteNative.
    /// </summary>
    internal class NativeHandle : context_node_base, IDisposable
    {
        unsafe sbyte* _ptr;
        unsafe void Destroy()
        {
            Module1.DeleteNative((void*)_ptr);
            // GC.KeepAlive(this) keeps the instance reachable until the native call has returned,
            // so the collector cannot treat the object as dead while native code may still be
            // using _ptr.
            GC.KeepAlive(this);
        }
        unsafe void ReleaseOnFinalize()
        {
            Module1.DeleteNative((void*)_ptr);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// When called from the public Dispose, disposing is true and the pointer goes straight to
        /// DeleteNative. The false branch reaches the same call through ReleaseOnFinalize, so the
        /// memory is released whichever way the method is entered.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Module1.DeleteNative((void*)_ptr);
                GC.KeepAlive(this);
            }
            else
            {
                ReleaseOnFinalize();
            }
        }

        /// <summary>
        /// Runs the release path first and then SuppressFinalize, so the collector will not run
        /// finalization for an instance that has already been released explicitly.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Copies a managed string into HGlobal memory as null-terminated UTF-16 and publishes the
    /// address through a caller-supplied char* slot. The block belongs to this instance until
    /// FreeString releases it.
    /// </summary>
    internal class HGlobalUnicodeString : context_node_base, IDisposable
    {
        /// <summary>
        /// _to_object must point to writable storage for one char*, and the constructor overwrites
        /// it. Marshal.StringToHGlobalUni returns IntPtr.Zero for a null string, so the slot then
        /// receives a null pointer. Example: "ab" needs 6 bytes, which are 'a', 'b' and the
        /// terminator, at 2 bytes each.
        /// </summary>
        public unsafe HGlobalUnicodeString(char** _to_object, String _from_object)
        {
            IntPtr _ip = Marshal.StringToHGlobalUni(_from_object);
            this._ip = _ip;
            *_to_object = (char*)this._ip.ToPointer();
            GC.KeepAlive(this);
        }
        void Destroy()
        {
            FreeString();
        }
        /// <summary>
        /// The IntPtr.Zero check covers the null-string case from the constructor, where nothing
        /// was allocated and FreeHGlobal must not be called.
        /// </summary>
        void FreeString()
        {
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Both branches call FreeString, so the block is released the same way on explicit
        /// disposal and on the non-disposing path.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                FreeString();
            }
            else
            {
                FreeString();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Address returned by StringToHGlobalUni. It is the only record of the allocation, and
        /// FreeHGlobal needs it to release the block.
        /// </summary>
        System.IntPtr _ip;
    };

    /// <summary>
    /// Collects unmanaged copies made on behalf of callers and frees them all on Dispose. A pointer
    /// from MarshalAsAnsi stays usable only while the context is alive, so callers wrap it in using
    /// and finish every native call inside the block. The three nested sentinel classes declare no
    /// members.
    /// </summary>
    internal class marshal_context : IDisposable
    {
        public class PendingCleanupMarker { }
        public class DisposeSentinel { }
        public class ContextSentinel { }

        /// <summary>
        /// Entries are kept in insertion order, and disposal walks from head to tail, so the first
        /// string marshaled is freed first. Entries that are not IDisposable are skipped during
        /// cleanup.
        /// </summary>
        internal readonly LinkedList<Object> _clean_up_list = new LinkedList<Object>();

        public marshal_context()
        {
        }

        /// <summary>
        /// msclr's marshal_as to const char*: an ANSI copy that this context frees when it is disposed.
        /// </summary>
        public unsafe sbyte* MarshalAsAnsi(String _from_object)
        {
            // StringToHGlobalAnsi converts with the system ANSI code page, so characters outside
            // that code page may not round-trip. A null input gives IntPtr.Zero and therefore a
            // null return, and that node's Dispose later skips the free. Example: "cam" takes 4
            // bytes, three characters plus the terminator.
            var node = new HGlobalAnsiString(Marshal.StringToHGlobalAnsi(_from_object));
            // The node is registered before the address is returned, so the block is freed with
            // the context even if the caller discards the pointer.
            _clean_up_list.AddLast(node);
            return (sbyte*)node._ip.ToPointer();
        }

        /// <summary>
        /// Walks the list with a raw enumerator. The first MoveNext guards the do/while loop, so an
        /// empty list performs no iterations and no casts.
        /// </summary>
        void DisposeCleanUpList()
        {
            LinkedList<Object>.Enumerator _it = _clean_up_list.GetEnumerator();
            if (_it.MoveNext())
            {
                do
                {
                    // The "as" cast yields null for entries that do not implement IDisposable, and
                    // the null check skips them instead of throwing.
                    IDisposable v = _it.Current as IDisposable;
                    if (v != null)
                    {
                        v.Dispose();
                    }
                }
                while (_it.MoveNext());
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Only explicit disposal (true) walks the cleanup list; the false path releases nothing.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool _disposing)
        {
            if (_disposing)
            {
                DisposeCleanUpList();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Takes ownership of an HGlobal block that was already allocated, in this document by
    /// MarshalAsAnsi, and frees it on Dispose. _ip is internal readonly so marshal_context can read
    /// the address it returns to callers.
    /// </summary>
    internal class HGlobalAnsiString : context_node_base, IDisposable
    {
        internal readonly IntPtr _ip;

        public HGlobalAnsiString(IntPtr ip)
        {
            _ip = ip;
        }

        public void Dispose()
        {
            // A zero address means the source string was null and no block exists, so FreeHGlobal
            // is skipped.
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
            }
        }
    }

    /// <summary>
    /// Same pattern as HGlobalUnicodeString, but it allocates a BSTR. Marshal.StringToBSTR returns
    /// the address of the first character, just past the length prefix, and that address is what
    /// the caller's char* slot receives.
    /// </summary>
    internal class BstrString : context_node_base, IDisposable
    {
        IntPtr _ip;
        unsafe public BstrString(char** _to_object, String from)
        {

            IntPtr _ip = Marshal.StringToBSTR(from);
            this._ip = _ip;
            *_to_object = (char*)this._ip.ToPointer();
            GC.KeepAlive(this);
        }
        void Destroy()
        {
            FreeBstr();
        }

        void FreeBstr()
        {
            if (_ip != IntPtr.Zero)
            {
                // A BSTR must be released with FreeBSTR, which matches StringToBSTR's allocator;
                // FreeHGlobal would not match how the block was allocated.
                Marshal.FreeBSTR(_ip);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Both branches call FreeBstr, so the string is released identically whether or not
        /// disposal is explicit.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                FreeBstr();
            }
            else
            {
                FreeBstr();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    };
}


namespace VideoOS.IO.Drivers.Discovery
{
    public partial class DeviceDiscoveryWrapper : IDisposable
    {
        /// <summary>
        /// Each release path of this nested class, Cleanup, FinalCleanup and both Dispose branches,
        /// ends in Module1.WSACleanup.
        /// </summary>
        class CSocketInitializer : IDisposable
        {
            void Cleanup(){Module1.WSACleanup();} private void FinalCleanup(){Module1.WSACleanup();}
            [HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    Module1.WSACleanup();
                }
                else
                {
                    FinalCleanup();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }
        /// <summary>
        /// Created once when the enclosing type's statics are initialized, and shared by every
        /// DeviceDiscoveryWrapper instance rather than created per wrapper.
        /// </summary>
        private static readonly CSocketInitializer m_si = new CSocketInitializer();

        /// <summary>
        /// Native discovery object used by the rest of the partial class. It is protected so that
        /// code and derived classes can reach it.
        /// </summary>
        protected unsafe DiscoveryInterface* m_pDDCC;
        /// <summary>
        /// Returned as-is by IsInitialized; nothing shown here sets it.
        /// </summary>
        protected Boolean m_bIsInitialized;
        /// <summary>
        /// Returned as-is by IsScanning.
        /// </summary>
        protected Boolean m_bIsScanning;

        #region Destructor

        void Destroy()
        {
            ReleaseResources();
        }
        #endregion

        /// <summary>
        /// MarshalAs(U1) makes the bool cross an interop boundary as a single byte instead of the
        /// default four-byte BOOL.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean IsInitialized()
        {
            return m_bIsInitialized;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean IsScanning()
        {
            return m_bIsScanning;
        }

        /// <summary>
        /// Both branches call ReleaseResources, so the wrapper releases the same way on explicit
        /// disposal and on the non-disposing path.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing )
            {
                ReleaseResources();
            }
            else
            {
                ReleaseResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Base type for wrapper failures, so a catch of WrapperException also catches
    /// GetScannerException. The protected constructor taking SerializationInfo is what lets the
    /// runtime rebuild an instance after serialization.
    /// </summary>
    [Serializable]
    public class WrapperException : Exception
    {
        protected WrapperException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public WrapperException(string message, Exception inner)
            : base(message, inner) { }

        public WrapperException(string message)
            : base(message) { }

        public WrapperException() { }
    }

    /// <summary>
    /// Adds no data to WrapperException. Its serialization constructor only forwards to the base.
    /// </summary>
    [Serializable]
    public class GetScannerException : WrapperException
    {
        protected GetScannerException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public GetScannerException(string message, Exception inner)
            : base(message, inner) { }

        public GetScannerException(string message)
            : base(message) { }

        public GetScannerException() { }
    }

    /// <summary>
    /// Adds NativeErrorMessage to a standard exception. GetObjectData writes it under the key
    /// "NativeErrorMessage" and the protected constructor reads it back, so the two key strings
    /// must stay identical. Constructors without a nativeErrorMessage argument leave the field
    /// null.
    /// </summary>
    [Serializable]
    public class DiscoveryProxyServerUnavailableException : Exception, System.Runtime.Serialization.ISerializable
    {
        private string _nativeErrorMessage;
        public string NativeErrorMessage { get{return _nativeErrorMessage;} }

        protected DiscoveryProxyServerUnavailableException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) 
        {
            // SerializationInfo.GetString throws a SerializationException when the key is absent,
            // so data written without this key cannot be deserialized by this constructor.
            _nativeErrorMessage = info.GetString("NativeErrorMessage");
            GC.KeepAlive(this);
        }

        public DiscoveryProxyServerUnavailableException(string message, string nativeErrorMessage, Exception inner)
            : base(message, inner) 
        {
            _nativeErrorMessage = nativeErrorMessage;
        }

        public DiscoveryProxyServerUnavailableException(string message, string nativeErrorMessage)
            : base(message) 
        {
            _nativeErrorMessage = nativeErrorMessage;
        }

        public DiscoveryProxyServerUnavailableException(string message, Exception inner)
            : base(message, inner) { }

        public DiscoveryProxyServerUnavailableException(string message)
            : base(message) { }

        public DiscoveryProxyServerUnavailableException() { }


        /// <summary>
        /// The LinkDemand limits direct callers to code holding the SerializationFormatter
        /// permission. The derived field is added before base.GetObjectData so that both the base
        /// state and this field end up in info.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("NativeErrorMessage", _nativeErrorMessage);

            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Adds one line to the base text. Example: with the message "Proxy error code: 7", the
        /// output ends with a newline followed by "Native error message: Proxy error code: 7". A
        /// null message concatenates as empty text.
        /// </summary>
        public override string ToString()
        {
            string _ret = base.ToString() +
                          Environment.NewLine +
                          "Native error message: " +
                          _nativeErrorMessage;
            GC.KeepAlive(this);
            return _ret;
        }
    }

    /// <summary>
    /// Same shape and serialization key as DiscoveryProxyServerUnavailableException, but a separate
    /// type, so callers can catch the two cases apart.
    /// </summary>
    [Serializable]
    public class DiscoveryProxyUnknownException : Exception, System.Runtime.Serialization.ISerializable
    {
        private string _nativeErrorMessage;
        public string NativeErrorMessage { get{return _nativeErrorMessage;} }

        protected DiscoveryProxyUnknownException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) 
        {
            // Reads the same "NativeErrorMessage" key that GetObjectData writes below; a missing
            // key makes GetString throw.
            _nativeErrorMessage = info.GetString("NativeErrorMessage");
            GC.KeepAlive(this);
        }

        public DiscoveryProxyUnknownException(string message, string nativeErrorMessage, Exception inner)
            : base(message, inner) 
        {
            _nativeErrorMessage = nativeErrorMessage;
        }

        public DiscoveryProxyUnknownException(string message, string nativeErrorMessage)
            : base(message) 
        {
            _nativeErrorMessage = nativeErrorMessage;
        }

        public DiscoveryProxyUnknownException(string message, Exception inner)
            : base(message, inner) { }

        public DiscoveryProxyUnknownException(string message)
            : base(message) { }

        public DiscoveryProxyUnknownException() { }


        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("NativeErrorMessage", _nativeErrorMessage);

            base.GetObjectData(info, context);
        }

        public override string ToString()
        {
            string _ret = base.ToString() +
                          Environment.NewLine +
                          "Native error message: " +
                          _nativeErrorMessage;
            GC.KeepAlive(this);
            return _ret;
        }
    }
}
namespace VideoOS.IO.Drivers.Interop
{
    /// <summary>
    /// Immutable description of a transfer buffer: mapped file name, offset into that file, size
    /// and local mapped address. Values are stored exactly as passed, with no range or null checks.
    /// </summary>
    public class TransferBufferInfo
    {
        private string _mappedFileName;
        private long _fileOffset;
        private long _bufferSize;
        private IntPtr _localMappedAddress;

        public TransferBufferInfo(string mappedFileName, long offset, long size, IntPtr mappedAddress)
        {
            _mappedFileName = mappedFileName;
            _fileOffset = offset;
            _bufferSize = size;
            _localMappedAddress = mappedAddress;
        }

        /// <summary>
        /// Retrieves the name of the transfer buffer file
        /// </summary>
        public string MappedFileName
        {
            get { return _mappedFileName; }
        }
        /// <summary>
        /// Retrieves the starting offset of the transfer buffer
        /// </summary>
        public long FileOffset
        {
            get { return _fileOffset; }
        }
        /// <summary>
        /// Retrieve Size of the transfer buffer
        /// </summary>
        public long BufferSize
        {
            get { return _bufferSize; }
        }
        /// <summary>
        /// Retrieve Local Memory Mapped I/O Containing the Transfer Buffer
        /// </summary>
        public IntPtr LocalAddress
        {
            get { return _localMappedAddress; }
        }

    };

    public partial class InteropDeviceMediaStream : IDisposable
    {
        /// <summary>
        /// Owning device of this stream, kept so the partial class's other members can reach it.
        /// </summary>
        private InteropDevice _parent;
        private unsafe void* _streamContext;
        private IntPtr _localBufferAddress;

        /// <summary>
        /// Only explicit disposal calls ReleaseStream; the non-disposing path does nothing.
        /// </summary>
        protected  virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseStream();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    };

    public partial class InteropDevice : IDisposable
    {
        /// <summary>
        /// Holds per-port and per-camera integer tables. pDrivers has nComPorts entries, and
        /// pComPorts and pDeviceIds have nCameras entries each. Example: PtzSettings(2, 4) gives
        /// arrays of lengths 2, 4 and 4, all zero. A negative count makes array creation throw
        /// OverflowException.
        /// </summary>
        class PtzSettings
        {
            public int[] pDrivers;
            public int[] pComPorts;
            public int[] pDeviceIds;

            public PtzSettings(int nComPorts, int nCameras)
            {
                pDrivers = new int[nComPorts];
                // The loops write zeros that new int[] has already supplied, so every slot starts
                // at 0 either way.
                for (int i = 0; i < nComPorts; i++)
                    pDrivers[i] = 0;

                pComPorts = new int[nCameras];
                pDeviceIds = new int[nCameras];
                for (int i = 0; i < nCameras; i++)
                {
                    pComPorts[i] = 0;
                    pDeviceIds[i] = 0;
                }
            }
        }

        /// <summary>
        /// One record per entry of _devicesPtz, holding driver, COM port and device id, all
        /// starting at 0.
        /// </summary>
        private class DevicePtzEntry
        {
            public int PtzDriver;
            public int PtzComPort;
            public int PtzDeviceId;

            public DevicePtzEntry()
            {
                PtzDriver = 0;
                PtzComPort = 0;
                PtzDeviceId = 0;
            }
        }

        private string _debugServer;
        /// <summary>
        /// Long-lived context that owns the memory behind strServer, strUsername, strPassword and
        /// strCredentials. Those pointers stay valid until _mc is disposed. Each later call to
        /// SetServerUrl or SetCredentialsInternal adds new blocks to the context, and earlier
        /// blocks remain in its list.
        /// </summary>
        private msclr.interop.marshal_context _mc;
        unsafe private sbyte* strUsername;
        unsafe private sbyte* strPassword;
        unsafe private sbyte* strServer;
        unsafe private sbyte* strCredentials;
        /// <summary>
        /// FTP port written into the middle field of the server string built by SetServerUrl; the
        /// shorter constructor supplies 21.
        /// </summary>
        private int iFtpPort;
        private string _driverDLLFilename;
        private string _proxyServerName;
        private PtzSettings _ptzSettings;
        /// <summary>
        /// Maps an integer key to the PTZ triple for that key.
        /// </summary>
        private Dictionary<int, DevicePtzEntry> _devicesPtz;
        private unsafe InternalDevice* _internalDevice;

        /// <summary>
        /// All setup happens in InitInteropDevice, so both constructors end in the same
        /// initialization.
        /// </summary>
        public InteropDevice(string driverDLLFilename, string url, string username, string password, string proxyServerName, string customData, int ftpPort)
        {
            InitInteropDevice(driverDLLFilename, url, username, password, proxyServerName, customData, ftpPort);
        }

        /// <summary>
        /// Chains to the full constructor with 21 as the FTP port.
        /// </summary>
        public InteropDevice(string driverDLLFilename, string url, string username, string password, string proxyServerName, string customData)
            : this(driverDLLFilename, url, username, password, proxyServerName, customData, 21)
        {
        }

        void Destroy()
        {
            ReleaseDevice();
        }

        public unsafe void SetServerUrl(string url, string customData)
        {
            Uri uri = new Uri(url);
            string server;
            if (uri.IsFile)
            {
                server = uri.LocalPath;
            }
            else
            {
                server = string.Format("{0}:{1}:{2}", uri.Host, iFtpPort, uri.Port);
            }

            // _debugServer is captured before customData is appended, so it never contains the
            // custom suffix.
            _debugServer = server;

            if (!String.IsNullOrWhiteSpace(customData))
            {
                server = string.Format("{0}:{1}", server, customData);
            }
            // Marshaled through _mc rather than a local context, so strServer outlives this call
            // and stays readable by later methods such as ThrowProxyUnavailableErrorIfNeeded.
            strServer = _mc.MarshalAsAnsi((server));
            GC.KeepAlive(this);
        }

        public unsafe void RemoveDeviceInstance()
        {
            Module1.DestroyInternalDevice(_internalDevice);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Uses the stored strCredentials together with a per-call ANSI copy of inParams. That copy
        /// is freed when the using block ends, right after GetInfo2Internal returns, so the native
        /// side must not keep the inParams pointer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe Boolean GetInfoExtended(string inParams, out string MACAddress, out string deviceType, out string outParams)
        {
            Boolean _ret;
            using (msclr.interop.marshal_context _ctx = new msclr.interop.marshal_context())
            {
                _ret = GetInfo2Internal(this.strCredentials, _ctx.MarshalAsAnsi(inParams), out MACAddress, out deviceType, out outParams);
            }

            GC.KeepAlive(this);
            return _ret;

        }

        /// <summary>
        /// Queries with the credentials saved by SetCredentialsInternal; no per-call strings are
        /// marshaled.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe Boolean GetInfo(out string MACAddress, out string deviceType)
        {
            Boolean _ret;
            using (msclr.interop.marshal_context _ctx = new msclr.interop.marshal_context())
            {
                GC.KeepAlive(this);
                _ret = GetInfoInternal(this.strCredentials, out MACAddress, out deviceType);
            }
            return _ret;
        }

        /// <summary>
        /// Queries with the supplied username and password instead of the stored ones. All three
        /// ANSI copies (username, password and the generated credential string) belong to _ctx and
        /// are freed at the end of the using block. strCredentials is left unchanged.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe Boolean GetInfoWithCredentials(string username, string password,
                                                    out string MACAddress, out string deviceType)
        {
            Boolean _ret;
            using (msclr.interop.marshal_context _ctx = new msclr.interop.marshal_context())
            {
                // GenerateCredentials reads the two ANSI pointers while they are still alive
                // inside the using block, and its string result is marshaled again for
                // GetInfoInternal.
                string strCreds = GenerateCredentials(_ctx.MarshalAsAnsi(username), _ctx.MarshalAsAnsi(password));
                _ret = GetInfoInternal(_ctx.MarshalAsAnsi(strCreds), out MACAddress, out deviceType);
            }

            GC.KeepAlive(this);
            return _ret;
        }

        /// <summary>
        /// Treats the top byte of the native error as a category. Example: 0x01000005 &amp;
        /// 0xFF000000 = 0x01000000, so it throws. For 0x02000005 the masked value is 0x02000000, so
        /// the method returns without throwing. Only category 0x01 produces
        /// DriverProxyServerUnavailableException.
        /// </summary>
        internal unsafe void ThrowProxyUnavailableErrorIfNeeded(UInt32 error, String errorMessageFormat, params Object[] errorFormatArguments)
        {
            if ((error & 0xFF000000) == 0x01000000u)
            {
                // The native message embeds whatever Module1.GetProxyErrorCode extracts from the
                // full error value.
                String nativeErrorMessage =
                    String.Format("Proxy error code: {0}",
                    Module1.GetProxyErrorCode(error));
                // The server name is decoded from the ANSI strServer with new String(sbyte*); a
                // null strServer yields an empty string. The caller's format string and arguments
                // become the exception message.
                throw new DriverProxyServerUnavailableException(String.Format(errorMessageFormat, errorFormatArguments),
                    _driverDLLFilename,
                    this._proxyServerName,
                    new String(strServer),
                    nativeErrorMessage);
            }
        }

        /// <summary>
        /// The username and password must be marshaled before GenerateCredentials, because it reads
        /// those two pointers. A null password is replaced by an empty string, so strPassword never
        /// receives the null pointer that StringToHGlobalAnsi gives for null. The username gets no
        /// such substitution.
        /// </summary>
        unsafe private void SetCredentialsInternal(string username, string password)
        {
            strUsername = _mc.MarshalAsAnsi(username);

            if (password == null)
            {
                strPassword = _mc.MarshalAsAnsi((String.Empty));
            }
            else
            {
                strPassword = _mc.MarshalAsAnsi((password));
            }

            // The generated credential string is marshaled into _mc as well, so strCredentials
            // stays valid for later GetInfo and GetInfoExtended calls.
            strCredentials = this._mc.MarshalAsAnsi(GenerateCredentials(strUsername, strPassword));
            GC.KeepAlive(this);
        }

        internal void WriteDebug(string format, params object[] args)
        {

        }

        /// <summary>
        /// Both branches end in ReleaseDevice: the disposing branch reaches it through Destroy, the
        /// other branch calls it directly.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Destroy();
            }
            else
            {
                ReleaseDevice();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Carries the driver DLL name, proxy server name, server name and native message.
    /// ThrowProxyUnavailableErrorIfNeeded fills these fields from the device's state. Each field
    /// round-trips through its own serialization key, and ToString prints them as four labeled
    /// lines.
    /// </summary>
    [Serializable]
    public class DriverProxyServerUnavailableException : Exception, System.Runtime.Serialization.ISerializable
    {
        private String _driverDllName;
        private String _nativeErrorMessage;
        private String _proxyServerName;
        private String _serverName;

        public String DriverDllName { get { return _driverDllName; } }
        public String ProxyServerName { get { return _proxyServerName; } }
        public String ServerName { get { return _serverName; } }
        public String NativeErrorMessage { get { return _nativeErrorMessage; } }

        protected DriverProxyServerUnavailableException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) 
        {
            // Each key read here must match the one GetObjectData writes; any missing key makes
            // GetString throw.
            _driverDllName= info.GetString("DriverDllName");
            _proxyServerName= info.GetString("ProxyServerName");
            _serverName = info.GetString("ServerName");
            _nativeErrorMessage = info.GetString("NativeErrorMessage");

            GC.KeepAlive(this);
        }

        public DriverProxyServerUnavailableException(string message, String driverDllName, String proxyServerName, String serverName, string nativeErrorMessage, Exception inner)
            : base(message, inner) 
        {
            this._driverDllName = driverDllName;
            this._proxyServerName = proxyServerName;
            this._serverName = serverName;
            _nativeErrorMessage = nativeErrorMessage;
        }

        public DriverProxyServerUnavailableException(string message, String driverDllName, String proxyServerName, String serverName, string nativeErrorMessage)
            : base(message) 
        {
            this._driverDllName = driverDllName;
            this._proxyServerName = proxyServerName;
            this._serverName = serverName;
            _nativeErrorMessage = nativeErrorMessage;
        }

        public DriverProxyServerUnavailableException(string message, Exception inner)
            : base(message, inner) { }

        public DriverProxyServerUnavailableException(string message)
            : base(message) { }

        public DriverProxyServerUnavailableException() { }


        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Writes the four derived fields first, then lets the base add its own state.
            info.AddValue("DriverDllName", this._driverDllName);
            info.AddValue("ProxyServerName", this._proxyServerName);
            info.AddValue("ServerName", this._serverName);
            info.AddValue("NativeErrorMessage", this._nativeErrorMessage);

            base.GetObjectData(info, context);
        }

        public override string ToString()
        {
            string _ret = base.ToString() +
                          Environment.NewLine +
                          "Driver dll name: " +
                          this._driverDllName +
                          Environment.NewLine +
                          "Proxy server name: " +
                          this._proxyServerName +
                          Environment.NewLine +
                          "Server name: " +
                          this._serverName +
                          Environment.NewLine +
                          "Native error message: " +
                          this._nativeErrorMessage;
            GC.KeepAlive(this);
            return _ret;
        }
    }

    /// <summary>
    /// Same four fields, keys and ToString layout as DriverProxyServerUnavailableException, kept as
    /// a separate type so callers can catch the two cases apart.
    /// </summary>
    [Serializable]
    public class DriverProxyUnknownDeviceException : Exception, System.Runtime.Serialization.ISerializable
    {
        private String _driverDllName;
        private String _nativeErrorMessage;
        private String _proxyServerName;
        private String _serverName;

        public String DriverDllName { get { return _driverDllName; } }
        public String ProxyServerName { get { return _proxyServerName; } }
        public String ServerName { get { return _serverName; } }
        public String NativeErrorMessage { get { return _nativeErrorMessage; } }

        protected DriverProxyUnknownDeviceException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) 
        {
            // Reads the same four keys that GetObjectData writes below.
            _driverDllName= info.GetString("DriverDllName");
            _proxyServerName= info.GetString("ProxyServerName");
            _serverName = info.GetString("ServerName");
            _nativeErrorMessage = info.GetString("NativeErrorMessage");

            GC.KeepAlive(this);
        }

        public DriverProxyUnknownDeviceException(string message, String driverDllName, String proxyServerName, String serverName, string nativeErrorMessage, Exception inner)
            : base(message, inner) 
        {
            this._driverDllName = driverDllName;
            this._proxyServerName = proxyServerName;
            this._serverName = serverName;
            _nativeErrorMessage = nativeErrorMessage;
        }

        public DriverProxyUnknownDeviceException(string message, String driverDllName, String proxyServerName, String serverName, string nativeErrorMessage)
            : base(message) 
        {
            this._driverDllName = driverDllName;
            this._proxyServerName = proxyServerName;
            this._serverName = serverName;
            _nativeErrorMessage = nativeErrorMessage;
        }

        public DriverProxyUnknownDeviceException(string message, Exception inner)
            : base(message, inner) { }

        public DriverProxyUnknownDeviceException(string message)
            : base(message) { }

        public DriverProxyUnknownDeviceException() { }


        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("DriverDllName", this._driverDllName);
            info.AddValue("ProxyServerName", this._proxyServerName);
            info.AddValue("ServerName", this._serverName);
            info.AddValue("NativeErrorMessage", this._nativeErrorMessage);
            base.GetObjectData(info, context);
        }

        public override string ToString()
        {
            string _ret = base.ToString() +
                          Environment.NewLine +
                          "Driver dll name: " +
                          this._driverDllName +
                          Environment.NewLine +
                          "Proxy server name: " +
                          this._proxyServerName +
                          Environment.NewLine +
                          "Server name: " +
                          this._serverName +
                          Environment.NewLine +
                          "Native error message: " +
                          this._nativeErrorMessage;
            GC.KeepAlive(this);
            return _ret;
        }
    }

    /// <summary>
    /// Adds no data to Exception; the protected constructor only forwards the serialized base
    /// state.
    /// </summary>
    [Serializable]
    public class DriverLoadException : Exception, System.Runtime.Serialization.ISerializable
    {
        protected DriverLoadException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) 
        {
        }

        public DriverLoadException(string message, Exception inner)
            : base(message, inner) { }

        public DriverLoadException(string message)
            : base(message) { }

        public DriverLoadException() { }
    }


    /// <summary>
    /// Same four-field layout and serialization keys as the other driver proxy exceptions, as a
    /// distinct catchable type.
    /// </summary>
    [Serializable]
    public class DriverProxyUnsupportedErrorException : Exception, System.Runtime.Serialization.ISerializable
    {
        private String _driverDllName;
        private String _nativeErrorMessage;
        private String _proxyServerName;
        private String _serverName;

        public String DriverDllName { get { return _driverDllName; } }
        public String ProxyServerName { get { return _proxyServerName; } }
        public String ServerName { get { return _serverName; } }
        public String NativeErrorMessage { get { return _nativeErrorMessage; } }

        protected DriverProxyUnsupportedErrorException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) 
        {
            // Key names must stay identical to those used in GetObjectData.
            _driverDllName= info.GetString("DriverDllName");
            _proxyServerName= info.GetString("ProxyServerName");
            _serverName = info.GetString("ServerName");
            _nativeErrorMessage = info.GetString("NativeErrorMessage");

            GC.KeepAlive(this);
        }

        public DriverProxyUnsupportedErrorException(string message, String driverDllName, String proxyServerName, String serverName, string nativeErrorMessage, Exception inner)
            : base(message, inner) 
        {
            this._driverDllName = driverDllName;
            this._proxyServerName = proxyServerName;
            this._serverName = serverName;
            _nativeErrorMessage = nativeErrorMessage;
        }

        public DriverProxyUnsupportedErrorException(string message, String driverDllName, String proxyServerName, String serverName, string nativeErrorMessage)
            : base(message) 
        {
            this._driverDllName = driverDllName;
            this._proxyServerName = proxyServerName;
            this._serverName = serverName;
            _nativeErrorMessage = nativeErrorMessage;
        }

        public DriverProxyUnsupportedErrorException(string message, Exception inner)
            : base(message, inner) { }

        public DriverProxyUnsupportedErrorException(string message)
            : base(message) { }

        public DriverProxyUnsupportedErrorException() { }


        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("DriverDllName", this._driverDllName);
            info.AddValue("ProxyServerName", this._proxyServerName);
            info.AddValue("ServerName", this._serverName);
            info.AddValue("NativeErrorMessage", this._nativeErrorMessage);
            base.GetObjectData(info, context);
        }

        public override string ToString()
        {
            string _ret = base.ToString() +
                          Environment.NewLine +
                          "Driver dll name: " +
                          this._driverDllName +
                          Environment.NewLine +
                          "Proxy server name: " +
                          this._proxyServerName +
                          Environment.NewLine +
                          "Server name: " +
                          this._serverName +
                          Environment.NewLine +
                          "Native error message: " +
                          this._nativeErrorMessage;
            GC.KeepAlive(this);
            return _ret;
        }
    }

	/// <summary>
	/// Reports the buffer size a native call needed, stored unsigned. Constructors without a size
	/// store 0, which equals BUFFER_SIZE_UNKNOWN.
	/// </summary>
	[Serializable]
    public class BufferTooSmallException : Exception, System.Runtime.Serialization.ISerializable
    {
        private UInt64 _bufferSizeNeeded;

        public static long BUFFER_SIZE_UNKNOWN = 0;

        /// <summary>
        /// True when the stored size fits in a long. Example: 2^63 exceeds Int64.MaxValue, so the
        /// property returns false.
        /// </summary>
        public bool IsBufferSizeSupported
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _bufferSizeNeeded <= Int64.MaxValue;
            }
        }

        /// <summary>
        /// Convert.ToInt64 throws OverflowException for a value above Int64.MaxValue, so callers
        /// check IsBufferSizeSupported before reading this property.
        /// </summary>
        public long BufferSizeNeeded
        { get { Int64 _ret = Convert.ToInt64(_bufferSizeNeeded);GC.KeepAlive(this);return _ret; } }

        protected BufferTooSmallException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // Read as UInt64 under the same key that GetObjectData writes, so sizes beyond the
            // long range survive serialization.
            this._bufferSizeNeeded = info.GetUInt64("BufferSizeNeeded");
            GC.KeepAlive(this);
        }

        public BufferTooSmallException(string message, UInt64 bufferSizeNeeded)
            : base(message)
        {
            this._bufferSizeNeeded = bufferSizeNeeded;
        }

        public BufferTooSmallException(string message, Exception inner)
            : base(message, inner)
        {
            this._bufferSizeNeeded = 0;
        }

        public BufferTooSmallException(string message)
            : base(message)
        {
            this._bufferSizeNeeded = 0;
        }

        public BufferTooSmallException()
        {
            this._bufferSizeNeeded = 0;
        }

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("BufferSizeNeeded", this._bufferSizeNeeded);

            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Prints the raw unsigned value, so a size above the long range still appears in the text
        /// without going through the overflowing BufferSizeNeeded conversion.
        /// </summary>
        public override string ToString()
        {
            UInt64 bufferSizeNeeded = this._bufferSizeNeeded;
            string _ret = base.ToString() +
                          Environment.NewLine +
                          "Buffer size needed: " +
                          bufferSizeNeeded.ToString();
            GC.KeepAlive(this);
            return _ret;
        }
    }

    /// <summary>
    /// Adds no data to Exception; it exists as a distinct type to catch.
    /// </summary>
    [Serializable]
    public class CustomCommandNotSupportedException : Exception, System.Runtime.Serialization.ISerializable
    {
        protected CustomCommandNotSupportedException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) 
        {
        }

        public CustomCommandNotSupportedException(string message, Exception inner)
            : base(message, inner) { }

        public CustomCommandNotSupportedException(string message)
            : base(message) { }

        public CustomCommandNotSupportedException() { }
    }
}
namespace std
{
    /// <summary>
    /// A 64-byte blob with sequential layout, laid out to stand in for a native object. Only one
    /// long is declared, and the remaining bytes come from Size=64.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=64), NativeCppClass, UnsafeValueType]
    internal struct NativeBlock64
    {
        // Fields
        private long _storage;

        // Methods
        [SpecialName]
        public static unsafe void ResetBlock(NativeBlock64* block)
        {
            // Reinterprets the block's address as NativeBlockCore* and hands it to
            // Module1.DestroyBlock; the managed struct itself is unchanged.
            Module1.DestroyBlock((NativeBlockCore*) block);
        }
    }
}
namespace VideoOS.IO.Drivers.Interop
{
    /// <summary>
    /// Declares no members, so instances carry no state.
    /// </summary>
    public class DriverFrameworkMemoryAccessor
    {
    }
}
