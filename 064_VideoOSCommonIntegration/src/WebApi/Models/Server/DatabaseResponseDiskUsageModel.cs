/*
 * Wraps one disk usage DTO; the Required attribute makes validation fail when that DTO is null.
 */
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class DatabaseResponseDiskUsageModel : ResponseModel
    {
        [Required]
        public DatabaseResponseDiskUsageDto DatabaseResponseDiskUsage { get; set; }
    }
}
