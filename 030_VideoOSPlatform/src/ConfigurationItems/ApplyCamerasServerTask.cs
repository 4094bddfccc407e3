using System.Globalization;
using VideoOS.Platform.Proxy.ConfigApi;
using System.Collections.ObjectModel;

using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.ConfigurationItems;
namespace VideoOS.Platform.ConfigurationItems
{
    ///<summary>
    ///Class that contains ServerTask supported by ApplyCameras
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class ApplyCamerasServerTask : ServerTask
    {
        /// <summary>
        /// Holds parameters for "ApplyCameras" in the wrapper until Execute is called.
        /// </summary>
        internal ApplyCamerasServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        ///<summary>
        ///Executes the ServerTask
        ///</summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("ApplyCameras"));
        }

        ///<summary>
        ///Property used by the ApplyCameras ServerTask.
        ///</summary>
        ///<value>This property is a collection of strings containing
        /// the camera Paths that is to be added. You set this property
        /// using a collection of strings. When you get the property 
        /// you get a collection object.</value>
        [SuppressMessage("Microsoft.Usage", "CA2227: CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public Collection<string> CameraPaths
        {
            get
            {
                // A fresh collection is parsed on each get; changing it in place does not update
                // the parameter.
                return ConfigurationApiUtil.SeparatorStringToCollection(Wrapper.GetPropertyValue("CameraPaths"));
            }
            set
            {
                // Assigning serializes the whole collection into a single separated string.
                Wrapper.SetPropertyValue("CameraPaths", ConfigurationApiUtil.ToSeparatorString(value));
                Wrapper.IsDirty = true;
            }
        }
        ///<summary>
        ///Property used by the ApplyCameras ServerTask.
        ///</summary>
        ///<value>This property is a collection of strings containing
        /// the camera groups Paths that is to be added. You set this 
        /// property using a collection of strings. When you get the 
        /// property you get a collection object.All cameras within the 
        /// given camera group, will be added to the View.</value>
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
                Wrapper.SetPropertyValue("CameraGroupPaths", ConfigurationApiUtil.ToSeparatorString(value));
                Wrapper.IsDirty = true;
            }
        }
        ///<summary>
        ///Property used by the ApplyCameras ServerTask.
        ///</summary>
        ///<value>This property is an int containing an indicator 
        ///for where it should start adding cameras in the View. 
        ///0 means at the beginning, 1 after the first camera</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int BeginPosition
        {
            get
            {
                string s = Wrapper.GetPropertyValue("BeginPosition");
                int i = 0;
                // Values that do not parse fall back to 0, which also means "at the beginning".
                if (int.TryParse(s, out i))
                    return i;
                return 0;
            }
            set
            {
                // Written with invariant culture so TryParse in the getter reads it back the same
                // way.
                Wrapper.SetPropertyValue("BeginPosition", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
    }
}
