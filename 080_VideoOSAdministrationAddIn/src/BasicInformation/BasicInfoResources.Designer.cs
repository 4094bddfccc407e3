namespace VideoOS.Administration.AddIn.BasicInformation
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class BasicInfoResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal BasicInfoResources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("VideoOS.Administration.AddIn.BasicInformation.BasicInfoResources", typeof(BasicInfoResources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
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

        internal static string BasicInfo_ErrorCaption
        {
            get
            {
                return ResourceManager.GetString("BasicInfo_ErrorCaption", resourceCulture);
            }
        }

        internal static string BasicInfo_ErrorTooLong
        {
            get
            {
                return ResourceManager.GetString("BasicInfo_ErrorTooLong", resourceCulture);
            }
        }

        internal static string BasicInfoGrid_Tag
        {
            get
            {
                return ResourceManager.GetString("BasicInfoGrid_Tag", resourceCulture);
            }
        }

        internal static string BasicInfoGrid_Value
        {
            get
            {
                return ResourceManager.GetString("BasicInfoGrid_Value", resourceCulture);
            }
        }

        internal static string Missing_Information
        {
            get
            {
                return ResourceManager.GetString("Missing_Information", resourceCulture);
            }
        }

        internal static string MsgBoxCreateError
        {
            get
            {
                return ResourceManager.GetString("MsgBoxCreateError", resourceCulture);
            }
        }

        internal static string MsgBoxDeleteError
        {
            get
            {
                return ResourceManager.GetString("MsgBoxDeleteError", resourceCulture);
            }
        }

        internal static string MsgBoxErrorNotExist
        {
            get
            {
                return ResourceManager.GetString("MsgBoxErrorNotExist", resourceCulture);
            }
        }

        internal static string MsgBoxMissingInformation
        {
            get
            {
                return ResourceManager.GetString("MsgBoxMissingInformation", resourceCulture);
            }
        }

        internal static string MsgBoxUpdateError
        {
            get
            {
                return ResourceManager.GetString("MsgBoxUpdateError", resourceCulture);
            }
        }

        internal static string Tag_AdditionalInfo
        {
            get
            {
                return ResourceManager.GetString("Tag_AdditionalInfo", resourceCulture);
            }
        }

        internal static string Tag_Address
        {
            get
            {
                return ResourceManager.GetString("Tag_Address", resourceCulture);
            }
        }

        internal static string Tag_Country
        {
            get
            {
                return ResourceManager.GetString("Tag_Country", resourceCulture);
            }
        }

        internal static string Tag_Email
        {
            get
            {
                return ResourceManager.GetString("Tag_Email", resourceCulture);
            }
        }

        internal static string Tag_Name
        {
            get
            {
                return ResourceManager.GetString("Tag_Name", resourceCulture);
            }
        }

        internal static string Tag_Phone
        {
            get
            {
                return ResourceManager.GetString("Tag_Phone", resourceCulture);
            }
        }

        internal static string Tag_State
        {
            get
            {
                return ResourceManager.GetString("Tag_State", resourceCulture);
            }
        }

        internal static string Tag_ZipCode
        {
            get
            {
                return ResourceManager.GetString("Tag_ZipCode", resourceCulture);
            }
        }
    }
}
