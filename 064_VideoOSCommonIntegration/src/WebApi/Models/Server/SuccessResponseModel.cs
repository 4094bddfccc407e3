/*
 * Adds nothing to ResponseModel; only its type signals success.
 */
namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class SuccessResponseModel : ResponseModel
    {
    }
}
