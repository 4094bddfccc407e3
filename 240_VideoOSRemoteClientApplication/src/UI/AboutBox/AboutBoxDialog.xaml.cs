/*
 * Shows the About dialog and builds the data it binds to. The window creates an AboutBoxModel as
 * its DataContext. At construction the model gathers the product name, images, version text and a
 * plugin list from the OEM resource controller, the application state and the plugin managers.
 * Clicking a build-info line copies the model's prepared text to the clipboard. Copy feedback
 * appears next to the clicked element only when the clipboard write succeeds.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.AboutBox.resources;
using VideoOS.RemoteClient.Common;
using VideoOS.CommonUtility.Plugin;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI.Controls;
using VideoOS.UI.Common.WPF.Resources;
using Strings = VideoOS.RemoteClient.Application.UI.AboutBox.resources.Strings;

namespace VideoOS.RemoteClient.Application.UI.AboutBox
{
    /// <summary>
    /// About box dialog implemented with a xaml for enabaling OEM customization with styles and datatemplates
    /// </summary>
    public partial class AboutBoxDialog : Window
    {
        /// <summary>
        /// Shared clipboard service; the boolean that SetText returns decides whether feedback is
        /// shown.
        /// </summary>
        private readonly IClipboardService _clipboardService = ClipboardService.Instance;
        /// <summary>
        /// Kept for the dialog's lifetime, so every click reuses the same feedback object.
        /// </summary>
        private readonly ClipboardCopyFeedback _copyFeedback = new ClipboardCopyFeedback();

        /// <summary>
        /// Constructor
        /// </summary>
        public AboutBoxDialog()
        {
            InitializeComponent();
            // The model fills all its values in its own constructor, so bindings see complete data
            // as soon as the context is set.
            DataContext = new AboutBoxModel();
            // Follows the selected language's direction; a right-to-left language mirrors the
            // whole dialog layout.
            FlowDirection = LanguageControl.SelectedFlowDirection;
            VideoOSTheming.SetTheme(this, ThemeType.Dark);
        }

        /// <summary>
        /// Close the about box
        /// </summary>
        private void onCloseAboutBox(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Copy About box build info to the clipboard (or refresh timestamp on repeated clicks).
        /// </summary>
        private void onCopyBuildInfo(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marked handled first, so the click stops here even when nothing ends up being
            // copied.
            e.Handled = true;
            AboutBoxModel model = DataContext as AboutBoxModel;
            // A DataContext that is not an AboutBoxModel, or a clipboard write that reports
            // failure, ends the handler without any feedback.
            if (model == null || !_clipboardService.SetText(model.BuildInfoClipboardText))
            {
                return;
            }

            // The sender is passed as a FrameworkElement, or as null when it is not one, so the
            // feedback can be placed at the clicked line.
            _copyFeedback.Show(sender as FrameworkElement, VideoOS.UI.Common.WPF.Resources.Strings.ClipboardCopiedTooltip);
        }
    }

    /// <summary>
    /// Model class for datacontext of the AboutBox
    /// </summary>
    public class AboutBoxModel
    {
        /// <summary>
        /// Constructor for the AboutBox model
        /// </summary>
        public AboutBoxModel()
        {
            // Created before Initialize runs, because Initialize adds the plugin entries through
            // the Plugins property.
            _plugins = new ObservableCollection<string>();
            Initialize();
        }

        private void Initialize()
        {
            // Uses Hidden rather than Collapsed, so the space for the logo is kept in the layout
            // when it is turned off.
            IsPoweredBy = OemResourceController.Instance.PoweredByCalbeviaVisible
                              ? Visibility.Visible
                              : Visibility.Hidden;
            PoweredByImage = OemResourceController.Instance.PoweredByImage;
            ProductImageAboutBox = OemResourceController.Instance.ProductImageAboutBox;

            string productName;
            // In offline mode a separate product-name string, which also carries the version, is
            // shown.
            if (Application.ControllerManager.ApplicationController.IsOffline) 
            {
                productName = OemResourceController.Instance.ProductNameOfflineWithVersionDisplayString;
            }
            else
            {
                productName = OemResourceController.Instance.ProductNameWithVersionDisplayString;
            }
            
            // The "{0}" format only copies the string; a null product name becomes an empty
            // string.
            ProductName = string.Format(CultureInfo.CurrentCulture, "{0}", productName);
            // A revision of zero or less leaves the revision line empty; a revision of 5 is
            // inserted into the localized revision pattern.
            RevisionNumber = Application.Version.Revision <= 0
                                 ? string.Empty
                                 : string.Format(CultureInfo.CurrentCulture, Strings.AboutRevisionNumber,  Application.Version.Revision);
            Copyright = OemResourceController.Instance.CopyrightString ;
            BuildInstallerVersion = Application.Version.ToString();
            // Composed once here, so every later click copies this same text.
            BuildInfoClipboardText = BuildInfoText.Compose();
            
            // Lists only plugins that also implement IPlugin and report a valid license; each
            // entry reads like "Name v1.2 - Maker".
            foreach (IPluginIdentification plugin in PluginManager.GetPluginsOfType(typeof(IPluginIdentification), false))
            {
                IPlugin remoteClientPlugin = plugin as IPlugin;
                if (remoteClientPlugin != null && remoteClientPlugin.PluginLicenseOk)
                {
                    Plugins.Add(string.Format(CultureInfo.CurrentCulture, "{0} v{1} - {2}", plugin.Name, plugin.VersionString, plugin.Manufacturer));
                }
            }

            // Platform plugin definitions come after the licensed client plugins, and any flagged
            // for exclusion are skipped.
            foreach (PluginDefinition pluginDefinition in EnvironmentManager.Instance.AllPluginDefinitions)
            {
                if (!pluginDefinition.ExcludeFromAboutBox)
                {
                    string pluginname = pluginDefinition.Name;
                    // The first non-empty kind of sub-plugin supplies a suffix, checked in this
                    // order: item nodes (only when a shared node id is set), view items,
                    // background plugins, then side panels; "Maps" with a first view item "Map
                    // View" becomes "Maps, Map View".
                    if (pluginDefinition.SharedNodeId != Guid.Empty && pluginDefinition.ItemNodes != null && pluginDefinition.ItemNodes.Count > 0)
                    {
                        pluginname += ", " + pluginDefinition.ItemNodes[0].Name;
                    }
                    else if (pluginDefinition.ViewItemPlugins != null && pluginDefinition.ViewItemPlugins.Count > 0)
                    {
                        pluginname += ", " + pluginDefinition.ViewItemPlugins[0].Name;
                    }
                    else if (pluginDefinition.BackgroundPlugins != null && pluginDefinition.BackgroundPlugins.Count > 0)
                    {
                        pluginname += ", " + pluginDefinition.BackgroundPlugins[0].Name;
                    }
                    else if (pluginDefinition.SidePanelPlugins != null && pluginDefinition.SidePanelPlugins.Count > 0)
                    {
                        pluginname += ", " + pluginDefinition.SidePanelPlugins[0].Name;
                    }
                    // A definition with none of these lists keeps its bare name.
                    Plugins.Add(string.Format(CultureInfo.CurrentCulture, "{0} v{1} - {2}", pluginname, pluginDefinition.VersionString, pluginDefinition.Manufacturer));
                }
            }
        }

        /// <summary>
        /// The Product name
        /// </summary>
        public string ProductName { get; set; }

        
        /// <summary>
        /// Is "Powered by" visible
        /// </summary>
        public Visibility IsPoweredBy { get; set; }

        
        /// <summary>
        /// The Revision number
        /// </summary>
        public string RevisionNumber { get; set; }

        
        /// <summary>
        /// The Product Build Intstaller version
        /// </summary>
        public string BuildInstallerVersion { get; set; }

        /// <summary>
        /// Plain text copied when the user clicks on a build-info line.
        /// </summary>
        public string BuildInfoClipboardText { get; private set; }


        /// <summary>
        /// The product copyright
        /// </summary>
        public string Copyright { get; set; }


        /// <summary>
        /// The product imagebrush for the About box
        /// </summary>
        public ImageSource ProductImageAboutBox { get; set; }


        /// <summary>
        /// The "Powered by" image brush
        /// </summary>
        public ImageSource PoweredByImage { get; set; }


        /// <summary>
        /// The Plugins
        /// </summary>
        private ObservableCollection<string> _plugins;

        /// <summary>
        /// The Plugins
        /// </summary>
        public ObservableCollection<string> Plugins
        {
            // There is only a getter, so bindings always see the single collection that Initialize
            // filled.
            get { return _plugins; }
        }
    }
}
