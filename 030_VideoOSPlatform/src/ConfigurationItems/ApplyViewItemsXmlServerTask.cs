using System.Globalization;
using VideoOS.Platform.Proxy.ConfigApi;

using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.ConfigurationItems;
namespace VideoOS.Platform.ConfigurationItems
{
    ///<summary>
    ///Class that contains ServerTask supported by ApplyViewItemsXml
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class ApplyViewItemsXmlServerTask : ServerTask
    {
        /// <summary>
        /// Holds the view items text and the start position for "ApplyViewItemsXml".
        /// </summary>
        internal ApplyViewItemsXmlServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        ///<summary>
        ///Executes the ServerTask
        ///</summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("ApplyViewItemsXml"));
        }

        ///<summary>
        ///Property used by the ApplyViewItemsXml ServerTask.
        ///</summary>
        ///<value>This property is a string containing the text 
        ///representing the view items to place in the View.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ViewItemsXml
        {
            get
            {
                return Wrapper.GetPropertyValue("ViewItemsXml");
            }
            set
            {
                // The text is not parsed or validated on the client; malformed content is only
                // reported when Execute runs.
                Wrapper.SetPropertyValue("ViewItemsXml", value);
                Wrapper.IsDirty = true;
            }
        }
        ///<summary>
        ///Property used by the ApplyViewItemsXml ServerTask.
        ///</summary>
        ///<value>This property is an int containing an indicator 
        ///for where it should start adding ViewItems in the View. 
        ///0 means at the beginning, 1 after the first item</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int BeginPosition
        {
            get
            {
                string s = Wrapper.GetPropertyValue("BeginPosition");
                int i = 0;
                // A missing value reads as 0, meaning insertion at the beginning.
                if (int.TryParse(s, out i))
                    return i;
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("BeginPosition", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
    }
}
