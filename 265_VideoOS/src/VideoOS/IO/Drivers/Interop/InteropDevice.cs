/*
 * Drives one device of a device pack through the driver proxy that loads the pack.
 * InitInteropDevice creates the proxy-side device; every public member then goes through Call,
 * which sends the function name and arguments and returns an array with the return value in slot 0
 * and out values after it. Result reads one slot and falls back to the type's default when the
 * slot is missing or holds another type. Media streams wrap a proxy stream context and route their
 * calls back through the parent's Call with a "Stream" prefix. ReleaseDevice destroys the proxy
 * device and the marshal context.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Primitives;

namespace VideoOS.IO.Drivers.Interop
{
    /// <summary>
    /// A device of a device pack, reached through the driver proxy that loads the pack: each call
    /// goes to the proxy, and a proxy error is thrown as <see cref="DriverProxyServerUnavailableException"/>.
    /// </summary>
    public partial class InteropDevice
    {
        private unsafe void InitInteropDevice(string driverDLLFilename, string url, string username, string password, string proxyServerName, string customData, int ftpPort)
        {
            _mc = new msclr.interop.marshal_context();
            _driverDLLFilename = driverDLLFilename;
            _proxyServerName = proxyServerName;
            iFtpPort = ftpPort;
            _devicesPtz = new Dictionary<int, DevicePtzEntry>();
            // Runs before the proxy device is created, which receives the server and credential
            // strings from strServer and strCredentials.
            SetCredentialsInternal(username, password);
            SetServerUrl(url, customData);

            UInt32 error;
            _internalDevice = Module1.CreateInternalDevice(driverDLLFilename, new String(strServer), new String(strCredentials), proxyServerName, out error);
            // The error code is checked before the pointer; a null device with no such error
            // becomes DriverLoadException.
            ThrowProxyUnavailableErrorIfNeeded(error, "Unable to load driver {0} in the driver proxy {1}", driverDLLFilename, proxyServerName);
            if (_internalDevice == null)
            {
                throw new DriverLoadException(String.Format("Unable to load driver {0}", driverDLLFilename));
            }
        }

        private unsafe void ReleaseDevice()
        {
            // Safe to repeat: the pointer is cleared after it is destroyed.
            if (_internalDevice != null)
            {
                Module1.DestroyInternalDevice(_internalDevice);
                _internalDevice = null;
            }
            _mc?.Dispose();
        }

        private static unsafe string GenerateCredentials(sbyte* username, sbyte* password)
        {
            // Example: "user" and "pw" give "user:pw". The values are joined without escaping, so
            // a ':' in the username is kept as it is.
            return String.Format("{0}:{1}", new String(username), new String(password));
        }

        /// <summary>
        /// Calls a function of the device's pack through the proxy: the results are its return value
        /// and then its out values.
        /// </summary>
        internal unsafe object[] Call(string function, params object[] arguments)
        {
            // Every device function passes through here, so a proxy error always surfaces as an
            // exception instead of a result.
            UInt32 error = Module1.CallDevice(_internalDevice, function, arguments, out object[] results);
            ThrowProxyUnavailableErrorIfNeeded(error, "{0} failed for driver {1}", function, _driverDLLFilename);
            // Keeps the device reachable until the native call has returned.
            GC.KeepAlive(this);
            return results ?? new object[0];
        }

        /// <summary>
        /// Internal so that InteropDeviceMediaStream reads its results the same way. A boxed value
        /// of another type gives default.
        /// </summary>
        internal static T Result<T>(object[] results, int index)
        {
            return index < results.Length && results[index] is T value ? value : default(T);
        }

        private unsafe Boolean GetInfoInternal(sbyte* credentials, out string MACAddress, out string deviceType)
        {
            // The proxy function is named "GetInfo", not after this method. Slot 0 is the return
            // value; slots 1 and 2 are the out strings.
            var results = Call("GetInfo", new String(credentials));
            MACAddress = Result<string>(results, 1);
            deviceType = Result<string>(results, 2);
            return Result<bool>(results, 0);
        }

        private unsafe Boolean GetInfo2Internal(sbyte* credentials, sbyte* inParams, out string MACAddress, out string deviceType, out string outParams)
        {
            var results = Call("GetInfo2", new String(credentials), new String(inParams));
            MACAddress = Result<string>(results, 1);
            deviceType = Result<string>(results, 2);
            outParams = Result<string>(results, 3);
            return Result<bool>(results, 0);
        }

        public void SetCredentials(string username, string password)
        {
            // The local copy is updated first, so it already holds the new values if the proxy
            // call throws.
            SetCredentialsInternal(username, password);
            Call(nameof(SetCredentials), username, password);
        }

        /// <summary>
        /// Each property read is a round trip to the proxy; nothing is cached.
        /// </summary>
        public int QueryDeviceId => Result<int>(Call(nameof(QueryDeviceId)), 0);

        public bool GetInfoExtendedSupported => Result<bool>(Call(nameof(GetInfoExtendedSupported)), 0);

        public bool InitXmlParamsSupported => Result<bool>(Call(nameof(InitXmlParamsSupported)), 0);

        public bool EdgeStorageSupported() => Result<bool>(Call(nameof(EdgeStorageSupported)), 0);

        public bool GetXml(string filter, out string xml) => XmlCall(nameof(GetXml), filter, out xml);

        public bool InitXmlParams(string xml, out string error) => XmlCall(nameof(InitXmlParams), xml, out error);

        public bool SetXmlParams(string xml, out string error) => XmlCall(nameof(SetXmlParams), xml, out error);

        public bool SetXmlEvents(string xml, out string error) => XmlCall(nameof(SetXmlEvents), xml, out error);

        public bool SetXmlCache(string key, string propertiesXml, string definitionXml, out string errorXml)
        {
            var results = Call(nameof(SetXmlCache), key, propertiesXml, definitionXml);
            errorXml = Result<string>(results, 1);
            return Result<bool>(results, 0);
        }

        /// <summary>
        /// Shared layout for one-string calls: slot 0 is the success flag, slot 1 the output or
        /// error text.
        /// </summary>
        private bool XmlCall(string function, string xml, out string output)
        {
            var results = Call(function, xml);
            output = Result<string>(results, 1);
            return Result<bool>(results, 0);
        }

        public bool SetOutput(int deviceIndex, bool active) => Result<bool>(Call(nameof(SetOutput), deviceIndex, active), 0);

        public void TriggerOutput(int deviceIndex, long duration) => Call(nameof(TriggerOutput), deviceIndex, duration);

        public void SetPanTiltDriver(int deviceIndex, int driverId, int comPort, int deviceId)
        {
            // The local PTZ record is created on first use and updated before the proxy call, so
            // it keeps the new values even if that call throws.
            if (!_devicesPtz.TryGetValue(deviceIndex, out var entry))
            {
                _devicesPtz[deviceIndex] = entry = new DevicePtzEntry();
            }
            entry.PtzDriver = driverId;
            entry.PtzComPort = comPort;
            entry.PtzDeviceId = deviceId;
            Call(nameof(SetPanTiltDriver), deviceIndex, driverId, comPort, deviceId);
        }

        public bool QueryPTZPos() => Result<bool>(Call(nameof(QueryPTZPos)), 0);

        public bool QueryPTZSetAbsolute() => Result<bool>(Call(nameof(QueryPTZSetAbsolute)), 0);

        public bool QueryPTZMoveXY(int deviceIndex) => Result<bool>(Call(nameof(QueryPTZMoveXY), deviceIndex), 0);

        public bool QueryPTZMoveXYZ(int deviceIndex) => Result<bool>(Call(nameof(QueryPTZMoveXYZ), deviceIndex), 0);

        public bool PTZAbsoluteDoubleSupported() => Result<bool>(Call(nameof(PTZAbsoluteDoubleSupported)), 0);

        public bool PTZAbsoluteDoubleSpeedSupported() => Result<bool>(Call(nameof(PTZAbsoluteDoubleSpeedSupported)), 0);

        public bool GetPTZPos(int deviceIndex, out int pan, out int tilt, out int zoom)
        {
            var results = Call(nameof(GetPTZPos), deviceIndex);
            pan = Result<int>(results, 1);
            tilt = Result<int>(results, 2);
            zoom = Result<int>(results, 3);
            return Result<bool>(results, 0);
        }

        public bool PTZGetAbsoluteDoubles(int deviceIndex, out double pan, out double tilt, out double zoom, out double value)
        {
            var results = Call(nameof(PTZGetAbsoluteDoubles), deviceIndex);
            pan = Result<double>(results, 1);
            tilt = Result<double>(results, 2);
            zoom = Result<double>(results, 3);
            value = Result<double>(results, 4);
            return Result<bool>(results, 0);
        }

        public void PTZSetAbsoluteDoubles(int deviceIndex, double pan, double tilt, double zoom, double value) =>
            Call(nameof(PTZSetAbsoluteDoubles), deviceIndex, pan, tilt, zoom, value);

        public void PTZSetAbsoluteDoublesSpeed(int deviceIndex, double pan, double tilt, double zoom, double value, double speed) =>
            Call(nameof(PTZSetAbsoluteDoublesSpeed), deviceIndex, pan, tilt, zoom, value, speed);

        public void PTZCamera(int deviceIndex, int pan, int tilt, int zoom) => Call(nameof(PTZCamera), deviceIndex, pan, tilt, zoom);

        public void PTZSetAbsolute(int deviceIndex, int pan, int tilt, int zoom, int speed, int flags) =>
            Call(nameof(PTZSetAbsolute), deviceIndex, pan, tilt, zoom, speed, flags);

        public void PTZMoveXY(int deviceIndex, int speedX, int speedY) => Call(nameof(PTZMoveXY), deviceIndex, speedX, speedY);

        public void PTZMoveXYZ(int deviceIndex, int speedX, int speedY, int speedZ) => Call(nameof(PTZMoveXYZ), deviceIndex, speedX, speedY, speedZ);

        public void PTZCommand(int deviceIndex, int command, int speed) => Call(nameof(PTZCommand), deviceIndex, command, speed);

        public void MoveCamera(int deviceIndex, int command) => Call(nameof(MoveCamera), deviceIndex, command);

        public void ZoomCamera(int deviceIndex, int zoom) => Call(nameof(ZoomCamera), deviceIndex, zoom);

        public void PTZAreaZoom(int deviceIndex, int imageWidth, int imageHeight, int left, int top, int right, int bottom, int actualWidth, int actualHeight) =>
            Call(nameof(PTZAreaZoom), deviceIndex, imageWidth, imageHeight, left, top, right, bottom, actualWidth, actualHeight);

        public void PTZCenterClick(int deviceIndex, int imageWidth, int imageHeight, int x, int y, int actualWidth, int actualHeight, double zoom) =>
            Call(nameof(PTZCenterClick), deviceIndex, imageWidth, imageHeight, x, y, actualWidth, actualHeight, zoom);

        public bool MoveToPresetPosition(int deviceIndex, string presetKey) => Result<bool>(Call(nameof(MoveToPresetPosition), deviceIndex, presetKey), 0);

        public string[] QueryPresetPositions(int deviceIndex, int maximumNumber) =>
            Result<string[]>(Call(nameof(QueryPresetPositions), deviceIndex, maximumNumber), 0) ?? new string[0];

        public void ExecuteCustomCommand(int deviceType, int deviceIndex, int streamIndex, string command) =>
            Call(nameof(ExecuteCustomCommand), deviceType, deviceIndex, streamIndex, command);

        public bool ExecuteCustomCommandWithResponse(int deviceType, int deviceIndex, int streamIndex, string command, string parameter, out string response)
        {
            var results = Call(nameof(ExecuteCustomCommandWithResponse), deviceType, deviceIndex, streamIndex, command, parameter);
            response = Result<string>(results, 1);
            return Result<bool>(results, 0);
        }

        public int CreateUser(string username, string password, string newUsername, string newPassword, int userLevel) =>
            Result<int>(Call(nameof(CreateUser), username, password, newUsername, newPassword, userLevel), 0);

        public int ChangePassword2(string username, string password, string newPassword) =>
            Result<int>(Call(nameof(ChangePassword2), username, password, newPassword), 0);

        public int ChangePasswordOnSpecificUser(string username, string password, string targetUsername, string newPassword) =>
            Result<int>(Call(nameof(ChangePasswordOnSpecificUser), username, password, targetUsername, newPassword), 0);

        public int DeleteUser(string username, string password, string deleteUsername) =>
            Result<int>(Call(nameof(DeleteUser), username, password, deleteUsername), 0);

        public int GetUserList(string username, string password, out string userList) => OutCall(nameof(GetUserList), out userList, username, password);

        public int GetNetworkConfiguration(string username, string password, out string networkXml) =>
            OutCall(nameof(GetNetworkConfiguration), out networkXml, username, password);

        public int SetNetworkConfiguration(string username, string password, string ipAddress, string mask, string gateway) =>
            Result<int>(Call(nameof(SetNetworkConfiguration), username, password, ipAddress, mask, gateway), 0);

        public int SetupOperationalState(string newUsername, string newPassword) =>
            Result<int>(Call(nameof(SetupOperationalState), newUsername, newPassword), 0);

        public int StartFirmwareUpgrade(string firmwareFileName, out string sessionId) => OutCall(nameof(StartFirmwareUpgrade), out sessionId, firmwareFileName);

        public int GetFirmwareUpgradeStatus(string sessionId, out string status) => OutCall(nameof(GetFirmwareUpgradeStatus), out status, sessionId);

        /// <summary>
        /// The arguments array is passed on as the params array itself, not wrapped in another.
        /// Slot 0 is the int status and slot 1 the output string.
        /// </summary>
        private int OutCall(string function, out string output, params object[] arguments)
        {
            var results = Call(function, arguments);
            output = Result<string>(results, 1);
            return Result<int>(results, 0);
        }

        /// <summary>
        /// Opens a stream whose frames the proxy writes into the caller's transfer buffer and signals
        /// on the named event.
        /// </summary>
        public InteropDeviceMediaStream OpenMediaStream(int mediaType, int deviceIndex, int streamIndex, string dataAvailableEventName, TransferBufferInfo transferBufferInfo)
        {
            // Sends the shared transfer buffer's mapping name, offset and size. The proxy returns
            // a stream context in slot 0.
            var results = Call(nameof(OpenMediaStream), mediaType, deviceIndex, streamIndex, dataAvailableEventName,
                transferBufferInfo.MappedFileName, transferBufferInfo.FileOffset, transferBufferInfo.BufferSize);
            // A missing context gives IntPtr.Zero, and the stream then holds a null context that
            // ReleaseStream does not close.
            return new InteropDeviceMediaStream(this, Result<IntPtr>(results, 0), transferBufferInfo.LocalAddress);
        }

        public bool OpenMediaStream(int mediaType, int deviceIndex, int streamIndex, out IntPtr signalHandle, out IntPtr dataHandle)
        {
            var results = Call(nameof(OpenMediaStream), mediaType, deviceIndex, streamIndex);
            signalHandle = Result<IntPtr>(results, 1);
            dataHandle = Result<IntPtr>(results, 2);
            return Result<bool>(results, 0);
        }

        public void CloseMediaStream(int mediaType, int deviceIndex, int streamIndex, ref IntPtr signalHandle, ref IntPtr dataHandle)
        {
            Call(nameof(CloseMediaStream), mediaType, deviceIndex, streamIndex, signalHandle, dataHandle);
            // The handles are cleared only after the proxy call succeeds; if it throws, the
            // caller's handles stay as they were.
            signalHandle = IntPtr.Zero;
            dataHandle = IntPtr.Zero;
        }

        public ReadOnlySharedBuffer GetMediaDataBlock(int mediaType, int deviceIndex, int streamIndex)
        {
            var block = Result<byte[]>(Call(nameof(GetMediaDataBlock), mediaType, deviceIndex, streamIndex), 0);
            // A missing block gives null rather than an empty buffer.
            return block == null ? null : new ReadOnlySharedBuffer(block);
        }

        public bool PutMediaDataBlock(int mediaType, int deviceIndex, IReadOnlyBuffer frame) =>
            Result<bool>(Call(nameof(PutMediaDataBlock), mediaType, deviceIndex, frame), 0);
    }

    public partial class InteropDeviceMediaStream
    {
        internal unsafe InteropDeviceMediaStream(InteropDevice parent, IntPtr streamContext, IntPtr localBufferAddress)
        {
            _parent = parent;
            _streamContext = streamContext.ToPointer();
            _localBufferAddress = localBufferAddress;
        }

        private unsafe object[] Call(string function, params object[] arguments)
        {
            // The stream context goes first and the other arguments follow. Example:
            // GetMediaDataBlock becomes "StreamGetMediaDataBlock" called with just the context.
            var streamArguments = new object[arguments.Length + 1];
            streamArguments[0] = new IntPtr(_streamContext);
            arguments.CopyTo(streamArguments, 1);
            return _parent.Call("Stream" + function, streamArguments);
        }

        /// <summary>
        /// The next frame: the proxy gives its offset and length in the transfer buffer.
        /// </summary>
        public ReadOnlySharedBuffer GetMediaDataBlock()
        {
            var results = Call(nameof(GetMediaDataBlock));
            // A false flag in slot 0 means no frame is ready, and null is returned.
            if (!InteropDevice.Result<bool>(results, 0))
            {
                return null;
            }
            // Slots 1 and 2 must be boxed longs. Example: offset 4096 and length 1000 give a
            // 1000-byte view at the local buffer address plus 4096.
            return new ReadOnlySharedBuffer(_localBufferAddress + (int)InteropDevice.Result<long>(results, 1), (ulong)InteropDevice.Result<long>(results, 2));
        }

        public void UpdateMediaStreamBuffer(TransferBufferInfo transferBufferInfo)
        {
            Call(nameof(UpdateMediaStreamBuffer), transferBufferInfo.MappedFileName, transferBufferInfo.FileOffset, transferBufferInfo.BufferSize);
            // The local address changes only after the proxy has accepted the new buffer, so later
            // frames are read from the mapping the proxy writes to.
            _localBufferAddress = transferBufferInfo.LocalAddress;
        }

        public bool Retrieve(DateTime utcStartTime, DateTime utcEndTime) => InteropDevice.Result<bool>(Call(nameof(Retrieve), utcStartTime, utcEndTime), 0);

        public int RetrieveStatus() => InteropDevice.Result<int>(Call(nameof(RetrieveStatus)), 0);

        private unsafe void ReleaseStream()
        {
            if (_streamContext != null)
            {
                // Sent as "StreamClose"; the context is cleared afterwards, so the stream is
                // closed at most once.
                Call("Close");
                _streamContext = null;
            }
        }
    }
}
