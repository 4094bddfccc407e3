using System;
using System.IO;
using System.Reflection;
using VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Client;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.License;
using VideoOS.CustomDevelopment.AlarmMatrix.Common;

namespace VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin
{
	/// <summary>
	/// ProcessPlugin definition for the Alarm Matrix plugin.
	/// </summary>
	public class AlarmMatrixDefinition : PluginDefinition
    {
        private static System.Drawing.Image _treeNodeImage;

        /// <summary>
        /// Loads the embedded icon once per process. If the resource name does not match, the image
        /// stays null, and Icon and TreeNodeImage return null. The stream is left open because
        /// Image.FromStream needs it for as long as the image is used.
        /// </summary>
        static AlarmMatrixDefinition()
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            string myAssemblyName = myAssembly.GetName().Name;
            Stream imageStream = myAssembly.GetManifestResourceStream(myAssemblyName + ".Resources.AlarmMatrix.png");

            if (imageStream != null)
            {
                _treeNodeImage = System.Drawing.Image.FromStream(imageStream);
            }
        }

        internal static System.Drawing.Image TreeNodeImage
        {
            get { return _treeNodeImage; }
        }

        internal static string AlarmMatrixLicenseId = "Calbevia.CustomDevelopment.AlarmMatrixLicenseId";

        private System.Collections.Generic.List<ViewItemPlugin> _viewItemPlugin = new System.Collections.Generic.List<ViewItemPlugin>();

        private System.Collections.Generic.List<OptionsDialogPlugin> _optionsDialogPlugin = new System.Collections.Generic.List<OptionsDialogPlugin>();
       
        /// <summary>
        /// Initialize the plugin. 
        /// </summary>
        /// <remarks>
        /// Only creates the options dialog and view item plugins when running in the Smart Client.
        /// </remarks>
        public override void Init()
		{
            // Outside the Smart Client both lists stay empty, so the host gets no options page or
            // view item there.
            if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.SmartClient)
            {
                AlarmMatrixOptionsDialogPlugin alarmMatrixOptionsDialogPlugin = new AlarmMatrixOptionsDialogPlugin();
                _optionsDialogPlugin.Add(alarmMatrixOptionsDialogPlugin);

                // The view item plugin gets the options dialog's SettingObject, so the dialog
                // plugin must be created first.
                AlarmMatrixViewItemPlugin alarmMatrixViewItemPlugin = new AlarmMatrixViewItemPlugin(alarmMatrixOptionsDialogPlugin.SettingObject);
                _viewItemPlugin.Add(alarmMatrixViewItemPlugin);
            }
		}

		/// <summary>
		/// Close the ProcessPlugin.
		/// </summary>
		/// <remarks>
		/// Will be called from the VMS when the VMS application is closing.
		/// </remarks>
		public override void Close()
		{
            _viewItemPlugin.Clear();
            _optionsDialogPlugin.Clear();
		}

		/// <summary>
		/// The unique id for the Item Plugin.
		/// </summary>
		public override Guid Id
		{
			get { return Constants.AlarmMatrixPluginId; }
		}

		/// <summary>
		/// The name of the Plugin.
		/// </summary>
		public override string Name
		{
            // Name, Manufacturer and VersionString read the same constants as the assembly
            // attributes, so they always match the file properties.
            get { return ProductInfo.ProductName; }
		}

		/// <summary>
		/// Name of the manufacturer.
		/// </summary>
		public override string Manufacturer
		{
            get { return ProductInfo.Company; }
		}

		/// <summary>
		/// Version of the item.
		/// </summary>
		public override string VersionString
		{
            get { return ProductInfo.ProductVersion; }
		}

        public override System.Drawing.Image Icon
        {
            get
            {
                return _treeNodeImage;
            }
        }

        /// <summary>
        /// Describes the ViewItemPlugins exposed by the PluginDefinition object
        /// </summary>
        public override System.Collections.Generic.List<ViewItemPlugin> ViewItemPlugins
        {
            get
            {
                // The licence is checked on every read, so a change in licence state shows the
                // next time the host asks. Returning null exposes no view item.
                if (SiteLicenseHandler.LicenseOK)
                    return _viewItemPlugin;
                else
                    return null;
            }
        }

        public override System.Collections.Generic.List<OptionsDialogPlugin> OptionsDialogPlugins
        {
            get
            {
                if (SiteLicenseHandler.LicenseOK)
                    return _optionsDialogPlugin;
                else
                    return null;
            }
        }


        /// <summary>
        /// License requirements for this plugin
        /// </summary>
        public override System.Collections.ObjectModel.Collection<LicenseInformation> PluginLicenseRequest
        {
            get
            {
                return SiteLicenseHandler.GetLicenseInformations();
            }
        }       

    }
}
