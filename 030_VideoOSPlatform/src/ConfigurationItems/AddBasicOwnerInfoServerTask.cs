using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Server task that adds basic owner info
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddBasicOwnerInfoServerTask : ServerTask
    {
        /// <summary>
        /// Instances come only from inside this assembly, with the wrapper that carries the tag
        /// fields.
        /// </summary>
        internal AddBasicOwnerInfoServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Start the Add Basic Owner Info Server Task
        /// </summary>
        public ServerTask Execute()
        {
            // Sends the TagType and TagValue set through this object to the server.
            return new ServerTask(Wrapper.ExecuteMethod("AddBasicOwnerInfo", null));
        }

        /// <summary>
        /// The Dictionary of key value pairs possible for the TagType property
        /// The keys of this dictionary can be used with the TagType property
        /// </summary>
        public Dictionary<string, string> TagTypeValues
        {
            get
            {
                // The keys of this dictionary are what TagType accepts; the set comes from the
                // server.
                return Wrapper.GetEnumValues("TagType");
            }
        }

        /// <summary>
        /// The value of the TagType property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string TagType
        {
            get
            {
                return Wrapper.GetPropertyValue("TagType");
            }
            set
            {
                // Any string is stored; only keys from TagTypeValues are meaningful.
                Wrapper.SetPropertyValue("TagType", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The value of the TagValue property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string TagValue
        {
            get
            {
                return Wrapper.GetPropertyValue("TagValue");
            }
            set
            {
                // Free text stored as given; whether it fits TagType is left to the server.
                Wrapper.SetPropertyValue("TagValue", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
