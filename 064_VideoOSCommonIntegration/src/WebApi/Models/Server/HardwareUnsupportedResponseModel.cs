/*
 * Reports unsupported hardware by product name, version and error code; Required rejects null or
 * empty strings, but on the int code it can never fail.
 */
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class HardwareUnsupportedResponseModel : ResponseModel
    {
        [Required]
        public string ProductName { get; set; }
        [Required]
        public string ProductVersion { get; set; }
        [Required]
        public int ErrorCode { get; set; }
    }
}
