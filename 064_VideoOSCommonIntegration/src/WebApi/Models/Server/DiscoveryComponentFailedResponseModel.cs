/*
 * Adds nothing to ResponseModel, so only its type tells it apart.
 */
namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class DiscoveryComponentFailedResponseModel : ResponseModel
    {
    }
}
