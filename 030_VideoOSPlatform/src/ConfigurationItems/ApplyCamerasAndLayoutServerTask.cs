using System.Globalization;
using VideoOS.Platform.Proxy.ConfigApi;
using System.Collections.ObjectModel;

using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.ConfigurationItems;
namespace VideoOS.Platform.ConfigurationItems
{
    ///<summary>
    ///Class that contains ServerTask supported by ApplyCamerasAndLayout
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class ApplyCamerasAndLayoutServerTask : ServerTask
    {
        /// <summary>
        /// Same pattern as the other tasks: the wrapper holds the parameters, and Execute sends
        /// them by method name.
        /// </summary>
        internal ApplyCamerasAndLayoutServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        ///<summary>
        ///Executes the ServerTask
        ///</summary>
        public ServerTask Execute()
        {
            // Returns a new ServerTask for the server's reply rather than changing this one.
            return new ServerTask(Wrapper.ExecuteMethod("ApplyCamerasAndLayout"));
        }

        ///<summary>
        ///Property used by the ApplyCamerasAndLayout ServerTask.
        ///</summary>
        ///<value>This property is a collection of strings containing
        /// the camera Paths that is to be added to the View. You set 
        /// this property using a collection of strings. When you get 
        /// the property you get a collection object.</value>
        [SuppressMessage("Microsoft.Usage", "CA2227: CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public Collection<string> CameraPaths
        {
            get
            {
                // The server keeps the list as one separated string; each get builds a new
                // collection, so adding to the returned collection changes nothing until it is
                // assigned back.
                return ConfigurationApiUtil.SeparatorStringToCollection(Wrapper.GetPropertyValue("CameraPaths"));
            }
            set
            {
                // The whole collection is turned into one separated string on assignment,
                // replacing any earlier list.
                Wrapper.SetPropertyValue("CameraPaths", ConfigurationApiUtil.ToSeparatorString(value));
                Wrapper.IsDirty = true;
            }
        }
        ///<summary>
        ///Property used by the ApplyCamerasAndLayout ServerTask.
        ///</summary>
        ///<value>This property is a collection of strings containing
        /// the camera groups Paths that is to be added to the View. 
        /// You set this property using a collection of strings. When 
        /// you get the property you get a collection object. All cameras 
        /// within the given camera group, will be added to the View.</value>
        [SuppressMessage("Microsoft.Usage", "CA2227: CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public Collection<string> CameraGroupPaths
        {
            get
            {
                return ConfigurationApiUtil.SeparatorStringToCollection(Wrapper.GetPropertyValue("CameraGroupPaths"));
            }
            set
            {
                // Replaces the group list as a whole, the same way as CameraPaths.
                Wrapper.SetPropertyValue("CameraGroupPaths", ConfigurationApiUtil.ToSeparatorString(value));
                Wrapper.IsDirty = true;
            }
        }
        ///<summary>
        ///Property used by the ApplyCamerasAndLayout ServerTask.
        ///</summary>
        ///<value>This property is an int containing an indicator 
        ///for where it should start adding cameras in the first View 
        ///in the View Group. 0 means at the beginning, 1 after the 
        ///first camera, also the default value</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int BeginPosition
        {
            get
            {
                string s = Wrapper.GetPropertyValue("BeginPosition");
                int i = 0;
                // A missing or non-numeric stored value reads as 0, the same as "start at the
                // beginning", so a get cannot tell unset from 0.
                if (int.TryParse(s, out i))
                    return i;
                return 0;
            }
            set
            {
                // Invariant culture keeps the digits and minus sign the same on every locale, so
                // the stored string parses back, for example -3 stays "-3".
                Wrapper.SetPropertyValue("BeginPosition", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        ///<summary>
        ///Property used by the ApplyCamerasAndLayout ServerTask.
        ///</summary>
        ///<value>This property is a string containing the layout's 
        ///path that is to be used for all Views that is to be added.
        /// Format: Guid, example: 
        /// 64e67386-4efc-496f-b2f3-331ed9b4a9cf.
        /// Guid available through GetViewLayouts and .Path 
        /// for each LayoutItem.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string LayoutPath
        {
            get
            {
                return Wrapper.GetPropertyValue("LayoutPath");
            }
            set
            {
                // Expected to be a Guid string; the format is not checked before sending.
                Wrapper.SetPropertyValue("LayoutPath", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
