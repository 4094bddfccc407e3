using System;
using System.Collections.Generic;
using System.Net.Http;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// An interface object designed to hold the names of all possible parameters that might be sent as a request
    /// from a REST API controller, such as disabled parameter, tasks, layout, etc.
    /// </summary>
    interface IRestApiRequestParameters
    {
        /// <summary>
        /// ServerId, Disabled, Tasks and SessionData can be set. The other members are read-only.
        /// </summary>
        Guid ServerId { get; set; }
        bool Disabled { get; set; }
        bool Resources { get; }
        bool Tasks { get; set; }

        /// <summary>
        /// Will not return any content, just http header information
        /// </summary>
        bool NoData { get; }

        bool Count { get; }
        bool Definition { get; }
        bool ExcludeDetails { get; }
        string Task { get; }

        string Language { get; }
        List<KeyValuePair<string, string>> Parameters { get; }

        /// <summary>
        /// Used together with PageSize by IConfigurationApiManager.Pagination.
        /// </summary>
        int PageStart { get; }
        int PageSize { get; }
        object SessionData { get; set; }

        FilterHandler FilterHandler { get; }
        HttpRequestMessage HttpRequest { get; }
    }
}
