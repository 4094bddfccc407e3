/*
 * Parameter objects that describe an evidence lock operation. An abstract base exposes the
 * operation type, and the create and delete subclasses carry the data each operation needs. The
 * constructors are internal, and every property has a private setter that is assigned only in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    // Base class for evidence lock oeration processing
    public abstract class ProcessParams
    {
        /// <summary>
        /// Each subclass returns a fixed value: Create or Delete.
        /// </summary>
        public abstract OperationType OperationType { get; }
    }

    // Class of create process parameters, sent to the evidence lock process manager for execution
    public class CreateProcessParams : ProcessParams
    {
        internal CreateProcessParams(string headline, string description, DateTime timeStart, DateTime timeEnd, DateTime retentionExpire, RetentionOption retentionOption, IEnumerable<Guid> deviceIds)
        {
            Headline = headline;
            Description = description;
            TimeStart = timeStart;
            TimeEnd = timeEnd;
            RetentionExpire = retentionExpire;
            RetentionOption = retentionOption;
            // ToList copies the ids once, so later changes to the caller's sequence, or re-running
            // a lazy query, do not change the stored list. A null sequence throws here.
            DeviceIds = new ReadOnlyCollection<Guid>(deviceIds.ToList());
        }

        public string Headline { get; private set; }
        public string Description { get; private set; }
        public DateTime TimeStart { get; private set; }
        public DateTime TimeEnd { get; private set; }
        public DateTime RetentionExpire { get; private set; }
        public RetentionOption RetentionOption { get; private set; }
        public IEnumerable<Guid> DeviceIds { get; private set; }

        public override OperationType OperationType => OperationType.Create;
    }

    // Class of delete process parameters sent to the evidence lock process manager for execution
    public class DeleteProcessParams : ProcessParams
    {
        internal DeleteProcessParams(IEnumerable<MarkedData> markedDataRecords)
        {
            // Unlike DeviceIds, the records sequence is stored as passed, without copying.
            MarkedDataRecords = markedDataRecords;
        }

        public IEnumerable<MarkedData> MarkedDataRecords { get; private set; }

        public override OperationType OperationType => OperationType.Delete;
    }
}
