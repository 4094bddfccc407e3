using VideoOS.Platform.Proxy.ConfigApi;

using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.ConfigurationItems;
namespace VideoOS.Platform.ConfigurationItems
{
    ///<summary>
    ///Class that contains ServerTask supported by AddView
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class AddViewServerTask : ClassCollectionServerTask
    {
        /// <summary>
        /// The wrapper passed in holds every parameter; all properties below read and write through
        /// it, so one instance corresponds to one pending server call.
        /// </summary>
        internal AddViewServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        ///<summary>
        ///Executes the ServerTask
        ///</summary>
        public ServerTask Execute()
        {
            // Sends the parameters currently held by the wrapper under the method name "AddView"
            // and wraps the returned item in a new ServerTask; this instance is left as it was.
            return new ServerTask(Wrapper.ExecuteMethod("AddView"));
        }

        ///<summary>
        ///Property used by the AddView ServerTask.
        ///</summary>
        ///<value>This property is a string containing the id for 
        ///the result View.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get
            {
                // Read-only here: the value comes back from the wrapper, so it only means
                // something once the server has filled it.
                return Wrapper.GetPropertyValue("Id");
            }
        }
        ///<summary>
        ///Property used by the AddView ServerTask.
        ///</summary>
        ///<value>This property is a string containing the name 
        ///for the View</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Name
        {
            get
            {
                // Property names are passed as literal strings and must match the server's
                // parameter names exactly, including case.
                return Wrapper.GetPropertyValue("Name");
            }
            set
            {
                Wrapper.SetPropertyValue("Name", value);
                // Every setter marks the wrapper dirty after storing the value, so the change is
                // known to be pending before Execute.
                Wrapper.IsDirty = true;
            }
        }
        ///<summary>
        ///Property used by the AddView ServerTask.
        ///</summary>
        ///<value>This property is a string containing the shortcut
        /// for the View, must be unique for all views.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Shortcut
        {
            get
            {
                return Wrapper.GetPropertyValue("Shortcut");
            }
            set
            {
                Wrapper.SetPropertyValue("Shortcut", value);
                // The uniqueness rule for shortcuts is not checked here; a duplicate is only
                // reported by the server.
                Wrapper.IsDirty = true;
            }
        }
        ///<summary>
        ///Property used by the AddView ServerTask.
        ///</summary>
        ///<value>This property is a string containing the type 
        ///of View to be added. Possible layout types are shown by 
        ///LayoutTypeValues.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ViewLayoutType
        {
            get
            {
                return Wrapper.GetPropertyValue("ViewLayoutType");
            }
            set
            {
                Wrapper.SetPropertyValue("ViewLayoutType", value);
                // Stored as given, with no check against the layout type values.
                Wrapper.IsDirty = true;
            }
        }
        ///<summary>
        ///Property used by the AddView ServerTask.
        ///</summary>
        ///<value>This property is a string containing the custom 
        ///layout Id for creating a view with a custom layout.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string LayoutCustomId
        {
            get
            {
                return Wrapper.GetPropertyValue("LayoutCustomId");
            }
            set
            {
                Wrapper.SetPropertyValue("LayoutCustomId", value);
                // Passed through unchanged as a string.
                Wrapper.IsDirty = true;
            }
        }
        ///<summary>
        ///Property used by the AddView ServerTask.
        ///</summary>
        ///<value>This property is a string containing icon text 
        ///as a string of hex values for the custom layout.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string LayoutIcon
        {
            get
            {
                return Wrapper.GetPropertyValue("LayoutIcon");
            }
            set
            {
                Wrapper.SetPropertyValue("LayoutIcon", value);
                // Stored as given; the hex text is not validated on the client.
                Wrapper.IsDirty = true;
            }
        }
        ///<summary>
        ///Property used by the AddView ServerTask.
        ///</summary>
        ///<value>This property is a string containing the number 
        ///of camera for custom layout. CameraCountForCustom dropdown list's
        ///value is needed in this field. 16, 7, 6, 5 or 6. Added support 
        ///of 36, 64 and 100 views will be added on later releases.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string LayoutViewItems
        {
            get
            {
                return Wrapper.GetPropertyValue("LayoutViewItems");
            }
            set
            {
                Wrapper.SetPropertyValue("LayoutViewItems", value);
                // A count held as a string; a non-numeric value is not rejected here.
                Wrapper.IsDirty = true;
            }
        }
    }
}
