/*
 * Adds nothing to ResponseModel; only its type conveys the outcome.
 */
namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class HardwareAlreadyAddedResponseModel : ResponseModel
    {
    }
}
