/*
 * Reads and changes state groups by handing each call to a state group component, which the method
 * creates from the request context and disposes when done. Reads carry no extra check here.
 * Create, update and delete first require the caller to be an administrator and throw
 * UnauthorizedAccessException otherwise. The private constructor leaves only the static methods.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Server.DataLayer;

namespace VideoOS.Management.Server.BusinessObjects.EventTypes
{
    public sealed class StateGroup
    {
        private StateGroup() { }

        internal static IEnumerable<StateGroupInfo> GetAllStateGroups(IGeminiRequestContext requestContext)
        {
            using (IStateGroupComponent stateGroupComponent = requestContext.CreateStateGroupComponent())
            {
                return stateGroupComponent.QueryStateGroups();
            }
        }

        internal static StateGroupInfo GetStateGroupInfo(IGeminiRequestContext requestContext, Guid stateGroupId)
        {
            using (IStateGroupComponent stateGroupComponent = requestContext.CreateStateGroupComponent())
            {
                return stateGroupComponent.QueryStateGroup(stateGroupId);
            }
        }

        /// <summary>
        /// The administrator check runs before the component is created, so a refused caller never
        /// opens one and nothing is written.
        /// </summary>
        internal static void CreateStateGroupInfo(IGeminiRequestContext requestContext, StateGroupInfo stateGroupInfo)
        {
            if (!requestContext.GetSecurityManagerService().IsAdministrator(requestContext))
            {
                throw new UnauthorizedAccessException();
            }
            using (IStateGroupComponent stateGroupComponent = requestContext.CreateStateGroupComponent())
            {
                stateGroupComponent.CreateStateGroup(stateGroupInfo);
            }
        }

        internal static void UpdateStateGroupInfo(IGeminiRequestContext requestContext, StateGroupInfo stateGroupInfo)
        {
            if (!requestContext.GetSecurityManagerService().IsAdministrator(requestContext))
            {
                throw new UnauthorizedAccessException();
            }
            using (IStateGroupComponent stateGroupComponent = requestContext.CreateStateGroupComponent())
            {
                stateGroupComponent.UpdateStateGroup(stateGroupInfo);
            }
        }

        /// <summary>
        /// Deletion needs only the id, not an info object; the same administrator rule as create
        /// and update applies.
        /// </summary>
        internal static void DeleteStateGroup(IGeminiRequestContext requestContext, Guid stateGroupId)
        {
            if (!requestContext.GetSecurityManagerService().IsAdministrator(requestContext))
            {
                throw new UnauthorizedAccessException();
            }
            using (IStateGroupComponent stateGroupComponent = requestContext.CreateStateGroupComponent())
            {
                stateGroupComponent.DeleteStateGroup(stateGroupId);
            }
        }
    }
}
