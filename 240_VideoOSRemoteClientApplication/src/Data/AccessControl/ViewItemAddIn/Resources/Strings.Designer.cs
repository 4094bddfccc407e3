using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.ViewItemAddIn.Resources
{
    /// <summary>
    /// Strongly typed access to the localized strings of the access control view item add-in.
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode]
    public class Strings
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Strings()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("VideoOS.RemoteClient.Application.Data.AccessControl.ViewItemAddIn.Resources.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        private static string GetString(string name)
        {
            return ResourceManager.GetString(name, resourceCulture);
        }

        public static string ACAddInConfigurationWindow_AccessControlEventComboboxItem
        {
            get { return GetString("ACAddInConfigurationWindow_AccessControlEventComboboxItem"); }
        }

        public static string ACAddInConfigurationWindow_AllCommands
        {
            get { return GetString("ACAddInConfigurationWindow_AllCommands"); }
        }

        public static string ACAddInConfigurationWindow_AllEvents
        {
            get { return GetString("ACAddInConfigurationWindow_AllEvents"); }
        }

        public static string ACAddInConfigurationWindow_AllSources
        {
            get { return GetString("ACAddInConfigurationWindow_AllSources"); }
        }

        public static string ACAddInConfigurationWindow_CameraLabel
        {
            get { return GetString("ACAddInConfigurationWindow_CameraLabel"); }
        }

        public static string ACAddInConfigurationWindow_CancelButtonLabel
        {
            get { return GetString("ACAddInConfigurationWindow_CancelButtonLabel"); }
        }

        public static string ACAddInConfigurationWindow_CommandsLabel
        {
            get { return GetString("ACAddInConfigurationWindow_CommandsLabel"); }
        }

        public static string ACAddInConfigurationWindow_DoorsLabel
        {
            get { return GetString("ACAddInConfigurationWindow_DoorsLabel"); }
        }

        public static string ACAddInConfigurationWindow_EventsLabel
        {
            get { return GetString("ACAddInConfigurationWindow_EventsLabel"); }
        }

        public static string ACAddInConfigurationWindow_Instruction
        {
            get { return GetString("ACAddInConfigurationWindow_Instruction"); }
        }

        public static string ACAddInConfigurationWindow_NoCommands
        {
            get { return GetString("ACAddInConfigurationWindow_NoCommands"); }
        }

        public static string ACAddInConfigurationWindow_OKButtonLabel
        {
            get { return GetString("ACAddInConfigurationWindow_OKButtonLabel"); }
        }

        public static string ACAddInConfigurationWindow_OrderLabel
        {
            get { return GetString("ACAddInConfigurationWindow_OrderLabel"); }
        }

        public static string ACAddInConfigurationWindow_OrderNewestOnBottom
        {
            get { return GetString("ACAddInConfigurationWindow_OrderNewestOnBottom"); }
        }

        public static string ACAddInConfigurationWindow_OrderNewestOnTop
        {
            get { return GetString("ACAddInConfigurationWindow_OrderNewestOnTop"); }
        }

        public static string ACAddInConfigurationWindow_OtherCameraComboboxItem
        {
            get { return GetString("ACAddInConfigurationWindow_OtherCameraComboboxItem"); }
        }

        public static string ACAddInConfigurationWindow_SourcesLabel
        {
            get { return GetString("ACAddInConfigurationWindow_SourcesLabel"); }
        }

        public static string ACAddInConfigurationWindow_Title
        {
            get { return GetString("ACAddInConfigurationWindow_Title"); }
        }

        public static string ACAddInConfigurationWindow_UncategorizedCategory
        {
            get { return GetString("ACAddInConfigurationWindow_UncategorizedCategory"); }
        }

        public static string ACAddInContentUserControl_AccessControlDoorNotAvailable
        {
            get { return GetString("ACAddInContentUserControl_AccessControlDoorNotAvailable"); }
        }

        public static string ACAddInContentUserControl_AccessControlEventListIsLiveOnly
        {
            get { return GetString("ACAddInContentUserControl_AccessControlEventListIsLiveOnly"); }
        }

        public static string ACAddInContentUserControl_NoAccessControlEvents
        {
            get { return GetString("ACAddInContentUserControl_NoAccessControlEvents"); }
        }

        public static string ACAddInPropertiesUserControl_SettingsButton
        {
            get { return GetString("ACAddInPropertiesUserControl_SettingsButton"); }
        }

        public static string ACAddInPropertiesUserControl_UnitLabel
        {
            get { return GetString("ACAddInPropertiesUserControl_UnitLabel"); }
        }

        public static string ACItemUserControl_LoadCardholderFailed
        {
            get { return GetString("ACItemUserControl_LoadCardholderFailed"); }
        }

        public static string ACItemUserControl_LoadingCardholder
        {
            get { return GetString("ACItemUserControl_LoadingCardholder"); }
        }

        public static string ACItemUserControl_SearchToolTip
        {
            get { return GetString("ACItemUserControl_SearchToolTip"); }
        }

        public static string UnknownAccessControlElement
        {
            get { return GetString("UnknownAccessControlElement"); }
        }
    }
}
