using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// The detailed configuration of each task in the event server SortedTasks item.
    /// Found under the tree node: Event servers
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ChildTaskDetail : IConfigurationItem
    {
        /// <summary>
        /// Internal: instances are made only by code in this assembly that already holds the task
        /// item.
        /// </summary>
        internal ChildTaskDetail(ServerId serverId, ConfigurationItem task)
            : base(serverId, task)
        {
        }

        /// <summary>
        /// Properties of the task.
        /// </summary>
        public ConfigurationApiProperties Properties
        {
            get
            {
                // A new properties wrapper is made on every read, built over the same underlying
                // item wrapper.
                return new ConfigurationApiProperties(Wrapper);
            }
        }
    }
}
