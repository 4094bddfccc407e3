using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Utility;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// This class provides message processing capabilities by processing messages in bulk. 
    /// The messages to be processed in bulk are command messages of certain types as reflected by those commands implementing <see cref="ICanBulk{ICommandBulk}"/>
    /// The processing logic is defined through a delegate passed to the implementation.
    /// The processing is done asynchronously based on configuration of the settings of how many messages should be processed at the same time.
    /// The processing is done by checking the queue to be processed whether the next command can be bulked with the current one based on the command type.
    /// </summary>
    public class BulkMessageProcessorAsync<T> : MessageProcessorAsync<T>
    {
        /// <summary>
        /// Upper bound on commands merged into one bulk message, counting the first command.
        /// </summary>
        private int _maxBulkSize;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="processDelegate">
        /// A function for processing of messages.</param>
        /// <param name="eventTracing">
        /// A class for tracing message processing.
        /// </param>
        /// <param name="maxBulkSize">
        /// An int for stating maximum bulksize when processing messages. This is minimum one, otherwise 
        /// just use the base class's message processing.
        /// </param>
        public BulkMessageProcessorAsync(ProcessDelegate processDelegate, IEventTrace eventTracing, int maxBulkSize)
            : base(processDelegate, eventTracing)
        {
            _maxBulkSize = maxBulkSize;
        }

        /// <summary>
        /// Process a message that is pending processing.
        /// The processing will create a new <see cref="LinkedListNode{T}"/> that represents a single bulk command 
        /// holding the first pending command and the following pending commands of the same type.
        /// This method takes the first command in the FIFO queue and adds as many following commands of the same type
        /// as the maximum bulk size allows. Any additional command will be removed from the queue by this method.
        /// </summary>
        /// <param name="node">The message as a <see cref="LinkedListNode{T}"/> type</param>
        /// <returns>The bulked message as a <see cref="LinkedListNode{T}"/> type</returns>
        internal override LinkedListNode<T> ProcessMessage(LinkedListNode<T> node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            // A non-CommandPackage node is rejected, so T must hold CommandPackage values for
            // bulking.
            var commandPackage = node.Value as CommandPackage;
            if (commandPackage == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            var m = commandPackage.CommandBase as ICanBulk<ICommandBulk>;
            // Commands without bulk support are dequeued singly, exactly as in the base class.
            if (m == null) //if not a bulk message, go as normal.
            {
                PendingItems.Remove(node);
                return node;
            }

            Type t = m.GetType();  //this is the type we would like to bulk seek

            // The first command's BulkCommand is the container that receives all merged commands.
            var bulked = m.BulkCommand; //this is "empty" the final object
            int averageCommandsInOneMessage = 0;

            // remove first command from the pending list since we know it's a bulk message
            PendingItems.Remove(node);

            // then add the command from the first node
            bulked.AddCommand(commandPackage);
            averageCommandsInOneMessage++;

            // Only consecutive commands at the head of the queue with the same concrete type are
            // merged; the first different type ends the bulk, preserving FIFO order. With max 3
            // and queue A,A,A,B after the first A, two more A are taken and B waits.
            for (; averageCommandsInOneMessage < _maxBulkSize; averageCommandsInOneMessage++)
            {
                //Queue is empty
                if (PendingItems.Count <= 0)
                    break;

                var temp = PendingItems.First;
                // Every queued value is assumed to be a CommandPackage; another type gives a null
                // dereference here.
                if (!((temp.Value as CommandPackage).CommandBase.GetType() == t))
                    break;

                PendingItems.Remove(temp);  //we have to remove it when it is a match, otherwise it can block us by being inside the query
                commandPackage = temp.Value as CommandPackage;
                bulked.AddCommand(commandPackage);
            }

            eventTracingObj.Trace("Bulk size is {0}", averageCommandsInOneMessage);

            // The returned node is new and not in any list; the caller tracks it in the processing
            // list instead of a queue node.
            node = new LinkedListNode<T>((T)Convert.ChangeType(new CommandPackage(bulked as CommonCommandBase, new BasicCallContextInfo(null, null, null)), typeof(T)));

            return node;
        }
    }

}
