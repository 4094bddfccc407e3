/*
 * Response model that carries one bool result with the inherited token.
 */
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class BoolResponseModel : ResponseModel
    {
        [Required]
        public bool Value { get; set; }
    }
}
