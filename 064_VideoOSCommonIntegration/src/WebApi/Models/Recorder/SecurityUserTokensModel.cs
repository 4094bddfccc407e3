/*
 * Request model that carries one required security token collection alongside the inherited call
 * context and token.
 */
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public sealed class SecurityUserTokensModel : CommandModelBase
    {
        [Required]
        public SecurityTokenCollectionDto2 SecurityTokensDto { get; set; }
    }
}
