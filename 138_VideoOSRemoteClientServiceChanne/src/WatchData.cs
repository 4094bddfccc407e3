using System.Collections.Generic;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Watcher data. This base type holds the name of the message type (types are defined in the Interaction Specification),
    /// this is the type of the watcher and also defines the watcher data characteristics.
    /// </summary>
    public abstract class WatchData
    {
        /// <summary>
        /// The name of the message type this watcher corresponds to.
        /// </summary>
        public string MessageTypeName
        {
            get;
            private set;
        }

        protected WatchData(string messageTypeName)
        {
            MessageTypeName = messageTypeName;
        }

        /// <summary>
        /// The expression is offered to each list in the order BaseExpressions yields them and is
        /// added to the first that accepts it; false means no list accepted it.
        /// </summary>
        public virtual bool TryAddExpression(string key, string operatorName, string value)
        {
            foreach(ExpressionList expressionList in BaseExpressions)
                if(expressionList.TryAddExpression(key, operatorName, value))
                    return true;

            return false;
        }

        public abstract IEnumerable<ExpressionList> BaseExpressions
        {
            get;
        }

        /// <summary>
        /// Raised with the owning message type name, so one handler can tell apart updates coming
        /// from watchers of different types.
        /// </summary>
        internal delegate void ExpressionUpdatedDelegate(string messageTypeName, Expression expression, ExpressionUpdateType updType);
        internal ExpressionUpdatedDelegate ExpressionUpdated;

        /// <summary>
        /// Does nothing while no handler is attached.
        /// </summary>
        internal virtual void HandleExpressionUpdated(Expression expression, ExpressionUpdateType updType)
        {
            if(ExpressionUpdated != null)
                ExpressionUpdated(MessageTypeName, expression, updType);
        }
    }

    /// <summary>
    /// Watcher data. This type holds the name of the message type (types are defined in the Interaction Specification),
    /// this is the type of the watcher and also defines the watcher data characteristics.
    /// </summary>
    public class WatchDataConfigItemChanged : WatchData
    {
        /// <summary>
        /// Expression holder.
        /// </summary>
        public ExpressionConfigIDList ConfigIDExpressions
        {
            get;
            private set;
        }

        /// <summary>
        /// Expression holder.
        /// </summary>
        public ExpressionConfigChangeList ConfigChangeExpressions
        {
            get;
            private set;
        }

        internal WatchDataConfigItemChanged(string messageTypeName)
            : base(messageTypeName)
        {
            // Each list reports its updates through this object, so a change in any list is raised
            // under this watcher's message type name.
            ConfigIDExpressions = new ExpressionConfigIDList();
            ConfigIDExpressions.ExpressionUpdated = HandleExpressionUpdated;
            ConfigChangeExpressions = new ExpressionConfigChangeList();
            ConfigChangeExpressions.ExpressionUpdated = HandleExpressionUpdated;
        }

        public override IEnumerable<ExpressionList> BaseExpressions
        {
            get
            {
                // This order decides which list TryAddExpression offers an expression to first.
                yield return ConfigIDExpressions;
                yield return ConfigChangeExpressions;
            }
        }
    }

    /// <summary>
    /// Watcher data. This type holds the name of the message type (types are defined in the Interaction Specification),
    /// this is the type of the watcher and also defines the watcher data characteristics.
    /// </summary>
    public class WatchDataVideoWallPartChanged : WatchData
    {
        /// <summary>
        /// Expression holder.
        /// </summary>
        public ExpressionConfigIDList ConfigIDExpressions
        {
            get;
            private set;
        }

        /// <summary>
        /// Expression holder.
        /// </summary>
        public ExpressionVideoWallIDList VideoWallIDExpressions
        {
            get;
            private set;
        }

        /// <summary>
        /// Expression holder.
        /// </summary>
        public ExpressionConfigChangeList ConfigChangeExpressions
        {
            get;
            private set;
        }

        internal WatchDataVideoWallPartChanged(string messageTypeName)
            : base(messageTypeName)
        {
            // Every list is wired to the same handler, so updates from all three are raised under
            // this object's message type name.
            ConfigIDExpressions = new ExpressionConfigIDList();
            ConfigIDExpressions.ExpressionUpdated = HandleExpressionUpdated;
            VideoWallIDExpressions = new ExpressionVideoWallIDList();
            VideoWallIDExpressions.ExpressionUpdated = HandleExpressionUpdated;
            ConfigChangeExpressions = new ExpressionConfigChangeList();
            ConfigChangeExpressions.ExpressionUpdated = HandleExpressionUpdated;
        }

        public override IEnumerable<ExpressionList> BaseExpressions
        {
            get
            {
                // ConfigID is tried first, then VideoWallID, then ConfigChange; a key accepted by
                // more than one list goes to the earliest.
                yield return ConfigIDExpressions;
                yield return VideoWallIDExpressions;
                yield return ConfigChangeExpressions;
            }
        }
    }
}
