/*
 * Collects the inputs for updating an existing evidence lock. It holds the original marked data
 * together with the new headline, description, time span, retention expiry, retention option and
 * device ids. Every value is fixed at construction, and the operation type is always Update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    public class UpdateProcessParams : ProcessParams
    {
        /// <summary>
        /// The constructor is internal, so only code in this assembly can build these parameters.
        /// </summary>
        internal UpdateProcessParams(MarkedData originalMarkedData, string headline, string description, DateTime timeStart, DateTime timeEnd, DateTime retentionExpire, RetentionOption retentionOption, IEnumerable<Guid> deviceIds)
        {
            OriginalMarkedData = originalMarkedData;
            Headline = headline;
            Description = description;
            TimeStart = timeStart;
            TimeEnd = timeEnd;
            RetentionExpire = retentionExpire;
            RetentionOption = retentionOption;
            // ToList takes a snapshot of the device ids, so later changes to the caller's sequence
            // are not seen. The property then exposes them as a read-only collection.
            DeviceIds = new ReadOnlyCollection<Guid>(deviceIds.ToList());
        }

        public MarkedData OriginalMarkedData { get; private set; }
        public string Headline { get; private set; }
        public string Description { get; private set; }
        public DateTime TimeStart { get; private set; }
        public DateTime TimeEnd { get; private set; }
        public DateTime RetentionExpire { get; private set; }
        public RetentionOption RetentionOption { get; private set; }
        public override OperationType OperationType => OperationType.Update;
        public IEnumerable<Guid> DeviceIds { get; private set; }
    }
}
