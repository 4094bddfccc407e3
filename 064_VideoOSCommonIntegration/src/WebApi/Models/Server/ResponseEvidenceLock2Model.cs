using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    /// <summary>
    /// Response model for the EvidenceLock2Response response
    /// </summary>
    public class ResponseEvidenceLock2Model : ResponseModel
    {
        /// <summary>
        /// Gets or sets the operation type.
        /// </summary>
        [Required]
        public EvidenceLockActionDto OperationType { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        public EvidenceLockResponseStatusDto Status { get; set; }

        /// <summary>
        /// Gets or sets the message describing the status. This is mostly error messages.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Contains an overview of which devices that failed, and what the failure was.
        /// </summary>
        public Dictionary<string, EvidenceLockResponseCodeDto> FailedDevices { get; set; }

        /// <summary>
        /// Contains information about the used disk space for each device.
        /// Must be ignored on restore.
        /// </summary>
        public IEnumerable<StickerSizeDto> StickerSizes { get; set; }
    }
}
