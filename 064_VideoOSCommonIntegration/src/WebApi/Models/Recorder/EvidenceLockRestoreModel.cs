using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    /// <summary>
    /// Model used for the RestoreEvidenceLock command.
    /// </summary>
    public class EvidenceLockRestoreModel : CommandModelBase
    {
        /// <summary>
        /// Gets or sets the evidence locks to restore.
        /// </summary>
        [Required]
        public IEnumerable<EvidenceLockRestoreDataDto> EvidenceLocks { get; set; }
    }
}
