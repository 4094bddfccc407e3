/*
 * Response model that carries two integer error codes and a required message. Both codes default
 * to 0.
 */
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class ErrorResponseModel : ResponseModel
    {
        public int ErrorCode { get; set; }
        public int SubErrorCode { get; set; }
        [Required]
        public string Message { get; set; }
    }
}
