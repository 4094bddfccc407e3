/*
 * ValidateUser takes no arguments and yields a UserId array.
 */
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.Interface.Data;

namespace VideoOS.EventServer.GisMap.Services.Security
{
    public interface IUserValidator
    {
        Task<UserId[]> ValidateUser();
    }
}
