using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Carries one chunk of a file read from the recording server; RelativePosition places the
    /// chunk within the file.
    /// </summary>
    [Serializable]
    [DataContract]
    public class GetFileResult
    {
        /// <summary>
        /// The setter is private, so the serializer, not callers, fills this on the receiving side.
        /// </summary>
        [DataMember]
        public byte[] Buffer { get; private set; }

        [DataMember]
        public int RelativePosition { get; private set; }

        public GetFileResult(byte[] buffer, int relativePosition) {
            Buffer = buffer;
            RelativePosition = relativePosition;
        }
    }

    /// <summary>
    /// Iformation Recording Server is not available.
    /// </summary>
    [DataContract]
    public class RecordingServerUnavailableFault
    {
        /// <summary>
        /// Has no data members; the fault type alone tells the client the recording server could
        /// not be reached.
        /// </summary>
        public RecordingServerUnavailableFault()
        {
        }
    }

    /// <summary>
    /// Iformation Recording Server did not meet the timeout based on the desired request.
    /// </summary>
    [DataContract]
    public class RecordingServerCommunicationTimeoutFault
    {
        /// <summary>
        /// Has no data members; the fault type alone tells the client the request ran past its
        /// timeout.
        /// </summary>
        public RecordingServerCommunicationTimeoutFault()
        {
        }
    }

    /// <summary>
    /// Information Recording Server request failed due to internal error.
    /// </summary>
    [DataContract]
    public class ErrorResponseFault
    {
        [DataMember]
        public string Message { get; private set; }

        [DataMember]
        public int ErrorNumber { get; private set; }

        /// <summary>
        /// The message and error number are stored exactly as given, with no null or range check.
        /// </summary>
        public ErrorResponseFault(string message, int errorNumber)
        {
            Message = message;
            ErrorNumber = errorNumber;
        }
    }

    /// <summary>
    /// Information Recording Server does not support the request operation.
    /// </summary>
    [DataContract]
    public class RecordingServerNotSupportedFault
    {
        /// <summary>
        /// Has no data members; the fault type alone tells the client the operation is not
        /// supported.
        /// </summary>
        public RecordingServerNotSupportedFault()
        {
        }
    }

    /// <summary>
    /// Like ErrorResponseFault, but adds FeatureErrorNumber to carry a second, feature-level
    /// license error code.
    /// </summary>
    [DataContract]
    public class LicenseExceptionFault
    {
        [DataMember]
        public string Message { get; private set; }

        [DataMember]
        public int ErrorNumber { get; private set; }

        [DataMember]
        public int FeatureErrorNumber { get; private set; }

        public LicenseExceptionFault(string message, int errorNumber, int featureErrorNumber)
        {
            Message = message;
            ErrorNumber = errorNumber;
            FeatureErrorNumber = featureErrorNumber;
        }
    }
}
