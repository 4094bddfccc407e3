using System;
using System.Globalization;
using System.Xml;
using System.Text.RegularExpressions;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Plugin.GisMap.DRARIVEL;
using VideoOS.Shared.ServerAPI;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Plugin.GisMap.IoC;

namespace VideoOS.RemoteClient.Plugin.GisMap
{
    /// <summary>
    /// Content type plugin for the map view. It shows its setup item only when the master server
    /// has a registered event server of version 10.0 or later.
    /// </summary>
    public class GisMapContentType : ContentTypeBase, IContentTypePlugin
    {
        protected static VideoOSIconSourceBase _treeNodeIconSource;
        /// <summary>
        /// Service type id the service registrations are matched against to find the event server.
        /// </summary>
        private Guid _eventServerServiceType = new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA");
        private ContentTypeDrarivelMessageManager _drarivelMessageManager = new ContentTypeDrarivelMessageManager();

        public GisMapContentType()
        {
            // The icon source is static but is rebuilt by every constructor call, so the last
            // created instance sets it for all.
            _treeNodeIconSource = new VideoOSIconUriSource {Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Plugin.GisMap;component/resources/icons/icn16x16_single_smart_map.png")};
        }

        public override Guid Id
        {
            // Fixed id, so saved views can find this content type again. Changing it orphans views
            // stored with the old id.
            get { return new Guid("D1B3FF07-B45C-485A-944B-9BD2814636BA"); }
        }
        public override bool PrintableLive => false;

        public override bool PrintableBrowse => false;

        public override bool PrintableSetup => false;

        public override VideoOSIconSourceBase TreeNodeIconSource { get { return _treeNodeIconSource; } }
        public override string TreeNodeText { get { return resources.Strings.TreeNodeText; } }
        public override Type ViewItemType { get { return typeof(GisMapViewItem); } }

        /// <summary>
        ///     Will be called when a new ViewItem shall be created.
        ///     Plugin Developer is responsible for implementing a concrete viewitem.
        /// </summary>
        public override ViewItemBase GenerateViewItem()
        {
            return GenerateViewItem(Guid.NewGuid());
        }

        /// <summary>
        ///     Will be called when a new ViewItem shall be created with a predefined id.
        ///     Plugin Developer is responsible for implementing a concrete viewitem.
        /// </summary>
        /// <param name="uniqueIdentifier">The id of the new view item.</param>
        public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier)
        {
            return new GisMapViewItem(uniqueIdentifier);
        }
        /// <summary>
        /// Licensing follows whether the map control can be created, not a plugin license of its
        /// own.
        /// </summary>
        public override bool PluginLicenseOk { get { return SmartMapControlFactory.IsSmartMapAvailable(); }}

        /// <summary>
        /// The setup item is hidden when no event server of version 10.0 or later is registered.
        /// </summary>
        public override bool HideSetupItem { get { return !IsEVSInRegisteredServicesAndCorrectVersion(); }}

        public override void Init()
        {
            _drarivelMessageManager.Init();
        }

        private bool IsEVSInRegisteredServicesAndCorrectVersion()
        {
            // Only registrations for the master server are checked.
            var serverId = RemoteClient.Application.Application.ControllerManager.ServerCommandController.MasterServerInfo.Id;
            var serviceRegistrations = RemoteClient.Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServiceRegistrations(serverId);
            foreach (ServiceRegistration serviceRegistration in serviceRegistrations)
            {
                if (serviceRegistration.Type == _eventServerServiceType && GetEventServerVersion(serviceRegistration.ServiceData) >= new Version(10, 0, 0, 0))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Parses the Version element of the service data XML, for example "10.2b" gives 10.2.0.2.
        /// Empty data, a missing node or text that does not match the pattern gives 0.0.0.0. XML
        /// that does not parse throws from LoadXml.
        /// </summary>
        private Version GetEventServerVersion(string eventServerInfo)
        {
            if (!String.IsNullOrEmpty(eventServerInfo))
            {
                // This is version in a string like "5.2a", "1.0", etc.
                var eseInfoDocument = new XmlDocument();
                eseInfoDocument.LoadXml(eventServerInfo);
                XmlNode versionNode = eseInfoDocument.SelectSingleNode("EventServer/Version");
                if ((versionNode != null) && versionNode.HasChildNodes && versionNode.InnerText != String.Empty)
                {
                    // Returns "1.1a".
                    string systemInfo = versionNode.InnerText;
                    // Creates a regular expression.
                    Regex regex = new Regex(@"^(?<major>\d+)\.(?<minor>\d+)(?<revision>[a-z]?)$");
                    Match match = regex.Match(systemInfo);
                    if (match.Success)
                    {
                        // Minor and revision fall back to zero when their parsing throws.
                        int minor = 0;
                        int revision = 0;
                        try
                        {
                            minor = int.Parse(match.Groups["minor"].Value, CultureInfo.InvariantCulture);
                        }
                        catch (Exception)
                        {
                        }

                        try
                        {
                            // 'a' = 1, 'b' = 2, etc, as the event server writes it
                            revision = Math.Max(match.Groups["revision"].Value[0] - 96, 0);
                        }
                        catch (Exception)
                        {
                        }
                        // The revision goes into the fourth part of Version, so the build part is
                        // always zero.
                        return new Version(int.Parse(match.Groups["major"].Value, CultureInfo.InvariantCulture), minor, 0, revision);
                    }
                }
            }
            return new Version(0, 0, 0, 0);
        }

        /// <summary>
        ///     Will be called when a new ViewItem shall be created with a predefined id and position.
        ///     Plugin Developer is responsible for implementing a concrete viewitem.
        /// </summary>
        /// <param name="viewId">The id of the view.</param>
        /// <param name="positionInGrid">The position in the view grid.</param>
        public override ViewItemBase GenerateViewItem(Guid viewId, int positionInGrid)
        {
            // The view id and grid position are not used. A new random id is created, the same as
            // the parameterless overload.
            return new GisMapViewItem();
        }

        /// <summary>
        ///     Will be called by framework to
        ///     get a GisMapContentHolder for the specific viewitem and workroom.
        /// </summary>
        /// <param name="viewItem">The view item.</param>
        /// <param name="workroom">The workroom.</param>
        public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, IWorkroom workroom)
        {
            var contentHolder = new GisMapContentHolder(viewItem, workroom);
            return contentHolder;
        }

        /// <summary>
        ///     Will be called by framework to
        ///     get a properties control for a specific viewitem and workroom.
        /// </summary>
        /// <param name="viewItem">The view item.</param>
        /// <param name="workroom">The workroom.</param>
        public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem,
            IWorkroom workroom)
        {
            // Returning null means this content type has no properties panel.
            return null; // No properties
        }
    }
}
