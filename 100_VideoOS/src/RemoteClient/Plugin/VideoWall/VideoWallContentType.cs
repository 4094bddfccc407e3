using System;
using VideoOS.Platform.UI.Controls;
using static VideoOS.RemoteClient.Application.Application;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.WindowManager;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.VideoWall
{
    /// <summary>
    /// Contains method and properties that describes defines the VideoWall plugin as a content type according to the IContentTypePlugin and IPlugin interfaces.
    /// </summary>
    /// <seealso cref="VideoOS.RemoteClient.Application.Data.ContentTypes.ContentTypeBase" />
    /// <seealso cref="VideoOS.RemoteClient.Application.Common.Plugin.IContentTypePlugin" />
    // Public: the client's plug-in loader (038) creates the content types that the plug-in assembly exports.
    public class VideoWallContentType : ContentTypeBase, IContentTypePlugin, IPlugin
    {
        #region IContentTypePlugin implementation

        /// <summary>
        /// Gets the id of the video wall plugin.
        /// </summary>
        public override Guid Id
        {
            // the id of the plugin/content type must be the same as the id of the smart push add on plugin.
            get { return new Guid("5540029a-a075-46c5-a81c-48f1eee44ade"); }
        }

        /// <summary>
        /// Gets a value indicating whether the plugin supports browse mode.
        /// </summary>
        public override bool PrintableBrowse
        {
            // no browse mode
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the plugin supports live mode.
        /// </summary>
        public override bool PrintableLive
        {
            // no live mode
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the plugin supports setup mode.
        /// </summary>
        public override bool PrintableSetup
        {
            // no setup mode
            get { return false; }
        }

        /// <summary>
        /// This method is called by the system to fetch a PropertiesControl for the plugin.
        /// No property controls are available at the moment. Return null for now (which is why we skip the documentation param)
        /// </summary>
        /// <param name="viewItem">The view item that was the focus.</param>
        /// <param name="workroom">The workroom in which the control will be placed.</param>
        /// <returns>
        /// Not supported at the moment.
        /// </returns>
        public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, IWorkroom workroom)
        {
            // No properties panel is offered, so the host shows none for this content type.
            return null;
        }

        /// <summary>
        /// This method is called by the system to fetch a new instance of the plug-ins content holder.
        /// </summary>
        /// <param name="viewItem">The view item.</param>
        /// <param name="workroom">The workroom.</param>
        /// <returns>The plug-in content holder based on the provided view item.</returns>
        public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, IWorkroom workroom)
        {
            // create the content holder
            VideoWallContentHolder contentHolder = new VideoWallContentHolder(viewItem, workroom);

            return contentHolder;
        }

        /// <summary>
        /// This method is called by the system to fetch a new instance of the plug-ins ViewItem.
        /// </summary>
        /// <returns>A new instance of the plugin view item.</returns>
        public override ViewItemBase GenerateViewItem()
        {
            return GenerateViewItem(Guid.NewGuid());
        }

        /// <summary>
        /// This method is called by the system to fetch a new instance of the plug-ins ViewItem.
        /// </summary>
        /// <param name="uniqueIdentifier">The unique identifier for the view item.</param>
        /// <returns>A new instance of the plugin view item.</returns>
        public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier)
        {
            return new VideoWallViewItem(uniqueIdentifier);
        }

        /// <summary>
        /// This equals the type VideoViewViewItem.
        /// </summary>
        public override Type ViewItemType
        {
            get { return typeof(VideoWallViewItem);}
        }

        public override VideoOSIconSourceBase TreeNodeIconSource
        {
            get
            {
                return new VideoOSIconUriSource
                {
                    Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Plugin.VideoWall;component/Resources/Icons/icn16x16_single_smartwall.png")
                };
            }
        }

        /// <summary>
        /// Gets a value indicating whether the system (e.g. the server) allows the plugin to be used.
        /// </summary>
        public override bool PluginLicenseOk
        {
            get
            {
                bool result = false;
                // The licence counts as valid only when the client is online and system
                // information has loaded; otherwise false is returned.
                if (VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.IsOffline == false)
                {
                    if (VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.SystemInformation != null)
                    {
                        IServerConfiguration serverConfiguration = VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration;
                        var masterServerOptions = serverConfiguration.GetMasterServerOptions();

                        // The master server option decides first; the per-plugin licence below is
                        // looked at only when that option is off.
                        if (masterServerOptions.SmartWall)
                        {
                            result = true;
                        }
                        else if (int.TryParse(serverConfiguration.ServerProductInfo.MajorVersion, out int majorVersion) && majorVersion < 21)
                        {
                            // Check the license for old versions
                            License license = serverConfiguration.GetLicense(Id);
                            if (license != null && !string.IsNullOrEmpty(license.Data))
                            {
                                result = true;
                            }
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Text used in Tree Nodes in Setup
        /// </summary>
        public override string TreeNodeText
        {
            get { return VideoOS.RemoteClient.Application.Controllers.OemResourceController.Instance.SmartWallName; }
        }
        #endregion IContentTypePlugin implementation
    }
}
