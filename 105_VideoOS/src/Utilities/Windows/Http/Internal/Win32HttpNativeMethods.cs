/*
 * Wraps the Windows HTTP Server API configuration functions in Httpapi.dll so callers can set up
 * the configuration subsystem and list, read, add and remove SSL certificate bindings and URL
 * reservations. Each public method fills a native-layout structure, marshals it into unmanaged
 * memory and calls a P/Invoke entry point. It then turns the result into SslConfiguration or
 * UrlAclInfo objects, or into a Win32Exception carrying the native error code. All queries go
 * through HttpQueryServiceConfigurationWithBufferAdjustments, which grows a shared output buffer
 * until the result fits. Socket addresses are converted both ways by IPAddressAndPortToPtr and
 * ParseSocketAddress. The HTTP Server API needs the HttpInitialize call made by InitializeConfig
 * before these configuration calls, and unmanaged buffers are released in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;

namespace VideoOS.Utilities.Windows.Http.Internal
{
    /// <summary>
    /// Singleton implementation of IWin32Http; the private constructor means Instance is the only
    /// way to obtain it.
    /// </summary>
    internal class Win32HttpNativeMethods : IWin32Http
    {
        public static IWin32Http Instance { get; } = new Win32HttpNativeMethods();

        /// <summary>
        /// Pairs a successful HttpInitialize with exactly one HttpTerminate using the same flags,
        /// whether the token is disposed or only finalized.
        /// </summary>
        private class InitializationToken : IDisposable
        {
            /// <summary>
            /// Counts Dispose calls; Interlocked makes the first caller see 1, so concurrent or
            /// repeated Dispose calls terminate only once.
            /// </summary>
            int _disposeCount;

            private InitFlag Flags { get; }

            public InitializationToken(InitFlag flags)
            {
                Flags = flags;
            }

            /// <summary>
            /// Runs only when Dispose was never called, because Dispose suppresses finalization
            /// after terminating.
            /// </summary>
            ~InitializationToken()
            {
                PInvoke_HttpTerminate(Flags, IntPtr.Zero);
            }

            public void Dispose()
            {
                // Any call after the first sees a count above 1 and does nothing, which keeps
                // HttpTerminate from being called twice for one initialization.
                if (Interlocked.Increment(ref _disposeCount) > 1)
                    return;

                PInvoke_HttpTerminate(Flags, IntPtr.Zero);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Result of decoding a native socket address; Invalid is returned for address families
        /// other than IPv4 and IPv6.
        /// </summary>
        private struct IpAddressWithPort
        {
            public ushort Port;
            public IPAddress Address;

            public IpAddressWithPort (ushort port, IPAddress address)
            {
                Port = port;
                Address = address;
            }

            /// <summary>
            /// A zero port or null address counts as invalid, so such bindings are skipped when
            /// enumerating and give null from the exact query.
            /// </summary>
            public bool IsValid => Port != 0 && Address != null;
            public static readonly IpAddressWithPort Invalid = new IpAddressWithPort(0, null);
        }

        /// <summary>
        /// Passed by value to HttpInitialize; InitializeConfig always requests version 1.0.
        /// </summary>
        struct HTTPAPI_VERSION
        {
            public ushort major;
            public ushort minor;

            public HTTPAPI_VERSION(ushort majorVersion, ushort minorVersion)
            {
                major = majorVersion;
                minor = minorVersion;
            }
        }

        /// <summary>
        /// Passed straight to native code, so the member order must stay aligned with the native
        /// enumeration (listen list 0, SSL 1, URL ACL 2).
        /// </summary>
        enum HTTP_SERVICE_CONFIG_ID
        {
            HttpServiceConfigIPListenList = 0,
            HttpServiceConfigSSLCertInfo,
            HttpServiceConfigUrlAclInfo
        }

        /// <summary>
        /// Exact looks up the single record matching the key; Next ignores the key and returns the
        /// record at index dwToken.
        /// </summary>
        enum HTTP_SERVICE_CONFIG_QUERY_TYPE { HttpServiceConfigQueryExact, HttpServiceConfigQueryNext };

        struct HTTP_SERVICE_CONFIG_SSL_KEY
        {
            /// <summary>
            /// Points to an unmanaged sockaddr_in or sockaddr_in6 built by IPAddressAndPortToPtr,
            /// which the caller must free; in query results it points into the output buffer.
            /// </summary>
            public IntPtr pIpPort;
        }

        /// <summary>
        /// Field order and sizes mirror the native parameter block; the LPWStr strings are copied
        /// to unmanaged memory by StructureToPtr and released again by DestroyStructure.
        /// </summary>
        struct HTTP_SERVICE_CONFIG_SSL_PARAM
        {
            /// <summary>
            /// Byte count of the certificate hash that pSslHash points to; zero together with a
            /// null pointer means no hash.
            /// </summary>
            public Int32 SslHashLength;
            public IntPtr pSslHash;
            public Guid AppId;
            [MarshalAs(UnmanagedType.LPWStr)]
            public String pSslCertStoreName;
            public ClientCertCheckMode CertCheckMode;

            public UInt32 RevocationFreshnessTime;
            public UInt32 RevocationUrlRetrievalTimeout;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string pSslCtlIdentifier;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pSslCtlStoreName;

            public SslConfigFlag Flags;
        }

        struct HTTP_SERVICE_CONFIG_SSL_QUERY
        {
            public HTTP_SERVICE_CONFIG_QUERY_TYPE QueryDesc;
            public HTTP_SERVICE_CONFIG_SSL_KEY KeyDesc;
            /// <summary>
            /// Zero-based record index used with HttpServiceConfigQueryNext; each enumeration loop
            /// increments it after every successful call.
            /// </summary>
            public Int32 dwToken;
        }

        struct HTTP_SERVICE_CONFIG_SSL_SET
        {
            public HTTP_SERVICE_CONFIG_SSL_KEY KeyDesc;
            public HTTP_SERVICE_CONFIG_SSL_PARAM ParamDesc;
        }

        /// <summary>
        /// Key of a URL reservation: the URL prefix string, marshaled as a pointer to a UTF-16
        /// string.
        /// </summary>
        struct HTTP_SERVICE_CONFIG_URLACL_KEY
        {
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pUrlPrefix;
        }

        /// <summary>
        /// Holds the reservation's permissions as an SDDL security descriptor string.
        /// </summary>
        struct HTTP_SERVICE_CONFIG_URLACL_PARAM
        {
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pStringSecurityDescriptor;
        }

        struct HTTP_SERVICE_CONFIG_URLACL_QUERY
        {
            public HTTP_SERVICE_CONFIG_QUERY_TYPE QueryDesc;
            public HTTP_SERVICE_CONFIG_URLACL_KEY KeyDesc;
            public Int32 dwToken;
        }

        struct HTTP_SERVICE_CONFIG_URLACL_SET
        {
            public HTTP_SERVICE_CONFIG_URLACL_KEY KeyDesc;
            public HTTP_SERVICE_CONFIG_URLACL_PARAM ParamDesc;
        }

        /// <summary>
        /// Only HTTP_INITIALIZE_CONFIG is used here, so HttpInitialize sets up the configuration
        /// functions alone.
        /// </summary>
        enum InitFlag : int
        {
            HTTP_INITIALIZE_SERVER = 0x00000001,
            HTTP_INITIALIZE_CONFIG = 0x00000002
        }

        /// <summary>
        /// IPv4 socket address in native layout: family, port in network byte order, four address
        /// bytes and eight padding bytes, 16 bytes in all.
        /// </summary>
        struct sockaddr_in
        {
            public ushort Family;
            public ushort Port;
            /// <summary>
            /// Holds the four address bytes in their original memory order, as written by
            /// IPAddressAndPortToPtr and read back by ParseSocketAddress.
            /// </summary>
            public uint Addr;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] Zero;
        }

        /// <summary>
        /// IPv6 socket address in native layout: family, network-order port, flow info, 16 address
        /// bytes and scope id, 28 bytes in all.
        /// </summary>
        struct sockaddr_in6
        {
            public ushort Family;
            public ushort Port;
            public uint FlowInfo;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Addr;
            public uint ScopeId;
        }

        /// <summary>
        /// Win32 error codes returned directly by the Httpapi functions; only some of them are
        /// checked below.
        /// </summary>
        private const int HTTP_CODES_NO_ERROR = 0;
        private const int HTTP_CODES_ERROR_FILE_NOT_FOUND = 2;
        private const int HTTP_CODES_ERROR_INVALID_DATA = 0x0d;
        private const int HTTP_CODES_ERROR_HANDLE_EOF = 38;
        private const int HTTP_CODES_ERROR_INVALID_PARAMETER = 0x57;
        private const int HTTP_CODES_ERROR_INSUFFICIENT_BUFFER = 0x7a;
        private const int HTTP_CODES_ERROR_MORE_DATA = 0xea;
        private const int HTTP_CODES_ERROR_NO_MORE_ITEMS = 0x103;
        private const int HTTP_CODES_ERROR_INVALID_DLL = 0x481;
        private const int HTTP_CODES_ERROR_NOT_FOUND = 0x490;

        const string HttpApiDll = "Httpapi.dll";

        /// <summary>
        /// The Httpapi functions return their Win32 error code instead of setting the last error,
        /// so the imports declare int results and no SetLastError.
        /// </summary>
        [DllImport(HttpApiDll, EntryPoint = "HttpInitialize")]
        private static extern int PInvoke_HttpInitialize(HTTPAPI_VERSION version, InitFlag flags, IntPtr reserved);

        [DllImport(HttpApiDll, EntryPoint = "HttpTerminate")]
        private static extern int PInvoke_HttpTerminate(InitFlag flags, IntPtr pReserved);

        /// <summary>
        /// Writes up to outputConfigInfoLength bytes to pOutputConfigInfo and reports the needed
        /// size in pReturnLength when the buffer is too small.
        /// </summary>
        [DllImport(HttpApiDll, EntryPoint = "HttpQueryServiceConfiguration")]
        private static extern int PInvoke_HttpQueryServiceConfiguration(IntPtr serviceHandle, HTTP_SERVICE_CONFIG_ID configId, IntPtr pInputConfigInfo, int inputConfigInfoLength, IntPtr pOutputConfigInfo, int outputConfigInfoLength, out int pReturnLength, IntPtr pOverlapped);

        [DllImport(HttpApiDll, EntryPoint = "HttpSetServiceConfiguration")]
        private static extern int PInvoke_HttpSetServiceConfiguration(IntPtr serviceHandle, HTTP_SERVICE_CONFIG_ID configId, IntPtr pConfigInformation, int configInformationLength, IntPtr pOverlapped);

        [DllImport(HttpApiDll, EntryPoint = "HttpDeleteServiceConfiguration")]
        private static extern int PInvoke_HttpDeleteServiceConfiguration(IntPtr serviceHandle, HTTP_SERVICE_CONFIG_ID configId, IntPtr pConfigInformation, int configInformationLength, IntPtr pOverlapped);

        private Win32HttpNativeMethods()
        {
        }

        /// <summary>
        /// Throws before creating a token if initialization fails, so a returned token always
        /// stands for a live initialization that the caller must dispose.
        /// </summary>
        public IDisposable InitializeConfig()
        {
            EnsureSuccess(PInvoke_HttpInitialize(new HTTPAPI_VERSION(1, 0), InitFlag.HTTP_INITIALIZE_CONFIG, IntPtr.Zero));
            return new InitializationToken(InitFlag.HTTP_INITIALIZE_CONFIG);
        }

        /// <summary>
        /// Lazy iterator: no native call happens until enumeration starts, and the finally block
        /// runs when enumeration ends or the enumerator is disposed early.
        /// </summary>
        public IEnumerable<SslConfiguration> QuerySslConfigurations()
        {
            HTTP_SERVICE_CONFIG_SSL_QUERY queryConfiguration = new HTTP_SERVICE_CONFIG_SSL_QUERY
            {
                QueryDesc = HTTP_SERVICE_CONFIG_QUERY_TYPE.HttpServiceConfigQueryNext
            };

            // The input struct has a fixed size and is rewritten into the same buffer on every
            // iteration.
            int inputDataLength = Marshal.SizeOf(typeof(HTTP_SERVICE_CONFIG_SSL_QUERY));

            int outputConfigInfoLength = 0;
            IntPtr pInput = Marshal.AllocHGlobal(inputDataLength);
            IntPtr pOutput = IntPtr.Zero;

            try
            {
                // Starts the Next query at record index 0.
                queryConfiguration.dwToken = 0;

                // Prepare for first call
                while (true)
                {
                    // Marshalled again on each pass because dwToken changed; the struct holds no
                    // strings, so overwriting the buffer leaves nothing behind.
                    Marshal.StructureToPtr(queryConfiguration, pInput, false);
                    // The output buffer and its size are passed by ref, so a buffer grown for one
                    // record is kept and reused for the following records.
                    int retVal = HttpQueryServiceConfigurationWithBufferAdjustments(HTTP_SERVICE_CONFIG_ID.HttpServiceConfigSSLCertInfo, pInput, inputDataLength, ref pOutput, ref outputConfigInfoLength, out int returnLength);

                    // NO_MORE_ITEMS is the normal end of the list, so the iterator stops without
                    // an error.
                    if (retVal == HTTP_CODES_ERROR_NO_MORE_ITEMS)
                        break;

                    if (retVal != HTTP_CODES_NO_ERROR)
                        throw new Win32Exception(retVal, "Failed to query Http Service Configuration for SSL");

                    // pIpPort and pSslHash in the result point into pOutput, so they are decoded
                    // before the next call can overwrite or reallocate that buffer.
                    HTTP_SERVICE_CONFIG_SSL_SET? oldSetInformation = (HTTP_SERVICE_CONFIG_SSL_SET)Marshal.PtrToStructure(pOutput, typeof(HTTP_SERVICE_CONFIG_SSL_SET));
                    var address = ParseSocketAddress(oldSetInformation.Value.KeyDesc.pIpPort);

                    // Records whose address cannot be decoded are skipped, but the index still
                    // advances below so enumeration continues.
                    if (address.IsValid)
                    {
                        // Copies the hash into managed memory; for example an SslHashLength of 20
                        // copies 20 bytes, and a length of 0 gives an empty array.
                        byte[] hash = new byte[oldSetInformation.Value.ParamDesc.SslHashLength];
                        Marshal.Copy(oldSetInformation.Value.ParamDesc.pSslHash, hash, 0, hash.Length);
                        yield return new SslConfiguration(address.Port, address.Address, oldSetInformation.Value.ParamDesc.AppId, oldSetInformation.Value.ParamDesc.pSslCertStoreName,
                            hash, oldSetInformation.Value.ParamDesc.RevocationFreshnessTime, oldSetInformation.Value.ParamDesc.RevocationUrlRetrievalTimeout,
                            oldSetInformation.Value.ParamDesc.pSslCtlIdentifier, oldSetInformation.Value.ParamDesc.pSslCtlStoreName,
                            oldSetInformation.Value.ParamDesc.CertCheckMode, oldSetInformation.Value.ParamDesc.Flags);
                    }

                    // Move to next item
                    ++queryConfiguration.dwToken;
                }
            }
            finally
            {
                if (pOutput != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pOutput);
                }

                Marshal.FreeHGlobal(pInput);
            }
        }

        /// <summary>
        /// Builds an SSL binding in unmanaged memory from the configuration and registers it, then
        /// frees the address block, the hash copy, the marshaled strings and the input buffer in
        /// the finally block.
        /// </summary>
        public void SetSslConfiguration(SslConfiguration configuration)
        {
            IntPtr pInput = IntPtr.Zero;
            HTTP_SERVICE_CONFIG_SSL_SET setInformation = new HTTP_SERVICE_CONFIG_SSL_SET();

            try
            {
                // Throws ArgumentException for address families other than IPv4 and IPv6, leaving
                // pIpPort zero so the cleanup skips it.
                setInformation.KeyDesc.pIpPort = IPAddressAndPortToPtr(configuration.Address, configuration.Port);

                byte[] hash = configuration.CertificateHash;
                // A null hash leaves pSslHash zero and SslHashLength 0 in the native block.
                if (hash != null)
                {
                    setInformation.ParamDesc.pSslHash = Marshal.AllocHGlobal(hash.Length);
                    Marshal.Copy(hash, 0, setInformation.ParamDesc.pSslHash, hash.Length);
                    setInformation.ParamDesc.SslHashLength = hash.Length;
                }
                setInformation.ParamDesc.AppId = configuration.AppId;
                setInformation.ParamDesc.pSslCertStoreName = configuration.CertStoreName;
                setInformation.ParamDesc.RevocationFreshnessTime = configuration.RevocationFreshnessTime;
                setInformation.ParamDesc.RevocationUrlRetrievalTimeout = configuration.RevocationUrlRetrievalTimeout;
                setInformation.ParamDesc.pSslCtlIdentifier = configuration.SslCtlIdentifier;
                setInformation.ParamDesc.pSslCtlStoreName = configuration.SslCtlStoreName;
                setInformation.ParamDesc.CertCheckMode = configuration.CertCheckMode;
                setInformation.ParamDesc.Flags = configuration.Flags;

                // StructureToPtr also allocates unmanaged copies of the LPWStr fields, which
                // DestroyStructure in the finally block releases.
                pInput = Marshal.AllocHGlobal(Marshal.SizeOf(setInformation));
                Marshal.StructureToPtr(setInformation, pInput, false);

                // The service handle and overlapped arguments are passed as zero, making the call
                // synchronous.
                int retVal = PInvoke_HttpSetServiceConfiguration(IntPtr.Zero, HTTP_SERVICE_CONFIG_ID.HttpServiceConfigSSLCertInfo, pInput, Marshal.SizeOf(setInformation), IntPtr.Zero);
                if (retVal != HTTP_CODES_NO_ERROR)
                {
                    throw new Win32Exception(retVal, "Setting the SSL configuration failed.");
                }
            }
            finally
            {
                if (pInput != IntPtr.Zero)
                {
                    // DestroyStructure frees only the string copies; the IntPtr fields are left
                    // alone and freed explicitly below.
                    Marshal.DestroyStructure(pInput, typeof(HTTP_SERVICE_CONFIG_SSL_SET));
                    Marshal.FreeHGlobal(pInput);
                }

                if (setInformation.KeyDesc.pIpPort != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(setInformation.KeyDesc.pIpPort);
                }

                if (setInformation.ParamDesc.pSslHash != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(setInformation.ParamDesc.pSslHash);
                }
            }
        }

        /// <summary>
        /// Looks up the binding for one address and port; returns null when none exists or when the
        /// returned address cannot be decoded.
        /// </summary>
        public SslConfiguration QuerySslConfiguration(SslConfigurationKey configurationKey)
        {
            if (configurationKey == null)
                throw new ArgumentNullException(nameof(configurationKey));

            var queryConfiguration = new HTTP_SERVICE_CONFIG_SSL_QUERY
            {
                QueryDesc = HTTP_SERVICE_CONFIG_QUERY_TYPE.HttpServiceConfigQueryExact
            };

            int inputDataLength = Marshal.SizeOf(typeof(HTTP_SERVICE_CONFIG_SSL_QUERY));

            int outputConfigInfoLength = 0;
            IntPtr pInput = Marshal.AllocHGlobal(inputDataLength);
            IntPtr pOutput = IntPtr.Zero;

            try
            {
                // Allocated inside try so the finally block frees it even if a later call throws;
                // if the conversion itself throws, the pointer stays zero.
                queryConfiguration.KeyDesc.pIpPort = IPAddressAndPortToPtr(configurationKey.Address, configurationKey.Port);
                Marshal.StructureToPtr(queryConfiguration, pInput, false);

                int retVal = HttpQueryServiceConfigurationWithBufferAdjustments(HTTP_SERVICE_CONFIG_ID.HttpServiceConfigSSLCertInfo, pInput, inputDataLength, ref pOutput, ref outputConfigInfoLength, out int returnLength);

                // FILE_NOT_FOUND means no binding exists for this key, reported as null instead of
                // an exception.
                if (retVal == HTTP_CODES_ERROR_FILE_NOT_FOUND)
                    return null;

                if (retVal != HTTP_CODES_NO_ERROR)
                    throw new Win32Exception(retVal, "Failed to query Http Service Configuration for SSL");

                HTTP_SERVICE_CONFIG_SSL_SET? oldSetInformation = (HTTP_SERVICE_CONFIG_SSL_SET)Marshal.PtrToStructure(pOutput, typeof(HTTP_SERVICE_CONFIG_SSL_SET));

                var address = ParseSocketAddress(oldSetInformation.Value.KeyDesc.pIpPort);
                if (!address.IsValid)
                    return null;

                // The hash bytes are copied out of the output buffer before the finally block
                // frees it.
                byte[] hash = new byte[oldSetInformation.Value.ParamDesc.SslHashLength];
                Marshal.Copy(oldSetInformation.Value.ParamDesc.pSslHash, hash, 0, hash.Length);

                return new SslConfiguration(address.Port, address.Address, oldSetInformation.Value.ParamDesc.AppId, oldSetInformation.Value.ParamDesc.pSslCertStoreName,
                    hash, oldSetInformation.Value.ParamDesc.RevocationFreshnessTime, oldSetInformation.Value.ParamDesc.RevocationUrlRetrievalTimeout,
                    oldSetInformation.Value.ParamDesc.pSslCtlIdentifier, oldSetInformation.Value.ParamDesc.pSslCtlStoreName,
                    oldSetInformation.Value.ParamDesc.CertCheckMode, oldSetInformation.Value.ParamDesc.Flags);
            }
            finally
            {
                if (pOutput != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pOutput);
                }

                // The key address block is owned here and freed separately from the input and
                // output buffers.
                if (queryConfiguration.KeyDesc.pIpPort != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(queryConfiguration.KeyDesc.pIpPort);
                }

                Marshal.FreeHGlobal(pInput);
            }
        }

        /// <summary>
        /// Removes the binding for one address and port; a binding that does not exist is treated
        /// as already deleted.
        /// </summary>
        public void DeleteSslConfiguration(SslConfigurationKey configurationKey)
        {
            if (configurationKey == null)
                throw new ArgumentNullException(nameof(configurationKey));

            IntPtr pInput = IntPtr.Zero;
            HTTP_SERVICE_CONFIG_SSL_SET setInformation = new HTTP_SERVICE_CONFIG_SSL_SET();

            try
            {
                // Only the key is filled in; the parameter block stays zeroed, but the full set
                // struct size is passed to the native call.
                setInformation.KeyDesc.pIpPort = IPAddressAndPortToPtr(configurationKey.Address, configurationKey.Port);
                pInput = Marshal.AllocHGlobal(Marshal.SizeOf(setInformation));
                Marshal.StructureToPtr(setInformation, pInput, false);

                int result = PInvoke_HttpDeleteServiceConfiguration(IntPtr.Zero, HTTP_SERVICE_CONFIG_ID.HttpServiceConfigSSLCertInfo, pInput, Marshal.SizeOf(setInformation), IntPtr.Zero);
                // FILE_NOT_FOUND returns quietly, so deleting the same key twice does not throw.
                if (result == HTTP_CODES_ERROR_FILE_NOT_FOUND)
                    return;

                if (result != HTTP_CODES_NO_ERROR)
                {
                    throw new Win32Exception(result, "Deleting the SSL configuration failed.");
                }
            }
            finally
            {
                if (pInput != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(pInput, typeof(HTTP_SERVICE_CONFIG_SSL_SET));
                    Marshal.FreeHGlobal(pInput);
                }

                if (setInformation.KeyDesc.pIpPort != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(setInformation.KeyDesc.pIpPort);
                }
            }
        }

        /// <summary>
        /// Lazy iterator over all URL reservations, using the same index-driven Next query and
        /// shared output buffer as QuerySslConfigurations.
        /// </summary>
        public IEnumerable<UrlAclInfo> QueryUrlAclInfos()
        {
            var queryConfiguration = new HTTP_SERVICE_CONFIG_URLACL_QUERY
            {
                QueryDesc = HTTP_SERVICE_CONFIG_QUERY_TYPE.HttpServiceConfigQueryNext
            };

            int inputDataLength = Marshal.SizeOf(typeof(HTTP_SERVICE_CONFIG_URLACL_QUERY));
            int outputConfigInfoLength = 0;
            IntPtr pInput = Marshal.AllocHGlobal(inputDataLength);
            IntPtr pOutput = IntPtr.Zero;

            try
            {
                queryConfiguration.dwToken = 0;

                // Prepare for first call
                while (true)
                {
                    Marshal.StructureToPtr(queryConfiguration, pInput, false);
                    // URL ACL results need a resized buffer too, because they hold variable-length
                    // strings after the fixed struct.
                    int retVal = HttpQueryServiceConfigurationWithBufferAdjustments(HTTP_SERVICE_CONFIG_ID.HttpServiceConfigUrlAclInfo, pInput, inputDataLength, ref pOutput, ref outputConfigInfoLength, out int returnLength);

                    if (retVal == HTTP_CODES_ERROR_NO_MORE_ITEMS)
                        break;

                    if (retVal != HTTP_CODES_NO_ERROR)
                        throw new Win32Exception(retVal, "Failed to query Http Service Configuration for URL ACL information.");

                    // PtrToStructure copies both strings into managed strings, so nothing returned
                    // refers to pOutput once it is freed.
                    HTTP_SERVICE_CONFIG_URLACL_SET? oldSetInformation = (HTTP_SERVICE_CONFIG_URLACL_SET)Marshal.PtrToStructure(pOutput, typeof(HTTP_SERVICE_CONFIG_URLACL_SET));

                    yield return new UrlAclInfo(oldSetInformation.Value.KeyDesc.pUrlPrefix, oldSetInformation.Value.ParamDesc.pStringSecurityDescriptor);

                    // Move to next item
                    ++queryConfiguration.dwToken;
                }
            }
            finally
            {
                if (pOutput != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pOutput);
                }

                Marshal.FreeHGlobal(pInput);
            }
        }

        /// <summary>
        /// Looks up a single reservation by exact prefix; returns null when none is registered for
        /// it.
        /// </summary>
        public UrlAclInfo QueryUrlAclInfo(string urlPrefix)
        {
            var queryConfiguration = new HTTP_SERVICE_CONFIG_URLACL_QUERY
            {
                QueryDesc = HTTP_SERVICE_CONFIG_QUERY_TYPE.HttpServiceConfigQueryExact,
                KeyDesc =
                {
                    pUrlPrefix = urlPrefix
                }
            };

            // StructureToPtr below allocates an unmanaged copy of the prefix string, which
            // DestroyStructure in the finally block frees.
            int inputDataLength = Marshal.SizeOf(queryConfiguration);

            int outputConfigInfoLength = 0;
            IntPtr pInput = Marshal.AllocHGlobal(inputDataLength);
            IntPtr pOutput = IntPtr.Zero;

            try
            {
                Marshal.StructureToPtr(queryConfiguration, pInput, false);

                int retVal = HttpQueryServiceConfigurationWithBufferAdjustments(HTTP_SERVICE_CONFIG_ID.HttpServiceConfigUrlAclInfo, pInput, inputDataLength, ref pOutput, ref outputConfigInfoLength, out int returnLength);

                // FILE_NOT_FOUND means no reservation matches the prefix.
                if (retVal == HTTP_CODES_ERROR_FILE_NOT_FOUND)
                    return null;

                if (retVal != HTTP_CODES_NO_ERROR)
                    throw new Win32Exception(retVal, "Failed to query Http Service Configuration for URL ACL information.");

                HTTP_SERVICE_CONFIG_URLACL_SET? oldSetInformation = (HTTP_SERVICE_CONFIG_URLACL_SET)Marshal.PtrToStructure(pOutput, typeof(HTTP_SERVICE_CONFIG_URLACL_SET));

                return new UrlAclInfo(oldSetInformation.Value.KeyDesc.pUrlPrefix, oldSetInformation.Value.ParamDesc.pStringSecurityDescriptor);
            }
            finally
            {
                if (pOutput != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pOutput);
                }

                // pInput is allocated before the try, so it is non-zero here; DestroyStructure
                // releases the marshaled prefix before the buffer is freed.
                if (pInput != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(pInput, typeof(HTTP_SERVICE_CONFIG_URLACL_QUERY));
                    Marshal.FreeHGlobal(pInput);
                }
            }
        }

        /// <summary>
        /// Removes the reservation for a prefix; unlike DeleteSslConfiguration, a missing
        /// reservation surfaces as a Win32Exception.
        /// </summary>
        public void DeleteUrlAclInfo(string urlPrefix)
        {
            if (string.IsNullOrEmpty(urlPrefix))
                throw new ArgumentException("Missing URL Prefix data.", nameof(urlPrefix));

            IntPtr pInput = IntPtr.Zero;
            HTTP_SERVICE_CONFIG_URLACL_SET setInformation = new HTTP_SERVICE_CONFIG_URLACL_SET();
            // Only the key is set; the security descriptor stays null, which marshals as a null
            // pointer.
            setInformation.KeyDesc.pUrlPrefix = urlPrefix;
            try
            {
                pInput = Marshal.AllocHGlobal(Marshal.SizeOf(setInformation));
                Marshal.StructureToPtr(setInformation, pInput, false);

                int result = PInvoke_HttpDeleteServiceConfiguration(IntPtr.Zero, HTTP_SERVICE_CONFIG_ID.HttpServiceConfigUrlAclInfo, pInput, Marshal.SizeOf(setInformation), IntPtr.Zero);
                if (result != HTTP_CODES_NO_ERROR)
                {
                    throw new Win32Exception(result, "Setting the SSL configuration failed.");
                }
            }
            finally
            {
                if (pInput != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(pInput, typeof(HTTP_SERVICE_CONFIG_URLACL_SET));
                    Marshal.FreeHGlobal(pInput);
                }
            }
        }

        /// <summary>
        /// Registers a URL reservation; both the prefix and the SDDL permissions string must be
        /// non-empty before any unmanaged memory is allocated.
        /// </summary>
        public void SetUrlAclInfo(UrlAclInfo aclInfo)
        {
            if (aclInfo == null)
                throw new ArgumentNullException(nameof(aclInfo));

            if (string.IsNullOrEmpty(aclInfo.UrlPrefix))
                throw new ArgumentException("Milling URL Prefix on the ACL info", nameof(aclInfo));

            if (string.IsNullOrEmpty(aclInfo.Permissions))
                throw new ArgumentException("Milling permissions SDDL string on the ACL info", nameof(aclInfo));
            
            IntPtr pInput = IntPtr.Zero;
            HTTP_SERVICE_CONFIG_URLACL_SET setInformation = new HTTP_SERVICE_CONFIG_URLACL_SET();
            setInformation.KeyDesc.pUrlPrefix = aclInfo.UrlPrefix;
            setInformation.ParamDesc.pStringSecurityDescriptor = aclInfo.Permissions;
            try
            {
                pInput = Marshal.AllocHGlobal(Marshal.SizeOf(setInformation));
                Marshal.StructureToPtr(setInformation, pInput, false);

                // Passed synchronously with a zero service handle, like the other set and delete
                // calls.
                int retVal = PInvoke_HttpSetServiceConfiguration(IntPtr.Zero, HTTP_SERVICE_CONFIG_ID.HttpServiceConfigUrlAclInfo, pInput, Marshal.SizeOf(setInformation), IntPtr.Zero);
                if (retVal != HTTP_CODES_NO_ERROR)
                {
                    throw new Win32Exception(retVal, "Setting the SSL configuration failed.");
                }
            }
            finally
            {
                if (pInput != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(pInput, typeof(HTTP_SERVICE_CONFIG_URLACL_SET));
                    Marshal.FreeHGlobal(pInput);
                }
            }
        }

        /// <summary>
        /// Repeats the query until the output buffer is large enough, and returns the final native
        /// result. For example, starting with pOutput zero and size 0, a call that needs 120 bytes
        /// fails with INSUFFICIENT_BUFFER, a 120-byte buffer is allocated and the retry succeeds.
        /// The caller owns pOutput afterwards and must free it.
        /// </summary>
        static int HttpQueryServiceConfigurationWithBufferAdjustments(HTTP_SERVICE_CONFIG_ID configId, IntPtr pInput, int inputSize, ref IntPtr pOutput, ref int outputSize, out int writtenDataLength)
        {
            while (true)
            {
                int result = PInvoke_HttpQueryServiceConfiguration(IntPtr.Zero, configId, pInput, inputSize, pOutput, outputSize, out writtenDataLength, IntPtr.Zero);
                // Success and every other error, including NO_MORE_ITEMS and FILE_NOT_FOUND, go
                // straight back to the caller.
                if (result != HTTP_CODES_ERROR_INSUFFICIENT_BUFFER
                    && result != HTTP_CODES_ERROR_MORE_DATA)
                    return result;

                // If the reported size is not larger than the current buffer, growing would not
                // help, so the error is returned instead of looping forever.
                if (writtenDataLength <= outputSize)
                    return result;

                // Need to reallocate buffer
                if (pOutput != IntPtr.Zero)
                {
                    var ptr = pOutput;
                    // pOutput aliases the caller's variable, so it is cleared before freeing; if
                    // AllocHGlobal then throws, the caller's finally block does not free the old
                    // pointer a second time.
                    pOutput = IntPtr.Zero;
                    Marshal.FreeHGlobal(ptr);
                }
                pOutput = Marshal.AllocHGlobal(writtenDataLength);
                outputSize = writtenDataLength;
            }
        }

        /// <summary>
        /// Returns an unmanaged sockaddr for the address and port, which the caller must free with
        /// FreeHGlobal.
        /// </summary>
        private static IntPtr IPAddressAndPortToPtr(IPAddress inputAddress, ushort port)
        {
            IntPtr rawAddress = IntPtr.Zero;

            switch (inputAddress.AddressFamily)
            {
                case AddressFamily.InterNetwork:
                    var addr4 = new sockaddr_in
                    {
                        Family = (ushort)AddressFamily.InterNetwork,
                        Port = (ushort)IPAddress.HostToNetworkOrder((short)port),
                        Addr = (uint)BitConverter.ToInt32(inputAddress.GetAddressBytes(), 0),
                        Zero = new Byte[8]
                    };

                    rawAddress = Marshal.AllocHGlobal(Marshal.SizeOf(addr4));
                    Marshal.StructureToPtr(addr4, rawAddress, false);

                    return rawAddress;

                case AddressFamily.InterNetworkV6:
                    var addr6 = new sockaddr_in6
                    {
                        Family = (ushort)AddressFamily.InterNetworkV6,
                        Port = (ushort)IPAddress.HostToNetworkOrder((short)port),
                        Addr = inputAddress.GetAddressBytes(),
                        ScopeId = (uint)inputAddress.ScopeId
                    };

                    rawAddress = Marshal.AllocHGlobal(Marshal.SizeOf(addr6));
                    Marshal.StructureToPtr(addr6, rawAddress, false);

                    return rawAddress;
            }

            // Reached only for families other than IPv4 and IPv6.
            throw new ArgumentException("Unsupported address family in SSL configuration passed.", nameof(inputAddress));
        }

        /// <summary>
        /// Turns a nonzero native result into a Win32Exception carrying that code.
        /// </summary>
        private static void EnsureSuccess(int result)
        {
            if (result == HTTP_CODES_NO_ERROR)
                return;

            throw new Win32Exception(result);
        }

        /// <summary>
        /// Decodes a native sockaddr by reading its leading 16-bit family field first, then the
        /// layout that family uses.
        /// </summary>
        private static IpAddressWithPort ParseSocketAddress(IntPtr sockaddr)
        {
            var family = (AddressFamily)Marshal.ReadInt16(sockaddr);
            switch (family)
            {
                case AddressFamily.InterNetwork:
                    var addr4 = (sockaddr_in)Marshal.PtrToStructure(sockaddr, typeof(sockaddr_in));
                    // Converts the network-order port back to host order; the IPAddress
                    // constructor reads Addr's bytes in memory order, reversing the conversion in
                    // IPAddressAndPortToPtr.
                    return new IpAddressWithPort((ushort)IPAddress.NetworkToHostOrder((short)addr4.Port), new IPAddress(addr4.Addr));
                case AddressFamily.InterNetworkV6:
                    var addr6 = (sockaddr_in6)Marshal.PtrToStructure(sockaddr, typeof(sockaddr_in6));
                    // Keeps the scope id so link-local IPv6 bindings round-trip with their
                    // interface.
                    return new IpAddressWithPort((ushort)IPAddress.NetworkToHostOrder((short)addr6.Port), new IPAddress(addr6.Addr, addr6.ScopeId));
            }

            // Unknown families give Invalid, which both SSL query methods check before using the
            // address.
            return IpAddressWithPort.Invalid;
        }
    }
}
