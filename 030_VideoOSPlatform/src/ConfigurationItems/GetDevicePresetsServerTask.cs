using System.Globalization;
using VideoOS.Platform.Proxy.ConfigApi;

using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.ConfigurationItems;
namespace VideoOS.Platform.ConfigurationItems
{
    ///<summary>
    ///Class that contains ServerTask supported by GetDevicePresets
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class GetDevicePresetsServerTask : ClassCollectionServerTask
    {
        /// <summary>
        /// Holds the session id used by the preset tasks named in the SessionDataId docs.
        /// </summary>
        internal GetDevicePresetsServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        ///<summary>
        ///Executes the ServerTask
        ///</summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("GetDevicePresets"));
        }

        ///<summary>
        ///Property used by the GetDevicePresets ServerTask.
        ///</summary>
        ///<value>This property is a integer containing the 
        ///ID associated with specific session and is used 
        ///when calling SavePtzPreset or RemovePtzPreset</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int SessionDataId
        {
            get
            {
                string s = Wrapper.GetPropertyValue("SessionDataId");
                int i = 0;
                // Unset or non-numeric reads as 0, so a get cannot tell a missing id from an id of
                // 0.
                if (int.TryParse(s, out i))
                    return i;
                return 0;
            }
            set
            {
                // Invariant culture keeps the id text the same on every locale.
                Wrapper.SetPropertyValue("SessionDataId", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
    }
}
