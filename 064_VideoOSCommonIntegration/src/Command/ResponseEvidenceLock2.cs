using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Command
{

    /// <summary>
    /// A command class
    /// </summary>
    [DataContract]
    public class ResponseEvidenceLock2 : CommonResponseBase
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
        /// Returns list of sizes, size attached to sticker id, note that for failed lock/update operations the collection will be empty
        /// </summary>
        [DataMember]
        public StickerSizeCollection StickerSizes { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseEvidenceLock2"/> class.
        /// </summary>
        /// <param name="operationType">Type of the operation.</param>
        public ResponseEvidenceLock2(OperationType operationType)
        {
            // Starts as a success with an empty message and empty collections, so callers can add
            // failures or read sizes without null checks.
            OperationType = operationType;
            Status = EvidenceLockResponseStatus.Success;
            Message = String.Empty;
            FailedDevices = new Dictionary<string, EvidenceLockResponseCode>();
            StickerSizes = new StickerSizeCollection();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseEvidenceLock2"/> class.
        /// </summary>
        /// <param name="databaseOperationType">Type of the database operation.</param>
        /// <param name="status">The status.</param>
        /// <param name="message">The message.</param>
        /// <param name="failedDevices">The failed devices.</param>
        public ResponseEvidenceLock2(OperationType databaseOperationType, EvidenceLockResponseStatus status,
                                     string message, Dictionary<string, EvidenceLockResponseCode> failedDevices)
            : this(databaseOperationType, status, message, failedDevices, Enumerable.Empty<StickerSize>())
        {
        }

        /// <summary>
        /// Complete constructor
        /// </summary>
        /// <param name="databaseOperationType">Type of the database operation.</param>
        /// <param name="status">The status.</param>
        /// <param name="message">The message.</param>
        /// <param name="failedDevices">The failed devices.</param>
        /// <param name="stickerSizes">The Video Evidence sticker sizes attached to the lock(s)</param>
        public ResponseEvidenceLock2(OperationType databaseOperationType, EvidenceLockResponseStatus status,
                                     string message, Dictionary<string, EvidenceLockResponseCode> failedDevices, IEnumerable<StickerSize> stickerSizes)
        {
            // Unlike the one-argument constructor, this keeps the message exactly as given, so it
            // can be null.
            OperationType = databaseOperationType;
            Status = status;
            Message = message;
            // Keeps the caller's dictionary rather than a copy, so AddFailedDevice and the caller
            // see the same entries. A null argument stays null.
            FailedDevices = failedDevices;
            // Always starts a new collection, so the response never shares sticker sizes with the
            // caller's sequence.
            StickerSizes = new StickerSizeCollection();
            StickerSizes.AddRange(stickerSizes);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseEvidenceLock2"/> class.
        /// </summary>
        /// <param name="databaseOperationType">Type of the database operation.</param>
        /// <param name="status">The status.</param>
        /// <param name="message">The message.</param>
        /// <param name="failedDevices">The failed devices.</param>
        /// <param name="errorCode">The error code.</param>
        public ResponseEvidenceLock2(OperationType databaseOperationType, EvidenceLockResponseStatus status,
                                     string message, string[] failedDevices, EvidenceLockResponseCode errorCode)
            : this(databaseOperationType, status, message, failedDevices, errorCode, Enumerable.Empty<StickerSize>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseEvidenceLock2"/> class.
        /// </summary>
        /// <param name="databaseOperationType">Type of the database operation.</param>
        /// <param name="status">The status.</param>
        /// <param name="message">The message.</param>
        /// <param name="failedDevices">The failed devices.</param>
        /// <param name="errorCode">The error code.</param>
        public ResponseEvidenceLock2(OperationType databaseOperationType, EvidenceLockResponseStatus status,
                                     string message, string[] failedDevices, EvidenceLockResponseCode errorCode, IEnumerable<StickerSize> stickerSizes)
        {
            OperationType = databaseOperationType;
            Status = status;
            Message = message;
            // Always a new dictionary, so a null or empty device array gives an empty
            // FailedDevices and never null.
            FailedDevices = new Dictionary<string, EvidenceLockResponseCode>();
            if (failedDevices != null)
            {
                foreach (var failedDevice in failedDevices)
                {
                    // Assigning through the indexer means a device listed twice keeps one entry
                    // instead of throwing. Every device gets the same error code.
                    FailedDevices[failedDevice] = errorCode;
                }
            }
            StickerSizes = new StickerSizeCollection();
            StickerSizes.AddRange(stickerSizes);
        }

        /// <summary>
        /// Adds the device.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="errorCode">The error code.</param>
        /// <summary>
        /// The devices that the lock was applied on, with the generation of their new sticker.
        /// </summary>
        [DataMember]
        public Dictionary<string, long> SucceededDevices { get; private set; } = new Dictionary<string, long>();

        public void AddSucceededDevice(Guid deviceId, long generationId)
        {
            SucceededDevices[deviceId.ToString()] = generationId;
        }

        public void AddFailedDevice(string id, EvidenceLockResponseCode errorCode)
        {
            // Setting a device that is already listed replaces its code. Status becomes
            // FailedDevices even if it was set to something else before, so one failure is enough
            // to change the overall result.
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
            // Uses the invariant culture so the text does not depend on the machine's locale.
            // Failed devices and sticker sizes are not included.
            return String.Format(CultureInfo.InvariantCulture, "{0} ({1} - {2}) Message: '{3}'", GetType().Name, OperationType, Status, Message);
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // The null check comes before dispatch, so a null visitor throws ArgumentNullException
            // here rather than a NullReferenceException.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            // Passing this picks the Visit overload for ResponseEvidenceLock2.
            visitor.Visit(this);
        }
    }
}
