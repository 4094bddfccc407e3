using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    /// <summary>
    /// Model used for the EvidenceLockOpertion command.
    /// </summary>
    public class EvidenceLockOperationModel : CommandModelBase
    {
        /// <summary>
        /// Gets or sets the Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the new sticker id.
        /// </summary>
        public string NewStickerId { get; set; }

        /// <summary>
        /// Gets or sets the devices for which this instance should apply to.
        /// </summary>
        public IEnumerable<string> DeviceIds { get; set; }

        /// <summary>
        /// Gets or sets the reference Id for the sticker. E.g. a claim id.
        /// </summary>
        public string ReferenceId { get; set; }

        /// <summary>
        /// Gets or sets the header text.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        public System.DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or setst the end time.
        /// </summary>
        public System.DateTime EndTime { get; set; }

        /// <summary>
        /// Gets or sets the expiry date.
        /// </summary>
        public System.DateTime ExpiryDate { get; set; }

        /// <summary>
        /// Gets or sets the group this sticker belongs to.
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// Gets or sets the name of the creator of this instance.
        /// </summary>
        public string AddedBy { get; set; }

        /// <summary>
        /// The action type
        /// </summary>
        /// <example>AddSticker</example>
        public EvidenceLockActionDto EvidenceLockAction { get; set; }
    }
}
