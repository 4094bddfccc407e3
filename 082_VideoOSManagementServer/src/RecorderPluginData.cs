/*
 * Serializable record of a recorder plugin (id, name, description) with two static lookups, one by
 * string id and one for all plugins. Each lookup creates a plugin data component from the request
 * context, returns its result and disposes it as the using block exits.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;


using VideoOS.Common.Integration;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;

namespace VideoOS.Management.Server
{
    [DataContract]
    public sealed class RecorderPluginData
    {
        [DataMember(IsRequired = true)]
        public Guid RecorderPluginId { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public string Description { get; set; }

        /// <summary>
        /// The id is passed on as a string without any validation in this method.
        /// </summary>
        internal static RecorderPluginData QueryPluginById(IGeminiRequestContext requestContext, string id)
        {
            using (IRecorderPluginDataComponent component = requestContext.CreateRecorderPluginDataComponent())
            {
                return component.QueryPluginById(id);
            }
        }

        internal static IEnumerable<RecorderPluginData> QueryPlugins(IGeminiRequestContext requestContext)
        {
            using (IRecorderPluginDataComponent component = requestContext.CreateRecorderPluginDataComponent())
            {
                return component.QueryPlugins();
            }
        }
    }
}
