/*
 * Supplies hardware entries, either all of them or those matching a given rsId.
 */
namespace VideoOS.EventServer.Common.Infrastructure.Communication
{
    using System;
    using VideoOS.EventServer.Common.ConfigRestApi.Client;

    public interface IDisabledHardwareProvider
    {
        Hardware[] AllHardware { get; }

        Hardware[] GetHardwareByRs(Guid rsId);
    }
}
