/*
 * Service that checks whether the given users are authorized for an object identified by kind and
 * id.
 */
using System;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.Services.Security.Data;

namespace VideoOS.EventServer.GisMap.Services.Security
{
    public interface IAuthorization : IService
    {
        Task<AuthorizationType> CheckAuthorization(UserId[] userIds, Guid kind, Guid id);
    }
}
