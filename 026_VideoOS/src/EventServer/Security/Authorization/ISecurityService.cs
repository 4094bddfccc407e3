using VideoOS.Event.Server.UserValidation.Data;
using System;

namespace VideoOS.EventServer.Security.Authorization
{
    /// <summary>
    /// Each scheduled item is an item id paired with its type Guid.
    /// </summary>
    interface ISecurityService
    {
        /// <summary>
        /// Check if the user is authorized to access each scheduled item.
        /// </summary>
        /// <param name="scheduledItems"> scheduled items </param>
        /// <param name="userId">User Identity</param>
        /// <returns>The authorized value specifies whether the item is accessible </returns>
        bool[] CheckAccess(Tuple<string, Guid>[] scheduledItems, UserId userId);

        /// <summary>
        /// Check if the user is authorized to access scheduled item.
        /// </summary>
        /// <param name="scheduledItems"> scheduled item </param>
        /// <param name="userId">User Identity</param>
        /// <returns>The authorized value specifies whether the item is accessible </returns>
        bool CheckAccess(Tuple<string, Guid> scheduledItems, UserId userId);
    }
}
