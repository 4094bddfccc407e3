/*
 * Error response carrying a numeric code and an internal message, both marked Required.
 */
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class HardwareSetupErrorResponseModel : ResponseModel
    {
        /// <summary>
        /// Required on a non-nullable int never fails, because the property always holds a value.
        /// </summary>
        [Required]
        public int ErrorCode { get; set; }
        [Required]
        public string ErrorMessageInternal { get; set; }
    }
}
