using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Components.EvidenceLock
{
    /// <summary>
    /// A class defining the operation process parameters for the CreateMarkedData operation.
    /// </summary>
    public class CreateProcessParams : ProcessParams
    {
        /// <summary>
        /// Creates a new instance of the <see cref="CreateProcessParams" /> class.
        /// </summary>
        /// <param name="headline">The headline of the MarkedData.</param>
        /// <param name="description">The description of the MarkedData.</param>
        /// <param name="timeStart">The start time (in UTC) of the <see cref="MarkedData"/>.</param>
        /// <param name="timeEnd">The end time (in UTC) of the <see cref="MarkedData"/>.</param>
        /// <param name="retentionExpire">The retention time (in UTC) of the <see cref="MarkedData"/>.</param>
        /// <param name="retentionOption">The <see cref="RetentionOption"/> of the <see cref="MarkedData"/>.</param>
        /// <param name="deviceIds">The <see cref="Guid"/>s of the devices this <see cref="MarkedData"/> will apply to.</param>
        internal CreateProcessParams(
            string headline,
            string description,
            DateTime timeStart,
            DateTime timeEnd,
            DateTime retentionExpire,
            RetentionOption retentionOption,
            IEnumerable<Guid> deviceIds)
        {
            // Values are stored unchanged. The order of TimeStart and TimeEnd and the UTC kind of
            // the three times are taken as the caller supplies them.
            Headline = headline;
            Description = description;
            TimeStart = timeStart;
            TimeEnd = timeEnd;
            RetentionExpire = retentionExpire;
            RetentionOption = retentionOption;
            // The ids are copied into a new list here, so a lazy query is evaluated once and later
            // changes to the caller's sequence do not show through. A null sequence throws
            // ArgumentNullException.
            DeviceIds = new ReadOnlyCollection<Guid>(deviceIds.ToList());
        }

        /// <summary>
        /// Gets the headline of the MarkedData.
        /// </summary>
        public string Headline { get; private set; }

        /// <summary>
        /// Gets the description of the MarkedData.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the start time (in UTC) of the <see cref="MarkedData"/>.
        /// </summary>
        public DateTime TimeStart { get; private set; }

        /// <summary>
        /// Gets the end time (in UTC) of the <see cref="MarkedData"/>.
        /// </summary>
        public DateTime TimeEnd { get; private set; }

        /// <summary>
        /// Gets the retention time (in UTC) of the <see cref="MarkedData"/>.
        /// </summary>
        public DateTime RetentionExpire { get; private set; }

        /// <summary>
        /// Gets the <see cref="RetentionOption"/> of the <see cref="MarkedData"/>.
        /// </summary>
        public RetentionOption RetentionOption { get; private set; }

        /// <summary>
        /// Gets the <see cref="Guid"/>s of the devices this <see cref="MarkedData"/> will apply to.
        /// </summary>
        public IEnumerable<Guid> DeviceIds { get; private set; }

        /// <summary>
        /// Gets the <see cref="OperationType"/> to which these <see cref="ProcessParams"/> are related.
        /// </summary>
        public override OperationType OperationType
        {
            // Fixed for this type, so code can branch on OperationType without a type check.
            get { return OperationType.Create; }
        }
    }
}
