/*
 * Reports whether the time profile with the given id is active now.
 */
using System;
using VideoOS.Platform.SystemDefinitions;

namespace VideoOS.EventServer.Common.Domain.TimeProfiles
{
    public interface ITimeProfileManager
    {
        bool IsActiveNow(Guid id);
    }
}
