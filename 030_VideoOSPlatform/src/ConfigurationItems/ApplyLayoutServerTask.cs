using VideoOS.Platform.Proxy.ConfigApi;

using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.ConfigurationItems;
namespace VideoOS.Platform.ConfigurationItems
{
    ///<summary>
    ///Class that contains ServerTask supported by ApplyLayout
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class ApplyLayoutServerTask : ServerTask
    {
        /// <summary>
        /// Only one parameter, the layout path, is carried for "ApplyLayout".
        /// </summary>
        internal ApplyLayoutServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        ///<summary>
        ///Executes the ServerTask
        ///</summary>
        public ServerTask Execute()
        {
            // Sends the stored layout path and returns the reply as a new ServerTask.
            return new ServerTask(Wrapper.ExecuteMethod("ApplyLayout"));
        }

        ///<summary>
        ///Property used by the ApplyLayout ServerTask.
        ///</summary>
        ///<value>This property is a string containing the 
        ///layout path.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string LayoutPath
        {
            get
            {
                return Wrapper.GetPropertyValue("LayoutPath");
            }
            set
            {
                Wrapper.SetPropertyValue("LayoutPath", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
