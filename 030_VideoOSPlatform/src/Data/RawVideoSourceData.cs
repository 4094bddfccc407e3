using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// RawVideoSourceData class specifies the properties of a single raw data item.
    /// <seealso cref="RawVideoSourceDataList"/>
    /// </summary>
    public class RawVideoSourceData
    {
        /// <summary>
        /// Raw data
        /// </summary>
        public virtual byte[] Content { get; set; }

        /// <summary>
        /// DateTime of when the raw data was captured
        /// </summary>
        public DateTime DateTime;

        /// <summary>
        /// Status bit that tells wheter there is a next RawVideoSourceData match stored in the recording server.
        /// </summary>
        public bool IsNextAvailable;

        /// <summary>
        /// The DateTime of the next match stored in the recording server.
        /// </summary>
        public DateTime NextDateTime;

        /// <summary>
        /// Status bit that tells whether there is a previous RawVideoSourceData match stored in the recording server.
        /// </summary>
        public bool IsPreviousAvailable;

        /// <summary>
        /// The DateTime of the previous match stored in the recording server.
        /// </summary>
        public DateTime PreviousDateTime;

        /// <summary>
        /// Additional information about the privacy mask applied to the image (if any).
        /// </summary>
        public virtual string PrivacyMask { get; set; }

        /// <summary>
        /// Status bit that tells whether motion is present in this data.
        /// </summary>
        public virtual bool HasMotion { get; set; }

        /// <summary>
        /// Only available when the received media contains metadata received from the driver.
        /// 
        /// This is a number from zero to 4.294.967.296, which represents the index in the sequence of data from the device,
        /// and which can be used by an application to detect if data is missing from the sequence. Typically, 
        /// such missing data can occur when a central unit has very limited memory or limited processor power.
        /// 
        /// When the number reaches 4.294.967.296, the number will start over from zero.
        /// </summary>
        public virtual long SequenceNumber { get; set; }
    }

    /// <summary>
    /// SourceDataOnRawDataProxy class specifies the properties of a single raw source data item.
    /// <seealso cref="ISourceData"/>
    /// </summary>
    public class SourceDataOnRawDataProxy : ISourceData
    {
        /// <summary>
        /// The proxy stores no state of its own. Every property reads and writes the wrapped
        /// instance, so changes show up in the original RawVideoSourceData.
        /// </summary>
        private readonly RawVideoSourceData _rawData;

        /// <summary>
        /// Construct a SourceDataOnRawDataProxy from a RawVideoSourceData class.
        /// </summary>
        /// <param name="rawData">The RawVideoSourceData instance.</param>
        public SourceDataOnRawDataProxy(RawVideoSourceData rawData)
        {
            // A null rawData is not checked here. It fails only on the first property access.
            _rawData = rawData;
        }

        /// <summary>
        /// The underlying RawVideoSourceData instance.
        /// </summary>
        protected RawVideoSourceData RawVideoSourceData => _rawData;

        /// <summary>
        /// DateTime of when the raw data was captured
        /// </summary>
        public DateTime DateTime
        {
            // DateTime is a field on the wrapped class, so the property passes the value straight
            // through.
            get { return _rawData.DateTime; }
            set { _rawData.DateTime = value; }
        }

        /// <summary>
        /// Status bit that tells wheter there is a next SourceData match stored in the source server.
        /// </summary>
        public bool IsNextAvailable
        {
            get { return _rawData.IsNextAvailable; }
            set { _rawData.IsNextAvailable = value; }
        }

        /// <summary>
        /// The DateTime of the next match stored in the source server. The time difference between IsNextAvailable and
        /// the day and time of NextDateTime is the time difference from the current SourceData instance.
        /// </summary>
        public DateTime NextDateTime
        {
            get { return _rawData.NextDateTime; }
            set { _rawData.NextDateTime = value; }
        }

        /// <summary>
        /// Status bit that tells whether there is a previous SourceData match stored in the source server.
        /// </summary>
        public bool IsPreviousAvailable
        {
            get { return _rawData.IsPreviousAvailable; }
            set { _rawData.IsPreviousAvailable = value; }
        }

        /// <summary>
        /// The DateTime of the previous match stored in the source server.  The time difference between IsPreviousAvailable and
        /// the day and time of PreviousDateTime is the time difference from the current SourceData instance.
        /// </summary>
        public DateTime PreviousDateTime
        {
            get { return _rawData.PreviousDateTime; }
            set { _rawData.PreviousDateTime = value; }
        }
    }

    /// <summary>
    /// RawVideoSourceDataList class specifies the properties of a list of raw source data elements, and meta properties related
    /// to this kind of data list.
    /// <seealso cref="RawVideoSourceData"/>
    /// </summary>
    public class RawVideoSourceDataList : IDisposable
    {
        /// <summary>
        /// The list of data
        /// </summary>
        public List<RawVideoSourceData> List;

        /// <summary>
        /// A signature, if requested, that validates the snipped of image data.
        /// </summary>
        public virtual byte[] Signature { get; set; }

        /// <summary>
        /// Internal value and not important for SDK usage.
        /// </summary>
        public IDisposable ObjectToDispose { get; set; }

        /// <summary>
        /// Internal method and not important for SDK usage.
        /// </summary>
        /// <param name="native"></param>
        public void Dispose(bool native)
        {
            // Releases the attached native resource at most once. Clearing the reference makes a
            // repeated Dispose do nothing.
            if (ObjectToDispose != null)
            {
                // The native flag is not used. Both Dispose overloads do the same work.
                ObjectToDispose.Dispose();
                ObjectToDispose = null;
            }
        }

        /// <summary>
        /// Internal method and not important for SDK usage.
        /// </summary>
        public void Dispose()
        {
            // There is no finalizer, so ObjectToDispose is released only if the caller disposes
            // the list.
            Dispose(true);
        }

        /// <summary>
        /// Implicit conversion operator normally used internally, where a RawVideoSourceDataList instance is converted to a RawVideoSourceData instance.
        /// </summary>
        /// <param name="dataList">The RawVideoSourceDataList instance to convert.</param>
        /// <returns>A RawVideoSourceData instance or null if no RawVideoSourceData element is contained in the dataList instance.</returns>
        public static implicit operator RawVideoSourceData(RawVideoSourceDataList dataList)
        {
            // Returns the last element, which is the newest in time order. A null list, a null
            // List or an empty List all give null.
            if (dataList != null && dataList.List != null && dataList.List.Any())
                return dataList.List.Last();
            return null;
        }

        /// <summary>
        /// Explicit conversion operator for transforming the last RawVideoSourceData element in the list into a RawVideoSourceData instance.
        /// </summary>
        /// <returns>A RawVideoSourceData instance or null if no RawVideoSourceData element is contained in the RawVideoSourceDataList instance.</returns>
        public RawVideoSourceData ToRawVideoSourceData()
        {
            // Goes through the implicit operator above, so an empty list returns null.
            return this;
        }
    }
}
