/*
 * Response model that adds nothing to PtzSessionResponseModel.
 */
namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class PtzReserveSessionResponseModel : PtzSessionResponseModel
    {
    }
}
