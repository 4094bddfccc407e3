using System.Globalization;
using VideoOS.Platform.Proxy.ConfigApi;

using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.ConfigurationItems;
namespace VideoOS.Platform.ConfigurationItems
{
    ///<summary>
    ///Class that contains ServerTask supported by ApplyTextAndLayout
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class ApplyTextAndLayoutServerTask : ServerTask
    {
        /// <summary>
        /// Holds text, position and layout parameters for "ApplyTextAndLayout".
        /// </summary>
        internal ApplyTextAndLayoutServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        ///<summary>
        ///Executes the ServerTask
        ///</summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("ApplyTextAndLayout"));
        }

        ///<summary>
        ///Property used by the ApplyTextAndLayout ServerTask.
        ///</summary>
        ///<value>This property is a string containing the text 
        ///message.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string TextMessage
        {
            get
            {
                return Wrapper.GetPropertyValue("TextMessage");
            }
            set
            {
                // The message is stored as given, with no length or content check.
                Wrapper.SetPropertyValue("TextMessage", value);
                Wrapper.IsDirty = true;
            }
        }
        ///<summary>
        ///Property used by the ApplyTextAndLayout ServerTask.
        ///</summary>
        ///<value>This property is an int containing an indicator 
        ///for where it should put the message. Negative number or 
        ///zero means through all item positions. Default value is 0</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int BeginPosition
        {
            get
            {
                string s = Wrapper.GetPropertyValue("BeginPosition");
                int i = 0;
                // Unset or unparsable reads as 0, which here means every item position, not the
                // first one.
                if (int.TryParse(s, out i))
                    return i;
                return 0;
            }
            set
            {
                // Invariant formatting keeps negative values, which also mean every position,
                // parseable in the getter.
                Wrapper.SetPropertyValue("BeginPosition", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        ///<summary>
        ///Property used by the ApplyTextAndLayout ServerTask.
        ///</summary>
        ///<value>This property is a string containing the layout's 
        ///path that is to be used.</value>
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
