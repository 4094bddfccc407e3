/*
 * Authorization that grants everything: both overloads answer Allowed whatever the user, type or
 * forceCheck, and the cache and close calls do nothing.
 */
using System;
using System.Linq;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Security;
using VideoOS.Event.Server.Security;

namespace VideoOS.EventServer.Security.Authorization
{
    public class DefaultItemAuthorization : IItemAuthorization
    {
        public void Close()
        {
        }

        public AuthorizationType CheckAuthorization(IUser user, Guid type, string id, bool forceCheck)
        {
            return AuthorizationType.Allowed;
        }

        public AuthorizationType[] CheckAuthorization(IUser user, Guid[] types, string[] ids, bool forceCheck)
        {
            // Returns one Allowed per id, so the output length matches ids; a null ids makes
            // ToList throw ArgumentNullException.
            return ids.ToList().ConvertAll(x => AuthorizationType.Allowed).ToArray();
        }

        public void FetchCache(IUser user)
        {
        }

        public void ClearCache(IUser user)
        {
        }
    }
}
