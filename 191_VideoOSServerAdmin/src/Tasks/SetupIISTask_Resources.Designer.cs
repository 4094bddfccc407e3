using System.CodeDom.Compiler;

namespace VideoOS.Server.Admin.Tasks
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class SetupIISTask_Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal SetupIISTask_Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Server.Admin.Tasks.SetupIISTask.Resources", typeof(SetupIISTask_Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ASPNET extension for IIS is enabled for .Net 2.0 for .NET v2.0.
        /// </summary>
        internal static string ASPNET_enabled_for_Net_20 => ResourceManager.GetString("ASPNET_enabled_for_Net_20", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to ASPNET extension for IIS is enabled for .Net 4.0 for .NET v4.0.
        /// </summary>
        internal static string ASPNET_enabled_for_Net_40 => ResourceManager.GetString("ASPNET_enabled_for_Net_40", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Created the IIS App Pools..
        /// </summary>
        internal static string Created_the_App_Pools => ResourceManager.GetString("Created_the_App_Pools", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Created virtual directory &apos;{0}&apos;.
        /// </summary>
        internal static string Created_virtual_directory_Directory => ResourceManager.GetString("Created_virtual_directory_Directory", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Granted access to the IIS User &apos;{0}&apos;.
        /// </summary>
        internal static string Granted_access_to_the_IIS_User => ResourceManager.GetString("Granted_access_to_the_IIS_User", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to IdentityServer.
        /// </summary>
        internal static string IdentityServer => ResourceManager.GetString("IdentityServer", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to localhost.
        /// </summary>
        internal static string localhost => ResourceManager.GetString("localhost", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to ManagementServer.
        /// </summary>
        internal static string ManagementServer => ResourceManager.GetString("ManagementServer", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to registerClientCallback is null..
        /// </summary>
        internal static string registerClientCallback_is_null => ResourceManager.GetString("registerClientCallback_is_null", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Service account is null..
        /// </summary>
        internal static string Service_account_is_null => ResourceManager.GetString("Service_account_is_null", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Starting the IIS setup..
        /// </summary>
        internal static string Starting_the_IIS_setup => ResourceManager.GetString("Starting_the_IIS_setup", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to The directory specified for the virtual directories was not found..
        /// </summary>
        internal static string The_directory_specified_for_the_virtual_directories_was_not_found => ResourceManager.GetString("The_directory_specified_for_the_virtual_directories_was_not_found", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Url Shortcut File folder is null or empty..
        /// </summary>
        internal static string Url_Shortcut_File_folder_is_null_or_empty => ResourceManager.GetString("Url_Shortcut_File_folder_is_null_or_empty", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Virtual directory parent folder is null or empty..
        /// </summary>
        internal static string Virtual_directory_parent_folder_is_null_or_empty => ResourceManager.GetString("Virtual_directory_parent_folder_is_null_or_empty", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to WCF for IIS was enabled..
        /// </summary>
        internal static string WCF_was_enbled => ResourceManager.GetString("WCF_was_enbled", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Website address is null or empty..
        /// </summary>
        internal static string Website_address_is_null_or_empty => ResourceManager.GetString("Website_address_is_null_or_empty", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Website id is null or empty..
        /// </summary>
        internal static string Website_id_is_null_or_empty => ResourceManager.GetString("Website_id_is_null_or_empty", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Website port must be higher than 0..
        /// </summary>
        internal static string Website_port_must_be_higher_than_0 => ResourceManager.GetString("Website_port_must_be_higher_than_0", resourceCulture);
    }
}
