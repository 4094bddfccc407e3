/*
 * Asks whether the given users may act with parameters T, answering with one of the
 * AuthorizationType outcomes.
 */
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.Services.Security.Data;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Interfaces
{
    /// <summary>
    /// T is contravariant, so a checker for a base parameter type also serves derived parameter
    /// types.
    /// </summary>
    public interface IAuthorizable<in T>
    {
        Task<AuthorizationType> IsAuthorized(IServiceContainer serviceContainer, UserId[] userIds, T parameters);
    }
}
