using System;
using System.Linq;
using System.ServiceModel;

namespace VideoOS.EventServer.Communication
{
    /// <summary>
    /// Extensions to handle the clients inherited from <see cref="ClientBase{TChannel}"/>.
    /// </summary>
    public static class ClientBaseExtensions
    {
        /// <summary>
        /// Applied per operation to the data contract serializer, replacing the 65535 default
        /// quoted below; one million items bounds the whole graph of a single message.
        /// </summary>
        private const int MaxItemsInGraph = 1000000;

        /// <summary>
        /// When sending very large objects, a <see cref="CommunicationException"/> with the following inner exception can be thrown;
        /// "Maximum number of items that can be serialized or deserialized in an object graph is '65535'. Change the object graph or increase the MaxItemsInObjectGraph quota.".
        /// This can, for example, happen on very large deployments or when sending (and duplicating) large configuration collections.
        /// This function force the default large value "65535" to be replaced with a very large number of items in the entire client graph.
        /// </summary>
        /// <typeparam name="T">The type to extend.</typeparam>
        /// <typeparam name="TChannel">The channel for <typeparamref name="T"/>.</typeparam>
        /// <param name="client">A client inherited from <see cref="ClientBase{TChannel}"/></param>
        public static void EnsureLargeObjectGraphsAllowed<T, TChannel>(this T client)
            where T : ClientBase<TChannel>
            where TChannel : class
        {
            if (client is null)
            {
                throw new ArgumentNullException(nameof(client));
            }

            // Only operations that already carry a data contract serializer behavior are changed;
            // operations using another serializer are left as they are. Call this before the
            // channel opens, since description changes made afterwards are not picked up.
            foreach (var operation in client.Endpoint.Contract.Operations)
            {
                var dataContractSerializerOperationBehavior =
                    operation.Behaviors.Find<System.ServiceModel.Description.DataContractSerializerOperationBehavior>();

                if (dataContractSerializerOperationBehavior != null)
                {
                    dataContractSerializerOperationBehavior.MaxItemsInObjectGraph = MaxItemsInGraph;
                }
            }
        }
    }
}
