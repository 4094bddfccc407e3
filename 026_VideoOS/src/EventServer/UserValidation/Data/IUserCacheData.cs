/*
 * Holds a cached UserId with a resettable timeout, a removal time and a call marking it for
 * removal.
 */
using System;
using VideoOS.Event.Server.UserValidation.Data;

namespace VideoOS.EventServer.UserValidation.Data
{
    public interface IUserCacheData
    {
        UserId UserId { get; set; }
        DateTime Timeout { get; }

        DateTime RemoveTime { get; }

        void ResetTimeout();

        void SetForRemoval();
    }
}
