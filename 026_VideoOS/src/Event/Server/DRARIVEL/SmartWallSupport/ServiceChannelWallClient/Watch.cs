using System.Collections.Generic;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    /// <summary>
    /// Represent a possible watch of Messages that can be subscribed to to get notifications of when the evaluated expression
    /// is true.
    /// It share an interface with <see cref="WatchData"/> classes, but is not part of the same inheritance chain, since this
    /// class has no notion of expressions. 
    /// </summary>
    public abstract class Watch
    {
        /// <summary>
        /// The name of the message this Watch is associated with.
        /// </summary>
        public string MessageTypeName { get; private set; }

        /// <summary>
        /// The data that makes up the the expression to test the events against.
        /// </summary>
        public WatchData Data { get; private set; }

        /// <summary>
        /// Data carries the filter expressions. MessageTypeName is the message this watch
        /// subscribes to.
        /// </summary>
        protected Watch(string messageTypeName, WatchData data)
        {
            MessageTypeName = messageTypeName;
            Data = data;
        }
    }

    /// <summary>
    /// Represent a possible data source that can be subscribed to to get notifications of when the evaluated expression
    /// is true.
    /// </summary>
    public abstract class WatchData
    {

        /// <summary>
        /// Not part of the public API.
        /// </summary>
        internal ExpressionUpdatedDelegate ExpressionUpdated;

        /// <summary>
        /// Not part of the public API.
        /// </summary>
        internal delegate void ExpressionUpdatedDelegate(string messageTypeName, Expression expression, ExpressionUpdateType updType);

        /// <summary>
        /// Passed along with every expression-change notification, so a listener knows which
        /// message's filter changed.
        /// </summary>
        public string MessageTypeName { get; private set; }

        //This is overridden by decendant classes to return all the defined expressions member variables of a class inheriting from this class that are of type ExpressionList.
        public abstract IEnumerable<ExpressionList> BaseExpressions { get; }

        protected WatchData(string messageTypeName)
        {
            MessageTypeName = messageTypeName;
        }

        /// <summary>
        /// Offers the triple to each expression list in BaseExpressions order. The first list that
        /// accepts it takes it, so at most one list receives it. Returns false when no list's key
        /// and value types match.
        /// </summary>
        public virtual bool TryAddExpression(string key, string operatorName, string value)
        {
            foreach (var expr in BaseExpressions)
            {
                if (expr.TryAddExpression(key, operatorName, value))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Forwards a change from any owned list to the single subscriber. When nothing is attached
        /// it does nothing.
        /// </summary>
        internal virtual void HandleExpressionUpdated(Expression expression, ExpressionUpdateType updType)
        {
            ExpressionUpdated?.Invoke(MessageTypeName, expression, updType);
        }
    }

    /// <summary>
    /// Represent a possible watch on generic Messages that can be subscribed to to get notifications of when the evaluated expression
    /// is true.
    /// It share an interface with <see cref="WatchDataGeneric"/> classes, but is not part of the same inheritance chain, since this
    /// class has no notion of expressions. 
    /// </summary>
    public class WatchGeneric : Watch
    {
        public WatchGeneric(string messageTypeName) : base(messageTypeName, new WatchDataGeneric(messageTypeName))
        {
        }

        /// <summary>
        /// Hides the base property with the concrete type. The cast holds because the constructor
        /// always supplies a WatchDataGeneric.
        /// </summary>
        public new WatchDataGeneric Data { get { return (WatchDataGeneric)base.Data; } }
    }

    /// <summary>
    /// This class represent a set of expressions that are Anded together when performing the evaluation. In other words:
    /// if the expression (MessageProperty == "value") happens to signal an event when evaluated, typically property has to be 
    /// added to this class by calling the TryAddExpression method. It is of special interest that this class inherit from
    /// <see cref="WatchData"/> - hence it can be handed to the Attach event method.
    /// That means that the object that has been made known to the Attach method can change its value, but still is known to
    /// the Attach event methods, and can then have other events attached, as the data changes.
    /// IMPORTANT: The TryAddExpression method and the Expressions member variabel must be used when setting up which message
    /// to subscribe to. If <see cref="ViewerClientWallClient.ViewerClientWallClient.AttachEvents"/> is called with an object derived from this class whose data members has been modified outside these methods choosing to modify the member variables directly instead, an exception will be thrown, because these action does not trigger
    /// appropriate event notification to the ViewerClientWallClient object.
    /// </summary>   
    public class WatchDataGeneric : WatchData
    {
        public ExpressionStringList Expressions { get; private set; }

        internal WatchDataGeneric(string messageTypeName) : base(messageTypeName)
        {
            Expressions = new ExpressionStringList();
            // Wires the list's changes to this watch data, so edits made through the list reach
            // the attached client.
            Expressions.ExpressionUpdated = HandleExpressionUpdated;
        }

        public override IEnumerable<ExpressionList> BaseExpressions
        {
            get
            {
                yield return Expressions;
            }
        }
    }

    /// <summary>
    /// This class represent a set of expressions that are Anded together when performing the evaluation. In other words:
    /// if the expression (MessageProperty == "value") happens to signal an event when evaluated, typically property has to be 
    /// added to this class by calling the TryAddExpression method. It is of special interest that this clas inherit from
    /// <see cref="WatchData"/> - hence it can be handed to the Attach event method.
    /// That means that the object that has been made known to the Attach method can change its value, but still is known to
    /// the Attach event methods, and can then have other events attached, as the data changes.
    /// IMPORTANT: The TryAddExpression method and the Expressions member variabel must be used when setting up which message
    /// to subscribe to. If <see cref="ViewerClientWallClient.ViewerClientWallClient.AttachEvents"/> is called with an object derived from this class whose data members has been modified outside these methods choosing to modify the member variables directly instead, an exception will be thrown, because these action does not trigger
    /// appropriate event notification to the ViewerClientWallClient object.
    /// </summary>
    public class WatchDataVideoWallPartChanged : WatchData
    {
        public ExpressionConfigIDList ConfigIDExpressions { get; private set; }
        public ExpressionVideoWallIDList VideoWallIDExpressions { get; private set; }
        public ExpressionConfigChangeList ConfigChangeExpressions { get; private set; }

        /// <summary>
        /// Every list is hooked to HandleExpressionUpdated, so edits to any of them are reported
        /// under this message type.
        /// </summary>
        internal WatchDataVideoWallPartChanged(string messageTypeName) : base(messageTypeName)
        {
            ConfigIDExpressions = new ExpressionConfigIDList();
            ConfigIDExpressions.ExpressionUpdated = HandleExpressionUpdated;
            VideoWallIDExpressions = new ExpressionVideoWallIDList();
            VideoWallIDExpressions.ExpressionUpdated = HandleExpressionUpdated;
            ConfigChangeExpressions = new ExpressionConfigChangeList();
            ConfigChangeExpressions.ExpressionUpdated = HandleExpressionUpdated;
        }

        /// <summary>
        /// The order decides which list TryAddExpression offers a triple to first: config ID, then
        /// video wall ID, then config change.
        /// </summary>
        public override IEnumerable<ExpressionList> BaseExpressions
        {
            get
            {
                yield return ConfigIDExpressions;
                yield return VideoWallIDExpressions;
                yield return ConfigChangeExpressions;                
            }
        }
    }

    public class WatchMonitorViewChanged : Watch
    {
        /// <summary>
        /// Message type names must match between the watch and its data. Both receive the same
        /// literal.
        /// </summary>
        public WatchMonitorViewChanged() : base("MonitorViewChanged",
            new WatchDataVideoWallPartChanged("MonitorViewChanged"))
        {
        }

        public new WatchDataVideoWallPartChanged Data { get { return (WatchDataVideoWallPartChanged)base.Data; } }
    }

    public class WatchRecordingServerActivated : Watch
    {
        /// <summary>
        /// No typed Data property is declared here, so callers get the base WatchData type.
        /// </summary>
        public WatchRecordingServerActivated() : base("RecordingServerActivated",
            new WatchDataConfigItemChanged("RecordingServerActivated"))
        {
        }
    }

    public class WatchVideoWallChanged : Watch
    {
        public WatchVideoWallChanged() : base("VideoWallChanged",
            new WatchDataConfigItemChanged("VideoWallChanged"))
        {
        }

        public new WatchDataConfigItemChanged Data { get { return (WatchDataConfigItemChanged)base.Data; } }
    }
    /// <summary>
    /// Filters for configuration item messages by config ID and change kind. There is no video wall
    /// ID list.
    /// </summary>
    public class WatchDataConfigItemChanged : WatchData
    {
        public ExpressionConfigIDList ConfigIDExpressions { get; private set; }
        public ExpressionConfigChangeList ConfigChangeExpressions { get; private set; }

        internal WatchDataConfigItemChanged(string messageTypeName) : base(messageTypeName)
        {
            ConfigIDExpressions = new ExpressionConfigIDList();
            ConfigIDExpressions.ExpressionUpdated = HandleExpressionUpdated;
            ConfigChangeExpressions = new ExpressionConfigChangeList();
            ConfigChangeExpressions.ExpressionUpdated = HandleExpressionUpdated;
        }

        public override IEnumerable<ExpressionList> BaseExpressions
        {
            get
            {
                yield return ConfigIDExpressions;
                yield return ConfigChangeExpressions;
            }
        }
    }

    public class WatchMonitorChanged : Watch
    {
        public WatchMonitorChanged() : base("MonitorChanged",
            new WatchDataVideoWallPartChanged("MonitorChanged"))
        {
        }

        public new WatchDataVideoWallPartChanged Data { get { return (WatchDataVideoWallPartChanged)base.Data; } }
    }
}
