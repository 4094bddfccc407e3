using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    /// <summary>
    /// Hands out the security challenges that a client answers on its next requests.
    /// </summary>
    internal interface ISecurityChallengesManager
    {
        ErrorCodes GenerateChallenges(uint numberChallenges, out IEnumerable<Guid> challenges);
    }
}
