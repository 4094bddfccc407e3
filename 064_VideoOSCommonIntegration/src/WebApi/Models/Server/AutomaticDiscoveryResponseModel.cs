using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Utilities.Validation;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    /// <summary>
    /// Response to automatic discovery command.
    /// </summary>
    public class AutomaticDiscoveryResponseModel : ResponseModel
    {
        /// <summary>
        /// Gets or sets the list of <see cref="AutomaticScanResultDto"/> items.
        /// </summary>
        [Required]
        public IEnumerable<AutomaticScanResultDto> DiscoveredDevices { get; set; }
    }
}
