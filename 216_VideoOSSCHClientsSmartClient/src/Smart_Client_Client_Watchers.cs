using System;
using System.Collections.Generic;
using System.Collections;
using VideoOS.SCH.Clients.Generic;

namespace VideoOS.SCH.Clients.SmartClient
{
    #region Watch

    /// <summary>
    /// Generic abstract class for all message specific watches
    /// Must be used togheter with WatchData
    /// </summary>
    public abstract class Watch
    {
        /// <summary>
        /// This is another sort of message type/name
        /// Internal messages that server clients create may have a different structure of the data even if the nature of the message is the same
        /// Internal messages might also have a MessageTypeName that is not know by the smart clients but will behave according to this non-public message
        /// </summary>
        public string MessageTypeName { get; private set; }
        /// <summary>
        /// Derived watches hide this with a typed Data property. Both refer to the same object.
        /// </summary>
        public WatchData Data { get; private set; }

        /// <summary>
        /// The name and the data are set once and cannot be replaced afterwards, so a watch always
        /// stays tied to its initial data object.
        /// </summary>
        protected Watch(string messageTypeName, WatchData data)
        {
            MessageTypeName = messageTypeName;
            Data = data;
        }
    }

    #endregion // Watch

    #region WatchData

    /// <summary>
    /// This is the base class for the filter data of one watch. Subclasses own the expression lists
    /// and expose them through BaseExpressions in the order they should be tried.
    /// </summary>
    public abstract class WatchData
    {
        /// <summary>
        /// All watch expression lists of this watch data.
        /// </summary>
        public abstract IEnumerable<ExpressionList> BaseExpressions { get;}

        public string MessageTypeName {get; private set;}

        /// <summary>
        /// This name is passed to the ExpressionUpdated listener, so it must match the name given
        /// to the owning Watch.
        /// </summary>
        protected WatchData(string messageTypeName)
        {
            MessageTypeName = messageTypeName;
        }
        
        /// <summary>
        /// Add a watch expression that filters on values passed in message datatypes
        /// key: will be matched against the key, any case
        /// operatorName: currently supported "==", ">=", ">", "<=", "<", "<>"
        /// value: the value that must compare with the sent with the right datatype. Use you C# parse skill to get array datatypes to an appropriate string value
        /// Returns bool whether the expression could be added
        /// </summary>
        public virtual bool TryAddExpression(string key, string operatorName, string value)
        {
            // The first list that accepts the expression takes it and the search stops, so the
            // expression is added to at most one list. Reordering BaseExpressions changes which
            // list gets a shared key.
            foreach (ExpressionList expressions in BaseExpressions)
            {
                if (expressions.TryAddExpression(key, operatorName, value))
                {
                    return true;
                }
            }
            // False means no list accepted the key/operator/value combination, and nothing was
            // added anywhere.
            return false;
        }

        internal ExpressionUpdatedDelegate ExpressionUpdated;
        
        /// <summary>
        /// Passes an updated expression of this watch data on to the ExpressionUpdated delegate
        /// </summary>
        /// <param name="expression">Expression that has been updated</param>
        /// <param name="updType">Type of update</param>
        internal virtual void HandleExpressionUpdated(Expression expression, ExpressionUpdateType updType)
        {
            // Without a listener, updates are silently dropped. The watch list sets this delegate
            // when the watch is registered.
            if (ExpressionUpdated != null)
            {
                // The message type name is attached here, so a listener can tell which watch an
                // expression change came from without holding the list.
                ExpressionUpdated(MessageTypeName, expression, updType);
            }
        }

        internal delegate void ExpressionUpdatedDelegate(string messageTypeName, Expression expression, ExpressionUpdateType updType);

    }

    #endregion // WatchData

    #region WatchDataConfigItemChanged

    /// <summary>
    /// Filters on config ID and config change. These are the two lists shared by most watch data
    /// classes.
    /// </summary>
    public class WatchDataConfigItemChanged : WatchData
    {
        /// <summary>
        /// Watch expressions that filter on the configId of the sent message
        /// </summary>
        public ExpressionConfigIDList ConfigIDExpressions { get; private set; }
        /// <summary>
        /// Watch expressions that filter on the configChange of the sent message
        /// </summary>
        public ExpressionConfigChangeList ConfigChangeExpressions { get; private set; }

        internal WatchDataConfigItemChanged(string messageTypeName)
            : base(messageTypeName)
        {
            // Each list is created and then immediately wired to HandleExpressionUpdated. A list
            // added later without this wiring would change filters that are never reported upward.
            ConfigIDExpressions = new ExpressionConfigIDList();
            ConfigIDExpressions.ExpressionUpdated = new ExpressionList.ExpressionUpdatedDelegate(HandleExpressionUpdated);
            ConfigChangeExpressions = new ExpressionConfigChangeList();
            ConfigChangeExpressions.ExpressionUpdated = new ExpressionList.ExpressionUpdatedDelegate(HandleExpressionUpdated);
        }

        /// <summary>
        /// All watch expression lists of this watch data.
        /// </summary>
        public override IEnumerable<ExpressionList> BaseExpressions
        {
            get
            {
                // The yield order is the order TryAddExpression tries the lists. An expression
                // that more than one list would accept always lands in the first of them.
                yield return ConfigIDExpressions;
                yield return ConfigChangeExpressions;
            }
        }
    }

    #endregion // WatchDataConfigItemChanged

    #region WatchDataDeviceChanged

    public class WatchDataDeviceChanged : WatchData
    {
        /// <summary>
        /// Watch expressions that filter on the configId of the sent message
        /// </summary>
        public ExpressionConfigIDList ConfigIDExpressions { get; private set; }
        /// <summary>
        /// Watch expressions that filter on the configChange of the sent message
        /// </summary>
        public ExpressionConfigChangeList ConfigChangeExpressions { get; private set; }
        /// <summary>
        /// Watch expressions that filter on the devicetype of the sent message
        /// </summary>
        public ExpressionDeviceTypeList DeviceTypeExpressions { get; private set; }

        internal WatchDataDeviceChanged(string messageName)
            : base(messageName)
        {
            // Every expression list must be wired to HandleExpressionUpdated here. BaseExpressions
            // must also yield the same lists, or TryAddExpression cannot reach them.
            ConfigIDExpressions = new ExpressionConfigIDList();
            ConfigIDExpressions.ExpressionUpdated = new ExpressionList.ExpressionUpdatedDelegate(HandleExpressionUpdated);
            ConfigChangeExpressions = new ExpressionConfigChangeList();
            ConfigChangeExpressions.ExpressionUpdated = new ExpressionList.ExpressionUpdatedDelegate(HandleExpressionUpdated);
            DeviceTypeExpressions = new ExpressionDeviceTypeList();
            DeviceTypeExpressions.ExpressionUpdated = new ExpressionList.ExpressionUpdatedDelegate(HandleExpressionUpdated);
        }

        /// <summary>
        /// All watch expression lists of this watch data.
        /// </summary>
        public override IEnumerable<ExpressionList> BaseExpressions
        {
            get
            {
                // The lists are tried in the order ConfigID, ConfigChange, DeviceType when an
                // untyped expression is added.
                yield return ConfigIDExpressions;
                yield return ConfigChangeExpressions;
                yield return DeviceTypeExpressions;
            }
        }
    }

    #endregion // WatchDataDeviceChanged

    #region WatchDataGeneric

    /// <summary>
    /// Filters on arbitrary string-valued data items, for message types that have no typed watch.
    /// </summary>
    public class WatchDataGeneric : WatchData
    {
        /// <summary>
        /// Watch expressions that filter on the data items of the sent message
        /// </summary>
        public ExpressionStringList Expressions { get; private set; }

        internal WatchDataGeneric(string messageTypeName)
            : base(messageTypeName)
        {
            // The generic watch has a single string list, so every accepted expression on a
            // generic watch goes into it.
            Expressions = new ExpressionStringList();
            Expressions.ExpressionUpdated = new ExpressionList.ExpressionUpdatedDelegate(HandleExpressionUpdated);
        }

        /// <summary>
        /// All watch expression lists of this watch data.
        /// </summary>
        public override IEnumerable<ExpressionList> BaseExpressions
        {
            get
            {
                yield return Expressions;
            }
        }
    }

    #endregion // WatchDataGeneric

    #region WatchDataViewChanged

    public class WatchDataViewChanged : WatchData
    {
        /// <summary>
        /// Watch expressions that filter on the configId of the sent message
        /// </summary>
        public ExpressionConfigIDList ConfigIDExpressions { get; private set; }
        /// <summary>
        /// Watch expressions that filter on the configChange of the sent message
        /// </summary>
        public ExpressionConfigChangeList ConfigChangeExpressions { get; private set; }
        /// <summary>
        /// Watch expressions that filter on the viewgroupID of the sent message
        /// </summary>
        public ExpressionViewGroupIDList ViewGroupIDExpressions { get; private set; }

        internal WatchDataViewChanged(string messageTypeName)
            : base(messageTypeName)
        {
            ConfigIDExpressions = new ExpressionConfigIDList();
            ConfigIDExpressions.ExpressionUpdated = new ExpressionList.ExpressionUpdatedDelegate(HandleExpressionUpdated);
            ConfigChangeExpressions = new ExpressionConfigChangeList();
            ConfigChangeExpressions.ExpressionUpdated = new ExpressionList.ExpressionUpdatedDelegate(HandleExpressionUpdated);
            ViewGroupIDExpressions = new ExpressionViewGroupIDList();
            ViewGroupIDExpressions.ExpressionUpdated = new ExpressionList.ExpressionUpdatedDelegate(HandleExpressionUpdated);
        }

        /// <summary>
        /// All watch expression lists of this watch data.
        /// </summary>
        public override IEnumerable<ExpressionList> BaseExpressions
        {
            get
            {
                yield return ConfigIDExpressions;
                yield return ConfigChangeExpressions;
                yield return ViewGroupIDExpressions;
            }
        }
    }

    #endregion // WatchDataViewChanged

    #region WatchDataViewGroupChanged

    public class WatchDataViewGroupChanged : WatchData
    {
        /// <summary>
        /// Watch expressions that filter on the configId of the sent message
        /// </summary>
        public ExpressionConfigIDList ConfigIDExpressions { get; private set; }
        /// <summary>
        /// Watch expressions that filter on the configChange of the sent message
        /// </summary>
        public ExpressionConfigChangeList ConfigChangeExpressions { get; private set; }
        /// <summary>
        /// Watch expressions that filter on the parent Groupid of the sent message
        /// </summary>
        public ExpressionParentGroupIDList ParentGroupIDExpressions { get; private set; }

        internal WatchDataViewGroupChanged(string messageTypeName)
            : base(messageTypeName)
        {
            ConfigIDExpressions = new ExpressionConfigIDList();
            ConfigIDExpressions.ExpressionUpdated = new ExpressionList.ExpressionUpdatedDelegate(HandleExpressionUpdated);
            ConfigChangeExpressions = new ExpressionConfigChangeList();
            ConfigChangeExpressions.ExpressionUpdated = new ExpressionList.ExpressionUpdatedDelegate(HandleExpressionUpdated);
            ParentGroupIDExpressions = new ExpressionParentGroupIDList();
            ParentGroupIDExpressions.ExpressionUpdated = new ExpressionList.ExpressionUpdatedDelegate(HandleExpressionUpdated);
        }

        /// <summary>
        /// All watch expression lists of this watch data.
        /// </summary>
        public override IEnumerable<ExpressionList> BaseExpressions
        {
            get
            {
                yield return ConfigIDExpressions;
                yield return ConfigChangeExpressions;
                yield return ParentGroupIDExpressions;
            }
        }
    }

    #endregion // WatchDataViewGroupChanged

    #region WatchDataViewItemChanged

    public class WatchDataViewItemChanged : WatchData
    {
        /// <summary>
        /// Watch expressions that filter on the configId of the sent message
        /// </summary>
        public ExpressionConfigIDList ConfigIDExpressions { get; private set; }
        /// <summary>
        /// Watch expressions that filter on the configChange of the sent message
        /// </summary>
        public ExpressionConfigChangeList ConfigChangeExpressions { get; private set; }
        /// <summary>
        /// Watch expressions that filter on the sent viewId of the sent message
        /// </summary>
        public ExpressionViewIDList ViewIDExpressions { get; private set; }

        internal WatchDataViewItemChanged(string messageTypeName)
            : base(messageTypeName)
        {
            ConfigIDExpressions = new ExpressionConfigIDList();
            ConfigIDExpressions.ExpressionUpdated = new ExpressionList.ExpressionUpdatedDelegate(HandleExpressionUpdated);
            ConfigChangeExpressions = new ExpressionConfigChangeList();
            ConfigChangeExpressions.ExpressionUpdated = new ExpressionList.ExpressionUpdatedDelegate(HandleExpressionUpdated);
            ViewIDExpressions = new ExpressionViewIDList();
            ViewIDExpressions.ExpressionUpdated = new ExpressionList.ExpressionUpdatedDelegate(HandleExpressionUpdated);
        }

        /// <summary>
        /// All watch expression lists of this watch data.
        /// </summary>
        public override IEnumerable<ExpressionList> BaseExpressions
        {
            get
            {
                yield return ConfigIDExpressions;
                yield return ConfigChangeExpressions;
                yield return ViewIDExpressions;
            }
        }
    }

    #endregion // WatchDataViewItemChanged

    #region WatchDataVideoWallPartChanged

    /// <summary>
    /// Filters on config ID, video wall ID and config change for messages about parts of a video
    /// wall.
    /// </summary>
    public class WatchDataVideoWallPartChanged : WatchData
    {
        /// <summary>
        /// Watch expressions that filter on the configId of the sent message
        /// </summary>
        public ExpressionConfigIDList ConfigIDExpressions { get; private set; }
        /// <summary>
        /// Watch expressions that filter on the sent videowallId of the sent message
        /// </summary>
        public ExpressionVideoWallIDList VideoWallIDExpressions { get; private set; }
        /// <summary>
        /// Watch expressions that filter on the configChange of the sent message
        /// </summary>
        public ExpressionConfigChangeList ConfigChangeExpressions { get; private set; }
        
        internal WatchDataVideoWallPartChanged(string messageTypeName)
            : base(messageTypeName)
        {
            ConfigIDExpressions = new ExpressionConfigIDList();
            ConfigIDExpressions.ExpressionUpdated = new ExpressionList.ExpressionUpdatedDelegate(HandleExpressionUpdated);
            VideoWallIDExpressions = new ExpressionVideoWallIDList();
            VideoWallIDExpressions.ExpressionUpdated = new ExpressionList.ExpressionUpdatedDelegate(HandleExpressionUpdated);
            ConfigChangeExpressions = new ExpressionConfigChangeList();
            ConfigChangeExpressions.ExpressionUpdated = new ExpressionList.ExpressionUpdatedDelegate(HandleExpressionUpdated);
        }

        /// <summary>
        /// All watch expression lists of this watch data.
        /// </summary>
        public override IEnumerable<ExpressionList> BaseExpressions
        {
            get
            {
                // The order here differs from the other watch data classes. VideoWallID is tried
                // before ConfigChange.
                yield return ConfigIDExpressions;
                yield return VideoWallIDExpressions;
                yield return ConfigChangeExpressions;
            }
        }
    }

    #endregion // WatchDataVideoWallPartChanged

    /// <summary>
    /// Watch for device changed messages
    /// </summary>
    public class WatchDeviceChanged : Watch
    {
        /// <summary>
        /// Constructor that defines the message type to recieve device changed messages
        /// </summary>
        public WatchDeviceChanged()
            : base("DeviceChanged", new WatchDataDeviceChanged("DeviceChanged"))
        {
        }

        /// <summary>
        /// The watch data typed as device changed watch data
        /// </summary>
        public new WatchDataDeviceChanged Data
        {
            get
            {
                // The cast always succeeds, because the only constructor passes a
                // WatchDataDeviceChanged to the base.
                return (WatchDataDeviceChanged)base.Data;
            }
        }
    }
}
