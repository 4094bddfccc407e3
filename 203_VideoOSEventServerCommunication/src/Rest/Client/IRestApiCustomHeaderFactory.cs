using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Communication.Rest.Client
{
    /// <summary>
    /// Supplies extra HTTP headers that are added to REST API requests.
    /// </summary>
    public interface IRestApiCustomHeaderFactory
    {
        /// <summary>
        /// Gets a custom headers factory.
        /// </summary>
        Func<IEnumerable<KeyValuePair<string, string>>> CreateHeaders { get; }
    }
}
