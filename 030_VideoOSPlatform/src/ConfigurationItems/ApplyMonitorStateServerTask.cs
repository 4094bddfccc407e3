using VideoOS.Platform.Proxy.ConfigApi;

using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.ConfigurationItems;
namespace VideoOS.Platform.ConfigurationItems
{
    ///<summary>
    ///Class that contains ServerTask supported by ApplyMonitorState
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class ApplyMonitorStateServerTask : ServerTask
    {
        /// <summary>
        /// Carries the single monitor state parameter for "ApplyMonitorState".
        /// </summary>
        internal ApplyMonitorStateServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        ///<summary>
        ///Executes the ServerTask
        ///</summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("ApplyMonitorState"));
        }

        ///<summary>
        ///Property used by the ApplyMonitorState ServerTask.
        ///</summary>
        ///<value>This property is a string containing the monitor 
        ///state. Values should be from the MonitorStateValues.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string MonitorState
        {
            get
            {
                return Wrapper.GetPropertyValue("MonitorState");
            }
            set
            {
                // Any string is accepted here; only the server checks it against the allowed
                // monitor states.
                Wrapper.SetPropertyValue("MonitorState", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
