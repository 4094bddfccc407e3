using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Command
{

    /// <summary>
    /// A command class
    /// </summary>
    [DataContract]
    [Obsolete("Needed to communicate with v10.0 and v7.x Recording Servers, use ResponseEvidenceLock2 in new code instead")]
    public class ResponseEvidenceLock : CommonResponseBase
    {
        /// <summary>
        /// Gets the database operation type.
        /// </summary>
        /// <value>The type of the database operation.</value>
        [DataMember]
        public OperationType OperationType { get; private set; }

        /// <summary>
        /// Gets the status of the operation
        /// </summary>
        [DataMember]
        public EvidenceLockResponseStatus Status { get; private set; }

        /// <summary>
        /// Gets the message.
        /// </summary>
        [DataMember]
        public string Message { get; private set; }

        /// <summary>
        /// Gets the failed devices.
        /// </summary>
        [DataMember]
        public Dictionary<string, EvidenceLockResponseCode> FailedDevices { get; private set; }

        /// <summary>
        /// Gets the size.
        /// </summary>
        [DataMember]
        public long Size { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseEvidenceLock"/> class.
        /// </summary>
        /// <param name="operationType">Type of the operation.</param>
        public ResponseEvidenceLock(OperationType operationType)
        {
            // Size is not set here, so it keeps its default of 0 until SetSize is called.
            OperationType = operationType;
            Status = EvidenceLockResponseStatus.Success;
            Message = String.Empty;
            FailedDevices = new Dictionary<string, EvidenceLockResponseCode>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseEvidenceLock"/> class.
        /// </summary>
        /// <param name="databaseOperationType">Type of the database operation.</param>
        /// <param name="status">The status.</param>
        /// <param name="message">The message.</param>
        /// <param name="failedDevices">The failed devices.</param>
        /// <param name="size">Size</param>
        public ResponseEvidenceLock(OperationType databaseOperationType, EvidenceLockResponseStatus status,
                                    string message, Dictionary<string, EvidenceLockResponseCode> failedDevices, long size)
        {
            // Also keeps the message as given, so it can be null, unlike the one-argument
            // constructor.
            OperationType = databaseOperationType;
            Status = status;
            Message = message;
            // Keeps the caller's dictionary rather than a copy. AddDevice writes into that same
            // dictionary, and a null argument stays null.
            FailedDevices = failedDevices;
            Size = size;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseEvidenceLock"/> class.
        /// </summary>
        /// <param name="databaseOperationType">Type of the database operation.</param>
        /// <param name="status">The status.</param>
        /// <param name="message">The message.</param>
        /// <param name="failedDevices">The failed devices.</param>
        /// <param name="errorCode">The error code.</param>
        /// <param name="size">size</param>
        public ResponseEvidenceLock(OperationType databaseOperationType, EvidenceLockResponseStatus status,
                                    string message, string[] failedDevices, EvidenceLockResponseCode errorCode, long size)
        {
            OperationType = databaseOperationType;
            Status = status;
            Message = message;
            // Always a new dictionary, so a null device array gives an empty FailedDevices.
            FailedDevices = new Dictionary<string, EvidenceLockResponseCode>();
            if (failedDevices != null)
            {
                foreach (var failedDevice in failedDevices)
                {
                    // A repeated id keeps one entry, and all listed devices share the single error
                    // code.
                    FailedDevices[failedDevice] = errorCode;
                }
            }
            Size = size;
        }

        /// <summary>
        /// Sets the size.
        /// </summary>
        /// <param name="size">The size.</param>
        public void SetSize(long size)
        {
            // Overwrites any size passed to a constructor. Nothing checks the value, so negative
            // numbers are accepted.
            Size = size;
        }

        /// <summary>
        /// Adds the device.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="errorCode">The error code.</param>
        public void AddDevice(String id, EvidenceLockResponseCode errorCode)
        {
            // A repeated id replaces the earlier code. Any added device switches Status to
            // FailedDevices.
            FailedDevices[id] = errorCode;
            Status = EvidenceLockResponseStatus.FailedDevices;
        }

        /// <summary>
        /// Changes the message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void ChangeMessage(string message)
        {
            Message = message;
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        ///   </returns>
        public override string ToString()
        {
            // Uses the invariant culture for locale-independent text. Size and failed devices are
            // left out.
            return String.Format(CultureInfo.InvariantCulture, "{0} ({1} - {2}) Message: '{3}'", GetType().Name, OperationType, Status, Message);
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // Checks for null before dispatching to the visitor.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            visitor.Visit(this);
        }
    }
}
