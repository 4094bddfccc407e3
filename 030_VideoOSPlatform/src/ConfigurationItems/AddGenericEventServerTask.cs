using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Server task that adds a generic event
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddGenericEventServerTask : ServerTask
    {
        /// <summary>
        /// Instances come only from inside this assembly, with the wrapper that carries the event
        /// fields.
        /// </summary>
        internal AddGenericEventServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Start the Add GenericEvent Server Task
        /// </summary>
        public ServerTask Execute()
        {
            // Sends the event fields set through this object; the server method name must match
            // exactly.
            return new ServerTask(Wrapper.ExecuteMethod("AddGenericEvent", null));
        }

        /// <summary>
        /// The value of the Name property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Name
        {
            get
            {
                return Wrapper.GetPropertyValue("Name");
            }
            set
            {
                Wrapper.SetPropertyValue("Name", value);
                Wrapper.IsDirty = true;
            }
        }
        
        /// <summary>
        /// The Dictionary of key value pairs possible for the DataSource property
        /// The keys of this dictionary can be used with the DataSource property
        /// </summary>
        public Dictionary<string, string> DataSourceValues 
        {
            get
            {
                // The keys are the data sources this event can refer to, as supplied by the
                // server.
                return Wrapper.GetEnumValues("DataSource");
            }
        }
        
        /// <summary>
        /// The value of the DataSource property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DataSource
        {
            get
            {
                return Wrapper.GetPropertyValue("DataSource");
            }
            set
            {
                // Any string is stored; only keys from DataSourceValues are meaningful.
                Wrapper.SetPropertyValue("DataSource", value);
                Wrapper.IsDirty = true;
            }
        }
        
        /// <summary>
        /// The value of the Expression property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Expression
        {
            get
            {
                return Wrapper.GetPropertyValue("Expression");
            }
            set
            {
                // The expression is stored as given; how it is read depends on ExpressionType,
                // which is set separately.
                Wrapper.SetPropertyValue("Expression", value);
                Wrapper.IsDirty = true;
            }
        }
        
        /// <summary>
        /// The Dictionary of key value pairs possible for the ExpressionType property
        /// The keys of this dictionary can be used with the ExpressionType property
        /// </summary>
        public Dictionary<string, string> ExpressionTypeValues 
        {
            get
            {
                return Wrapper.GetEnumValues("ExpressionType");
            }
        }
        
        /// <summary>
        /// The value of the ExpressionType property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExpressionType
        {
            get
            {
                return Wrapper.GetPropertyValue("ExpressionType");
            }
            set
            {
                // Only keys from ExpressionTypeValues are meaningful; the server interprets
                // Expression according to this value.
                Wrapper.SetPropertyValue("ExpressionType", value);
                Wrapper.IsDirty = true;
            }
        }
        
        /// <summary>
        /// The value of the Priority property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Priority
        {
            get
            {
                var res = Wrapper.GetPropertyValue("Priority");
                int result = 0;
                // A number here, unlike the string-keyed Priority on the alarm definition task; a
                // missing or bad value reads as 0.
                if (int.TryParse(res, out result))
                    return result;
                return 0;
            }
            set
            {
                // Written with invariant culture so the text parses back in the getter.
                Wrapper.SetPropertyValue("Priority", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
    }
}
