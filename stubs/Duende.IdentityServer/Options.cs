// Stand-in for Duende IdentityServer's options: the settings 088 gives. The stand-in reads the
// issuer, the access token type header, the static audience and the discovery entries; the rest
// is kept as given.
using System;
using System.Collections.Generic;

namespace Duende.IdentityServer.Configuration
{
    public class IdentityServerOptions
    {
        public string IssuerUri { get; set; }
        public string LicenseKey { get; set; }
        public string AccessTokenJwtType { get; set; } = "at+jwt";
        public bool EmitStaticAudienceClaim { get; set; }
        public InputLengthRestrictions InputLengthRestrictions { get; set; } = new InputLengthRestrictions();
        public EventsOptions Events { get; set; } = new EventsOptions();
        public DiscoveryOptions Discovery { get; set; } = new DiscoveryOptions();
        public KeyManagementOptions KeyManagement { get; set; } = new KeyManagementOptions();
    }

    public class InputLengthRestrictions
    {
        public int ClientSecret { get; set; } = 100;
    }

    public class EventsOptions
    {
        public bool RaiseSuccessEvents { get; set; }
        public bool RaiseFailureEvents { get; set; }
        public bool RaiseErrorEvents { get; set; }
    }

    public class DiscoveryOptions
    {
        public Dictionary<string, object> CustomEntries { get; set; } = new Dictionary<string, object>();
    }

    public class KeyManagementOptions
    {
        public TimeSpan RotationInterval { get; set; } = TimeSpan.FromDays(90);
        public TimeSpan PropagationTime { get; set; } = TimeSpan.FromDays(14);
        public TimeSpan RetentionDuration { get; set; } = TimeSpan.FromDays(14);
    }
}
