using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Local ThreadPool class that wraps a bulk of ThreadPool executions with a just one execution with a bulk of commands 
    /// Class is thread safe 
    /// </summary>
    public class ThreadPoolBulkMessageProcessor<T> : ThreadPoolMessageProcessor<T>
    {
        int _maxBulkSize;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadPoolBulkMessageProcessor&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="processDelegate">The delegate to be executed upon dequeue */execution</param>
        /// <param name="eventTracing">Event tracing object</param>
        /// <param name="maxBulkSize">Max number of commands bulked in one ThreadPool execution</param>
        public ThreadPoolBulkMessageProcessor(ProcessDelegate processDelegate, IEventTrace eventTracing, int maxBulkSize)
            : base(processDelegate, eventTracing)
        {
            _maxBulkSize = maxBulkSize;
        }

        /// <summary>
        /// This is called from the base class while internalSync is held, so it can change
        /// PendingItems. The returned node is a new node that is not in the list.
        /// </summary>
        internal override LinkedListNode<T> ProcessMessage(LinkedListNode<T> node)
        {
            if (node == null) throw new ArgumentNullException("node");

            CommandPackage cp = node.Value as CommandPackage;
            // A message that is not a CommandPackage throws here. Because T is generic, this
            // processor only works when T is CommandPackage or a type compatible with it.
            if (cp == null) throw new ArgumentNullException("node");
            ICanBulk<ICommandBulk> cb = cp.CommandBase as ICanBulk<ICommandBulk>;
            if (cb == null)
            {
                // Commands that cannot be bulked are removed from the queue and processed on their
                // own, just as in the base class.
                PendingItems.Remove(node);
                return node;
            }

            Type t = cb.GetType();
            ICommandBulk bulkCommandPackage = cb.BulkCommand;
            int count = 0;
            PendingItems.Remove(node);
            bulkCommandPackage.AddCommand(cp);
            count++;

            // Only consecutive queued commands with the same concrete type as the first are
            // merged. A command of a different type ends the bulk even if later items match.
            while (count < _maxBulkSize)
            {
                if (PendingItems.Count == 0)
                    break;

                node = PendingItems.First;
                CommandPackage tmp = node.Value as CommandPackage;
                if (tmp.CommandBase.GetType() != t)
                    break;

                PendingItems.Remove(node);
                cp = node.Value as CommandPackage;
                bulkCommandPackage.AddCommand(cp);
                count++;
            }

            eventTracingObj.Trace("Bulk size is {0}", count);

            //wrapping it back to not change base
            CommandPackage cp1 = new CommandPackage(bulkCommandPackage as CommonCommandBase, new BasicCallContextInfo(null, null, null));

            // The bulk is wrapped in a new CommandPackage with an empty call context, so the
            // per-command contexts only survive inside the bulk command.
            LinkedListNode<T> bulkNode = new LinkedListNode<T>((T)Convert.ChangeType(cp1, typeof(T), CultureInfo.CurrentCulture));
            return bulkNode;
        }
    }
}
