// Contains the watch classes that model what a trigger is, on the Smart Client.


using VideoOS.SCH.Clients.Generic;

namespace VideoOS.SCH.Clients.SmartClient
{
    #region "Types"

    /// <summary>
    /// Members take the implicit values 0 to 4 in declaration order, so inserting or reordering
    /// members changes the numbers of the existing ones.
    /// </summary>
    public enum DeviceTypeEnum
    {
        Camera,
        Input,
        Output,
        AudioInput,
        AudioOutput
    }

    /// <summary>
    /// Values run 0 to 2 in the order listed, so the same caution about reordering applies.
    /// </summary>
    public enum ConfigChangeEnum
    {
        Added,
        Deleted,
        Updated
    }

    public enum OperatorNameGuid
    {
        equals
    }

    /// <summary>
    /// This is the only operator set here with more than equals; ToString on a member yields its
    /// lowercase spelling exactly as declared.
    /// </summary>
    public enum OperatorNameString
    {
        equals,
        startsWith,
        endsWith,
        like
    }


    public enum OperatorNameDeviceType
    {
        equals
    }

    public enum OperatorNameConfigChange
    {
        equals
    }

    /// <summary>
    /// It has no access modifier, so it is internal and cannot appear in public signatures of the
    /// assembly.
    /// </summary>
    enum ExpressionUpdateType
    {
        Added,
        Removed
    }

    #endregion "Types"

    #region "Watches"

    /// <summary>
    /// Unlike the other watches, this one takes its message type name from the caller and passes it
    /// to both the base class and its data object, so the two always carry the same name.
    /// </summary>
    public class WatchGeneric : Watch
    {
        public WatchGeneric(string messageTypeName)
            : base(messageTypeName, new WatchDataGeneric(messageTypeName))
        {
        }

        /// <summary>
        /// This hides the base Data with a typed view; the cast holds only while base.Data returns
        /// the WatchDataGeneric created in the constructor, and otherwise throws
        /// InvalidCastException.
        /// </summary>
        public WatchDataGeneric Data
        {
            get { return (WatchDataGeneric)base.Data; }
        }
    }

    public class WatchViewGroupChanged : Watch
    {
        /// <summary>
        /// The message type name is fixed here, and the same literal goes to the data object, so
        /// both strings must be changed together.
        /// </summary>
        public WatchViewGroupChanged()
            : base("ViewGroupChanged", new WatchDataViewGroupChanged("ViewGroupChanged"))
        {
        }

        public WatchDataViewGroupChanged Data
        {
            get { return (WatchDataViewGroupChanged)base.Data; }
        }
    }

    public class WatchViewChanged : Watch
    {
        public WatchViewChanged()
            : base("ViewChanged", new WatchDataViewChanged("ViewChanged"))
        {
        }

        public WatchDataViewChanged Data
        {
            get { return (WatchDataViewChanged)base.Data; }
        }
    }

    public class WatchViewItemChanged : Watch
    {
        public WatchViewItemChanged()
            : base("ViewItemChanged", new WatchDataViewItemChanged("ViewItemChanged"))
        {
        }

        public WatchDataViewItemChanged Data
        {
            get { return (WatchDataViewItemChanged)base.Data; }
        }
    }

    /// <summary>
    /// This and the next three watches share WatchDataVideoWallPartChanged and differ only in the
    /// name string they pass.
    /// </summary>
    public class WatchVideoWallPresetChanged : Watch
    {
        public WatchVideoWallPresetChanged()
            : base("VideoWallPresetChanged", new WatchDataVideoWallPartChanged("VideoWallPresetChanged"))
        {
        }

        public WatchDataVideoWallPartChanged Data
        {
            // The cast matches the data type built in the constructor above; changing one without
            // the other breaks this getter at run time.
            get { return (WatchDataVideoWallPartChanged)base.Data; }
        }
    }
    public class WatchMonitorViewChanged : Watch
    {
        public WatchMonitorViewChanged()
            : base("MonitorViewChanged", new WatchDataVideoWallPartChanged("MonitorViewChanged"))
        {
        }

        public WatchDataVideoWallPartChanged Data
        {
            get { return (WatchDataVideoWallPartChanged)base.Data; }
        }
    }

    public class WatchMonitorChanged : Watch
    {
        public WatchMonitorChanged()
            : base("MonitorChanged", new WatchDataVideoWallPartChanged("MonitorChanged"))
        {
        }

        public WatchDataVideoWallPartChanged Data
        {
            get { return (WatchDataVideoWallPartChanged)base.Data; }
        }
    }

    public class WatchMonitorPresetChanged : Watch
    {
        public WatchMonitorPresetChanged()
            : base("MonitorPresetChanged", new WatchDataVideoWallPartChanged("MonitorPresetChanged"))
        {
        }

        public WatchDataVideoWallPartChanged Data
        {
            get { return (WatchDataVideoWallPartChanged)base.Data; }
        }
    }
    /// <summary>
    /// This and the next two watches share WatchDataConfigItemChanged, and the name string is their
    /// only difference.
    /// </summary>
    public class WatchViewLayoutChanged : Watch
    {
        public WatchViewLayoutChanged()
            : base("ViewLayoutChanged", new WatchDataConfigItemChanged("ViewLayoutChanged"))
        {
        }

        public WatchDataConfigItemChanged Data
        {
            get { return (WatchDataConfigItemChanged)base.Data; }
        }
    }
    public class WatchViewLayoutGroupChanged : Watch
    {
        public WatchViewLayoutGroupChanged()
            : base("ViewLayoutGroupChanged", new WatchDataConfigItemChanged("ViewLayoutGroupChanged"))
        {
        }

        public WatchDataConfigItemChanged Data
        {
            get { return (WatchDataConfigItemChanged)base.Data; }
        }
    }
    /// <summary>
    /// This is the last of the config-item watches; renaming it means editing both occurrences of
    /// the literal in the initializer.
    /// </summary>
    public class WatchVideoWallChanged : Watch
    {
        public WatchVideoWallChanged()
            : base("VideoWallChanged", new WatchDataConfigItemChanged("VideoWallChanged"))
        {
        }

        /// <summary>
        /// The same typed-view pattern applies: the cast succeeds only while the base holds a
        /// WatchDataConfigItemChanged.
        /// </summary>
        public WatchDataConfigItemChanged Data
        {
            get { return (WatchDataConfigItemChanged)base.Data; }
        }
    }

    #endregion "Watches"
}
