/*
 * Passes a prepared service channel notification straight to its Send method with a null argument.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization.Json;
using System.ServiceModel;

using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Interfaces;
using VideoOS.Management.Common;
using VideoOS.Management.Definition;
using VideoOS.Management.Server.ApplicationServices;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    internal class ServiceChannelSubscriber
    {
        /// <summary>
        /// Notify channel subscribers about one or more events.
        /// </summary>
        public static void NotifyAsyncronously(ServiceChannelNotification notification)
        {
            // This method adds no queuing or threading of its own.
            notification.Send(null);
        }
    }
}
