using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// The SequenceDataSource class is used for requesting sequence information from a Camera. 
    /// <seealso cref="DataSource"/>
    /// </summary>
    public class SequenceDataSource : DataSource
    {
        /// <summary>
        /// The kinds this source accepts. A HashSet makes the constructor check a single lookup.
        /// </summary>
        private static readonly ISet<Guid> SupportedKinds = new HashSet<Guid>
        {
            Kind.Camera,
            Kind.Metadata,
            Kind.Microphone,
            Kind.Speaker
        };

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="item">Item of the camera to use with this SequenceDataSource</param>
        public SequenceDataSource(Item item) : base(item)
        {
            // The base constructor has already received item by this point. This check gives the
            // error for a null item.
            if (item == null)
            {
                throw new DRARIVELException("SequenceDataSource: item parameter cannot be null");
            }
            if (!SupportedKinds.Contains(item.FQID.Kind))
            {
                throw new ImplementationDRARIVELException("Item kind not supported by SequenceDataSource");
            }
        }

        /// <summary>
        /// Return list of available types of sequences for this camera.
        /// The "Recording" type can be used when calling the GetData(datetime,...), in addition to the other types of sequences.
        /// </summary>
        /// <returns>List of DataType items with sequence available</returns>
        public override List<DataType> GetTypes()
        {
            // Converts the server's sequence types into DataType. Only Id and Name are kept.
            return InternalCommandService.Instance.SequencesGetTypes(Item.FQID).Select((sequenceType) => { return new DataType() { Id = sequenceType.Id, Name = sequenceType.Name }; }).ToList();
        }

        /// <summary>
        /// Get sequences from the camera, at or around the supplied DateTime with the sequenceTypeGuid DataType GUID
        /// SourceDataType contains the EventSequence value with the start and end time of the sequence.
        /// 
        /// The time interval is determined from maxTimeBefore, maxCountBefore, maxTimeAfter and maxCountAfter. 
        /// The method will not return more items than the sum of maxCountBefore and maxCountAfter, and
        /// will not with any item failing for the time intervals.
        /// 
        /// </summary>
        /// <param name="dateTime">DateTime to use for requesting data.</param>
        /// <param name="maxTimeBefore">TimeSpan of the time interval, measured from dateTime, earlier in time.</param>
        /// <param name="maxCountBefore">Maximum number of valid SourceData items to be returned in returned list, earlier in time.</param>
        /// <param name="maxTimeAfter">TimeSpan of the time interval, measured from dateTime, later in time.</param>
        /// <param name="maxCountAfter">Maximum number of valid SourceData items to be returned in returned list, later in time.</param>
        /// <returns>List with sequences data objects. The list will be empty in case no data is available.</returns>
        public override List<object> GetData(DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            // Without an explicit type, recording sequences are asked for.
            return GetData(dateTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, DataType.SequenceTypeGuids.RecordingSequence);
        }

        /// <summary>
        /// Get sequences from the camera, at or around the supplied DateTime with the sequenceTypeGuid DataType GUID
        /// SourceDataType contains the EventSequence value with the start and end time of the sequence.
        /// 
        /// The time interval is determined from maxTimeBefore, maxCountBefore, maxTimeAfter and maxCountAfter. 
        /// The method will not return more items than the sum of maxCountBefore and maxCountAfter, and
        /// will not with any item failing for the time intervals.
        /// 
        /// </summary>
        /// <param name="dateTime">DateTime to use for requesting data.</param>
        /// <param name="maxTimeBefore">TimeSpan of the time interval, measured from dateTime, earlier in time.</param>
        /// <param name="maxCountBefore">Maximum number of valid SourceData items to be returned in returned list, earlier in time.</param>
        /// <param name="maxTimeAfter">TimeSpan of the time interval, measured from dateTime, later in time.</param>
        /// <param name="maxCountAfter">Maximum number of valid SourceData items to be returned in returned list, later in time.</param>
        /// <param name="sequenceTypeGuid">Sequence type as a GUID from the list of types.</param>
        /// <returns>List with SequenceData objects. The list will be empty in case no data is available.</returns>
        public override List<object> GetData(DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, Guid sequenceTypeGuid)
        {
            var sequenceEntries = InternalCommandService.Instance.SequencesGetAroundWithSpan(Item.FQID, sequenceTypeGuid,
                dateTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);

            // ReSharper disable once RedundantEnumerableCastCall
            return ConvertSequenceEntriesToSequenceData(sequenceEntries).Cast<object>().ToList();
        }

        /// <summary>
        /// Get async sequences from the camera, at or around the supplied DateTime with the RecordingSequence
        /// SourceDataType contains the EventSequence value with the start and end time of the sequence.
        /// 
        /// The time interval is determined from maxTimeBefore, maxCountBefore, maxTimeAfter and maxCountAfter. 
        /// The method will not return more items than the sum of maxCountBefore and maxCountAfter, and
        /// will not with any item failing for the time intervals.
        /// 
        /// </summary>
        /// <param name="asyncState">State to be sent back to the caller via the resultCallbackHandler and the state parameter</param>
        /// <param name="dateTime">DateTime to use for requesting data.</param>
        /// <param name="maxTimeBefore">TimeSpan of the time interval, measured from dateTime, earlier in time.</param>
        /// <param name="maxCountBefore">Maximum number of valid SourceData items to be returned in returned list, earlier in time.</param>
        /// <param name="maxTimeAfter">TimeSpan of the time interval, measured from dateTime, later in time.</param>
        /// <param name="maxCountAfter">Maximum number of valid SourceData items to be returned in returned list, later in time.</param>
        /// <param name="resultCallbackHandler">The result delegate which returns the result from the async request</param>
        public override void GetDataAsync(object asyncState, DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, AsyncCallbackHandler resultCallbackHandler)
        {
            // Wraps the caller's state and callback so that AsyncResultHandler can convert the
            // entries before passing them on.
            InternalCommandService.Instance.AsyncSequencesGetAroundWithSpan(Item.FQID,
                new AsyncState {CallerAsyncState = asyncState, CallerCallbackHandler = resultCallbackHandler},
                DataType.SequenceTypeGuids.RecordingSequence,
                dateTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, AsyncResultHandler);
        }

        /// <summary>
        /// Get async sequences from the camera, at or around the supplied DateTime with the sequenceTypeGuid DataType GUID
        /// GetDataType contains the EventSequence value with the start and end time of the sequence.
        /// 
        /// The time interval is determined from maxTimeBefore, maxCountBefore, maxTimeAfter and maxCountAfter. 
        /// The method will not return more items than the sum of maxCountBefore and maxCountAfter, and
        /// will not with any item failing for the time intervals.
        /// 
        /// </summary>
        /// <param name="asyncState">State to be sent back to the caller via the resultCallbackHandler and the state parameter</param>
        /// <param name="dateTime">DateTime to use for requesting data.</param>
        /// <param name="maxTimeBefore">TimeSpan of the time interval, measured from dateTime, earlier in time.</param>
        /// <param name="maxCountBefore">Maximum number of valid SequenceData items to be returned in returned list, earlier in time.</param>
        /// <param name="maxTimeAfter">TimeSpan of the time interval, measured from dateTime, later in time.</param>
        /// <param name="maxCountAfter">Maximum number of valid SequenceData items to be returned in returned list, later in time.</param>
        /// <param name="typeOfData">Sequence type as a GUID from the list of types.</param>
        /// <param name="resultCallbackHandler">The result delegate which returns the result from the async request</param>
        public override void GetDataAsync(object asyncState, DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, Guid typeOfData, AsyncCallbackHandler resultCallbackHandler)
        {
            InternalCommandService.Instance.AsyncSequencesGetAroundWithSpan(Item.FQID,
                new AsyncState {CallerAsyncState = asyncState, CallerCallbackHandler = resultCallbackHandler}, typeOfData,
                dateTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, AsyncResultHandler);
        }

        /// <summary>
        /// A result that is not a SequenceEntry array is dropped, and the caller's callback is then
        /// never invoked.
        /// </summary>
        private void AsyncResultHandler(object result, object state)
        {
            var rs = result as SequenceEntry[];
            if (rs == null)
                return;
            // The converted entries are handed to the caller as an array, unlike GetData, which
            // returns a List<object>.
            var seq = ConvertSequenceEntriesToSequenceData(rs).ToArray();
            ((AsyncState) state).CallerCallbackHandler(seq, ((AsyncState) state).CallerAsyncState);
        }

        /// <summary>
        /// Send dynamic commands to the Camera.
        /// 
        /// See PRIBEZO documentation for a list of the commands supported by the servers.
        /// </summary>
        /// <param name="objectData">The object data switch to use for selecting the object to use.</param>
        /// <param name="command">The command string to use as one of the dynamic commands.</param>
        /// <param name="args">The argument string to use as parameters relating to the command string.</param>
        /// <returns>As of 7.0, always returns "Not Supported"</returns>
        public override string Command(object objectData, string command, string[] args)
        {
            return "Not Supported";
        }

        /// <summary>
        /// Builds one SequenceData per entry. Each gets a fresh random event ID, so IDs differ on
        /// every call even for the same sequence. The header timestamp is the trigger time, and the
        /// sequence covers begin to end.
        /// </summary>
        private IEnumerable<SequenceData> ConvertSequenceEntriesToSequenceData(IEnumerable<SequenceEntry> seqs)
        {
            return seqs.Select((se) => { return new {se, eventSource = new EventSource() { FQID = Item.FQID, Name = Item.Name }}; })
                .Select((a) => { return new {a, eventHeader = new EventHeader() {Class = "Sequence", Timestamp = a.se.TimeTriggedField, ID = Guid.NewGuid(), Name = Item.Name, Source = a.eventSource}}; })
                .Select((a) => { return new {a, eventSequence = new EventSequence() {StartDateTime=a.a.se.TimeBeginField, EndDateTime = a.a.se.TimeEndField}}; })
                .Select((a) => {return new SequenceData {EventHeader = a.a.eventHeader, EventSequence = a.eventSequence};});
        }
    }

    /// <summary>
    /// SequenceData class holds the properties of a single sequence data item.
    /// <seealso cref="EventSequence"/>
    /// </summary>
    public class SequenceData : EventData
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SequenceData()
        {
        }
    }
}
