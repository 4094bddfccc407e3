using System;
using System.Runtime.Remoting.Lifetime;

namespace VideoOS.ServerConfigurator.Common;

/// <summary>
/// Infinite lifetic sponsor, which is used as a sponsor for cached instances in the Activator class.
/// </summary>
public class InfiniteSponsor : MarshalByRefObject, ISponsor
{
    // No limit for waiting time
    public override object InitializeLifetimeService()
    {
        // Null lease makes the sponsor itself live as long as its domain.
        return null;
    }

    public TimeSpan Renewal(ILease lease)
    {
        // Each time a cached instance's lease runs out it is extended by ten minutes, so it never
        // expires while this sponsor is reachable.
        return TimeSpan.FromMinutes(10); // 10 minutes.
    }
}
