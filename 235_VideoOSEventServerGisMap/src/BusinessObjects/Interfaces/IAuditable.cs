/*
 * Lets an object write its own audit entries for an action and a set of users, with type-specific
 * extra parameters such as the previous state.
 */
using VideoOS.EventServer.GisMap.BusinessObjects.Logger;
using VideoOS.EventServer.GisMap.Interface.Data;
using System.Threading.Tasks;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Interfaces
{
    public interface IAuditable<T>
    {
        Task AuditLogAsync(IServiceContainer serviceContainer, UserId[] userIds, AuditAction auditAction, T parameters);
    }
}
