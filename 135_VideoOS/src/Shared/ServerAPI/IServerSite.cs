using System;
using System.Collections.Generic;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// A site of the server hierarchy from which a server info is built: its id, name, version and
    /// addresses.
    /// </summary>
    internal interface IServerSite
    {
        Guid Id { get; }
        string Name { get; }
        Version Version { get; }
        List<Uri> ServerAddresses { get; }
    }
}
