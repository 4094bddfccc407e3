using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// The AddBookmarkCommand class encapsulates the data relevant to a AddBookmark command
    /// </summary>
    [Serializable]
    [DataContract]
    public class AddBookmarkCommand : CommonCommandBase
    {
        /// <summary>
        /// Gets or sets the device id's associated with the bookmark.
        /// </summary>
        [DataMember]
        public Guid[] DeviceIds { get; private set; }

        /// <summary>
        /// Gets or sets the bookmark message subject.
        /// </summary>
        [DataMember]
        public string Header { get; private set; }

        /// <summary>
        /// Gets or sets the bookmark message body.
        /// </summary>
        [DataMember]
        public string Description { get; private set; }

        /// <summary>
        /// Gets or sets the trigger time.
        /// </summary>
        [DataMember]
        public DateTime TimeTrigged { get; private set; }

        /// <summary>
        /// Gets or sets the time before trigger to protect footage.
        /// </summary>
        [DataMember]
        public TimeSpan TimeBefore { get; private set; }

        /// <summary>
        /// Gets or sets the time after trigger to protect footage.
        /// </summary>
        [DataMember]
        public TimeSpan TimeAfter { get; private set; }

        /// <summary>
        /// Initializes a new instance of the AddBookmarkCommand class.
        /// </summary>
        /// <param name="deviceIds">The device Id's associated with the bookmark.</param>
        /// <param name="header">The bookmark header or title.</param>
        /// <param name="description">Additional bookmark information.</param>
        /// <param name="timeTrigged">The time of the bookmark event.</param>
        /// <param name="timeBefore">Protects media presentation before the specified time before timeTrigged.</param>
        /// <param name="timeAfter">Protects media presentation after the specified time after timeTrigged.  The system export feature, will export media presentation for the time range timeTrigged-timeBefore to timeTrigged+timeAfter.</param>
        public AddBookmarkCommand(Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter)
        {
            // The array reference is kept without a copy, so changes to the caller's array show
            // here.
            DeviceIds = deviceIds;
            Header = header;
            Description = description;
            // The protected span is TimeTrigged minus TimeBefore to TimeTrigged plus TimeAfter;
            // for 12:00 with 5 and 10 minutes that is 11:55 to 12:10.
            TimeTrigged = timeTrigged;
            // Neither span is checked for sign, so a negative TimeBefore or TimeAfter shrinks the
            // range.
            TimeBefore = timeBefore;
            TimeAfter = timeAfter;
        }

        /// <summary>
        /// Accepts a command visitor by invoking its Visit method.
        /// </summary>
        /// <param name="visitor">The command visitor accepting the command.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            // Null visitors are rejected before dispatch so the failure names the argument.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts a command visitor by invoking its Visit method.
        /// </summary>
        /// <param name="visitor">The command visitor accepting the command.</param>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // In an async method this exception is delivered through the returned task rather than
            // thrown synchronously.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            await visitor.Visit(this);
        }
    }
}
