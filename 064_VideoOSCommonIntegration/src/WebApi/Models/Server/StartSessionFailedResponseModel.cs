/*
 * Response model that adds nothing to the inherited token.
 */
namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class StartSessionFailedResponseModel : ResponseModel
    {
    }
}
