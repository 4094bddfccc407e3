/*
 * Exposes the current user's identity string and name, and lists the users permitted for a given
 * source Guid.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.Portable;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{

    internal interface IUserIdentityProvider
    {
        string UserIdentity { get; }

        string UserName { get; }

        List<string> GetPermittedUsers(Guid sourceId);
    }

}
