using System;
using System.Globalization;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTree;

using VideoOS.Administration.Class;
using VideoOS.Administration.Controls.Properties;
using VideoOS.Common.Interfaces;
using VideoOS.Utilities.Sorting;

using VideoOS.Common.Integration.Configuration;
using VideoOS.Administration.Client;
using VideoOS.Management.VmoClient;

using Device = VideoOS.Common.Integration.Configuration.Device;
using DeviceGroup = VideoOS.Common.Integration.Configuration.DeviceGroup;
using Recorder = VideoOS.Common.Integration.Configuration.Recorder;
using Monitor = VideoOS.Management.VmoClient.Monitor;

namespace VideoOS.Administration.Controls
{
    #region DeviceGroupInfoTree class

    /// <summary>
    /// Info about device group tree
    /// </summary>
    public sealed class DeviceGroupInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
    {
        /// <summary>
        /// Expanded icon for device group
        /// </summary>
        public static Bitmap ExpandedIcon;

        /// <summary>
        /// Collapsed icon for device group
        /// </summary>
        public static Bitmap CollapsedIcon;

        /// <summary>
        /// Overlay icon for device group
        /// </summary>
        public static Bitmap BuiltInOverlay;

        /// <summary>
        /// Overlay icon for exanded device group
        /// </summary>
        public static Bitmap BuiltInOverlayExpanded;

        /// <summary>
        /// Gets of sets device group
        /// </summary>
        public DeviceGroup DeviceGroup { get; private set; }

        /// <summary>
        /// True if children are loaded
        /// </summary>
        public bool ChildrenLoaded { get; set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceGroupInfoTree"/> class.
        /// </summary>
        /// <param name="deviceGroup">Device group.</param>
        public DeviceGroupInfoTree(DeviceGroup deviceGroup)
        {
            DeviceGroup = deviceGroup;
            ChildrenLoaded = false;
        }

        /// <summary>
        /// Renders icon for device group
        /// </summary>
        /// <param name="expanded">True if the device group folder is expanded</param>
        /// <returns>Device group icon</returns>
        public Bitmap RenderIcon(bool expanded)
        {
            // Each call builds a new bitmap from the shared static icon, so the overlay drawn next
            // never changes the static images that every device group node uses.
            Bitmap newIcon = new Bitmap(expanded ? ExpandedIcon : CollapsedIcon);
            try
            {
                // DeviceGroup being null, or a missing overlay bitmap, ends up in the empty catch.
                // The node then shows the plain folder icon with no overlay, not an error.
                if (DeviceGroup.BuiltIn)
                    newIcon = Overlay(newIcon, expanded ? BuiltInOverlayExpanded : BuiltInOverlay);
            }
            catch
            {
            }

            return newIcon;
        }

        /// <summary>
        /// Gets tooltip for device group
        /// </summary>
        /// <value>The tool tip.</value>
        public string ToolTip
        {
            get { return DeviceGroup.Description; }
        }

        /// <summary>
        /// Device groups and added groups both return 1, so the two kinds share one sort group.
        /// Their CompareTo methods give 0 for each other, so a mixed pair sorts as equal.
        /// </summary>
        int ITreeSortComparable.SortOrderGroup
        {
            get { return 1; }
        }

        string ITreeSortComparable.SortKey
        {
            get { return DeviceGroup.Name; }
        }

        int ITreeSortComparable.CompareTo(object other)
        {
            // A node of any other type compares as equal. This leaves order between different node
            // kinds to SortOrderGroup, not to this method.
            DeviceGroupInfoTree otherDeviceGroup = other as DeviceGroupInfoTree;
            if (otherDeviceGroup == null)
            {
                return 0;
            }

            // Built-in groups always come before user-made groups, whatever their names. Names
            // only decide the order within the same BuiltIn value.
            if (DeviceGroup.BuiltIn != otherDeviceGroup.DeviceGroup.BuiltIn)
            {
                if (DeviceGroup.BuiltIn)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
            // The alphanumeric comparer is used rather than ordinal order, so names that differ
            // only in the number, such as "Group 2" and "Group 10", are meant to sort by number.
            return AlphanumericComparatorFast.CompareStrings(
                DeviceGroup.Name,
                otherDeviceGroup.DeviceGroup.Name);
        }
    }
    #endregion DeviceGroupInfoTree class

    #region VirtualDeviceGroupInfoTree class

    /// <summary>
    /// Added device group info tree
    /// </summary>
    public sealed class VirtualDeviceGroupInfoTree : ITreeSortComparable
    {
        /// <summary>
        /// Expanded icon for device group
        /// </summary>
        public static Bitmap AddedExpandedIcon;

        /// <summary>
        /// Collapsed icon for device group
        /// </summary>
        public static Bitmap AddedCollapsedIcon;

        /// <summary>
        /// Ultra tree noe
        /// </summary>
        UltraTreeNode node;

        /// <summary>
        /// Gets or sets partent id of added device group 
        /// </summary>
        public Guid ParentID { get; private set; }

        /// <summary>
        /// Gets ID of device group
        /// </summary>
        public Guid ID
        {
            // The node key has to be a Guid string. Any other key makes the Guid constructor throw
            // each time ID is read.
            get { return new Guid(node.Key); }
        }

        /// <summary>
        /// Gets name of device group
        /// </summary>
        public string Name
        {
            // The name is read from the tree node on each access, so renaming the node's text
            // renames the group here too.
            get { return node.Text; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualDeviceGroupInfoTree"/> class.
        /// Added device group can be sub-group of existing device group and replacing it. 
        /// Or added device group can be sub-group of other added device group.
        /// </summary>
        /// <param name="node">Ultra tree node</param>
        /// <param name="parentId">The parent ID.</param>
        public VirtualDeviceGroupInfoTree(UltraTreeNode node, Guid parentId)
        {
            this.node = node;
            ParentID = parentId;
        }

        /// <summary>
        /// Renders icon for added device group
        /// </summary>
        /// <param name="expanded">True if the device group folder is expanded</param>
        /// <returns>Added device group icon</returns>
        public Bitmap RenderIcon(bool expanded)
        {
            // The static icons must be assigned before the first render. If they are not, the
            // Bitmap constructor throws.
            return new Bitmap(expanded ? AddedExpandedIcon : AddedCollapsedIcon);
        }

        int ITreeSortComparable.SortOrderGroup
        {
            get { return 1; }
        }

        string ITreeSortComparable.SortKey
        {
            // The sort key follows the live node text, so a rename moves the node on the next
            // sort.
            get { return node.Text; }
        }

        int ITreeSortComparable.CompareTo(object other)
        {
            VirtualDeviceGroupInfoTree otherDeviceGroup = other as VirtualDeviceGroupInfoTree;
            if (otherDeviceGroup == null)
            {
                return 0;
            }
            return AlphanumericComparatorFast.CompareStrings(
                ((ITreeSortComparable) this).SortKey,
                ((ITreeSortComparable) otherDeviceGroup).SortKey);
        }
    }
    #endregion VirtualDeviceGroupInfoTree class

    #region DeviceInfoTree class

    /// <summary>
    /// Device info tree.
    /// </summary>
    public sealed class DeviceInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
    {
        /// <summary>
        /// Recording overlay icon.
        /// </summary>
        public static Bitmap RecordingOverlay;

        /// <summary>
        /// Started overlay icon.
        /// </summary>
        public static Bitmap StartedOverlay;

        /// <summary>
        /// Stopped overlay icon.
        /// </summary>
        public static Bitmap StoppedOverlay;

        private readonly Bitmap _deviceIcon;
        private LiveStreamDeviceStatus _status;
        private readonly int _deviceTypeSortOrder;

        /// <summary>
        /// Gets or sets device.
        /// </summary>
        /// <value>The device.</value>
        public Device Device { get; private set; }

        
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceInfoTree"/> class.
        /// </summary>
        /// <param name="device">Device.</param>
        /// <param name="icon">Icon.</param>
        /// <param name="deviceTypeSortOrder">Integer representing order of device type</param>
        public DeviceInfoTree(Device device, Bitmap icon, int deviceTypeSortOrder)
        {
            Device = device;
            _deviceIcon = icon;
            _deviceTypeSortOrder = deviceTypeSortOrder;
        }

        /// <summary>
        /// Renders icon.
        /// </summary>
        /// <param name="e">EventArgs containing LiveStreamDeviceStatus</param>
        /// <returns>Device icon.</returns>
        public override Bitmap RenderIcon(EventArgs e)
        {
            Bitmap newIcon = new Bitmap(_deviceIcon);

            // Only a LiveStreamStatusEventArgs updates the stored status. Any other EventArgs, or
            // null, redraws with the last status received, so the overlays stay until a new status
            // comes in.
            LiveStreamStatusEventArgs args = e as LiveStreamStatusEventArgs;
            if(args != null)
            {
                _status = args.Status;
            }

            try
            {
                // Disabled state comes first. Either a disabled device or disabled hardware shows
                // only the disabled overlay, and the live status is then ignored.
                if (Device.Enabled == false || Device.IPHardware.Enabled == false)
                {
                    newIcon = Overlay(newIcon, DisabledOverlay);
                }
                else if (_status != null)
                {
                    // Status overlays have a set priority: error, then database repair, then
                    // started, then stopped. Only one of these is drawn, but recording can add a
                    // second overlay on top of started.
                    if (_status.Error)
                    {
                        newIcon = Overlay(newIcon, ErrorOverlay);
                    }
                    else if (_status.DbRepairInProgress)
                    {
                        newIcon = Overlay(newIcon, RepairDbOverlay);
                    }
                    else if(_status.IsStarted)
                    {
                        newIcon = Overlay(newIcon, StartedOverlay);
                        // The recording overlay is drawn after the started overlay, so it appears
                        // above it on the same icon.
                        if (_status.IsRecording)
                        {
                            newIcon = Overlay(newIcon, RecordingOverlay);
                        }
                    }
                    else
                    {
                        newIcon = Overlay(newIcon, StoppedOverlay);
                    }
                }
            }
            catch (Exception)
            {
                //whoops - something went wrong - but we don't care!
            }
            return newIcon;
        }

        /// <summary>
        /// Gets tool tip.
        /// </summary>
        /// <value>The tool tip.</value>
        public string ToolTip
        {
            get
            {
                string s = Device.Description;

                // Status text replaces the description only for an enabled device on enabled
                // hardware that has received a status. In every other case the tooltip is the
                // description.
                if (Device.Enabled && Device.IPHardware.Enabled && _status != null)
                {
                    if (_status.Error)
                    {
                        // When several error flags are set, only the first one in this order is
                        // shown: connection, license, database write, overflow. If none of them is
                        // set, the general error text is used.
                        if (_status.ErrorNotConnected)
                        {
                            s = Forms.IconTipErrorConnection;
                        }
                        else if (_status.ErrorNotLicensed)
                        {
                            s = Forms.IconTipErrorLicense;
                        }
                        else if (_status.ErrorWriteDb)
                        {
                            s = Forms.IconTipErrorWriteDb;
                        }
                        else if (_status.ErrorOverflow)
                        {
                            s = Forms.IconTipErrorOverflow;
                        }
                        else
                        {
                            s = Forms.IconTipErrorGeneral;
                        }
                    }
                    else if (_status.DbRepairInProgress)
                    {
                        s = Forms.IconTipErrorDbRepair;
                    }
                }
                return s;
            }
        }
        int ITreeSortComparable.SortOrderGroup
        {
            // Group 9 sorts devices after the lower-numbered groups, such as folders (1–4), and
            // before video walls (10).
            get { return 9; }
        }

        string ITreeSortComparable.SortKey
        {
            get { return Device.Name; }
        }

        int ITreeSortComparable.CompareTo(object other)
        {
            DeviceInfoTree otherDevice = other as DeviceInfoTree;
            if (otherDevice == null)
            {
                return 0;
            }

            int result;
            // Device type order decides first, and the name only breaks ties. An equal type and
            // equal name give 0.
            if (_deviceTypeSortOrder != otherDevice._deviceTypeSortOrder)
            {
                result = _deviceTypeSortOrder.CompareTo(otherDevice._deviceTypeSortOrder);
            }
            else
            {
                result = AlphanumericComparatorFast.CompareStrings(
                    Device.Name,
                    otherDevice.Device.Name);
            }
            return result;
        }
    }

    #endregion DeviceInfoTree class

    #region AvhsTunnelServerInfoTree class

    /// <summary>
    /// Tunnel server info tree
    /// </summary>
    public sealed class AvhsTunnelServerInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
    {
        private readonly Bitmap _hostingServerIcon;
        
        /// <summary>
        /// Gets or sets tunnel server
        /// </summary>
        /// <value>The tunnel server.</value>
        public AxisTunnelServer HostingServer { get; private set; }

        /// <summary>
        /// True if children are loaded
        /// </summary>
        public bool ChildrenLoaded { get; set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="AvhsTunnelServerInfoTree"/> class.
        /// </summary>
        /// <param name="hostingServer">Hosting server.</param>
        /// <param name="icon">Icon.</param>
        public AvhsTunnelServerInfoTree(AxisTunnelServer hostingServer, Bitmap icon)
        {
            HostingServer = hostingServer;
            _hostingServerIcon = icon;
        }

        /// <summary>
        /// Renders icon.
        /// </summary>
        /// <param name="e">EventArgs</param>
        /// <returns>Tunnel server icon.</returns>
        public override Bitmap RenderIcon(EventArgs e)
        {
            // The bitmap is copied, so a caller that disposes the returned icon leaves the shared
            // source icon untouched.
            Bitmap newIcon = new Bitmap(_hostingServerIcon);
            return newIcon;
        }

        /// <summary>
        /// Gets tool tip.
        /// </summary>
        /// <value>The tool tip.</value>
        public string ToolTip
        {
            get
            {
                string s = "";

                // A description that is null, empty or only whitespace falls back to the server
                // name, so the tooltip is not left blank.
                if (string.IsNullOrWhiteSpace(HostingServer.Description))
                {
                    s = HostingServer.Name;
                }
                else
                {
                    s = HostingServer.Description;
                }
                return s;
            }
        }
        int ITreeSortComparable.SortOrderGroup
        {
            get { return 20; }
        }

        string ITreeSortComparable.SortKey
        {
            get { return HostingServer.Name; }
        }

        int ITreeSortComparable.CompareTo(object other)
        {
            AvhsTunnelServerInfoTree otherDevice = other as AvhsTunnelServerInfoTree;
            if (otherDevice == null)
            {
                return 0;
            }

            return AlphanumericComparatorFast.CompareStrings(
                HostingServer.Name,
                otherDevice.HostingServer.Name);
        }
    }

    #endregion AvhsTunnelServerInfoTree class

    #region SiteTreeNodeData class

    /// <summary>
    /// Site info tree.
    /// </summary>
    public class SiteTreeNodeData
    {
        /// <summary>
        /// Gets or sets node type.
        /// </summary>
        /// <value>The node type.</value>
        public SiteTreeNodeType NodeType { get; set; }
        /// <summary>
        /// Gets or sets child site.
        /// </summary>
        /// <value>The child site.</value>
        public ChildSite ChildSite { get; set; }
        /// <summary>
        /// Gets or sets camera device group.
        /// </summary>
        /// <value>The camera device group.</value>
        public CameraDeviceGroup CameraDeviceGroup { get; set; }
        /// <summary>
        /// Gets or sets camera device.
        /// </summary>
        /// <value>The camera device.</value>
        public CameraDevice CameraDevice { get; set; }

        /// <summary>
        /// Gets or sets vmo client.
        /// </summary>
        /// <value>The vmo client.</value>
        public IVmoClient VmoClient { get; set; }

        /// <summary>
        /// Gets site tree node id 
        /// </summary>
        /// <value>Site tree node Id.</value>
        public string Id
        {
            get
            {
                // The ID is built from the field that matches NodeType, upper-cased with the
                // invariant culture, so it matches across cultures and case. If a settable
                // property is later cleared to null, this throws NullReferenceException.
                if (NodeType == SiteTreeNodeType.HomeSite)
                    return VmoClient.ManagementServer.Id.ToString().ToUpperInvariant();
                else if (NodeType == SiteTreeNodeType.ChildSite)
                    return ChildSite.Id.ToString().ToUpperInvariant();
                else if (NodeType == SiteTreeNodeType.Group)
                    return CameraDeviceGroup.Id.ToString().ToUpperInvariant();
                else // SiteTreeNodeType.Camera
                    return CameraDevice.Id.ToString().ToUpperInvariant();
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SiteTreeNodeData"/> class.
        /// </summary>
        /// <param name="vmoClient">The VMO client.</param>
        public SiteTreeNodeData(IVmoClient vmoClient)
        {
            // Each constructor checks exactly the objects its node type needs and sets the rest to
            // null, so NodeType and the non-null fields always agree at construction.
            if (vmoClient == null)
                throw new ArgumentNullException("vmoClient");
            VmoClient = vmoClient;
            ChildSite = null;
            CameraDeviceGroup = null;
            CameraDevice = null;
            NodeType = SiteTreeNodeType.HomeSite;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SiteTreeNodeData"/> class.
        /// </summary>
        /// <param name="childSite">Child site.</param>
        public SiteTreeNodeData(ChildSite childSite)
        {
            if (childSite == null)
                throw new ArgumentNullException("childSite");
            // A child-site node has no VmoClient. Its Id comes only from ChildSite.
            VmoClient = null;
            ChildSite = childSite;
            CameraDeviceGroup = null;
            CameraDevice = null;
            NodeType = SiteTreeNodeType.ChildSite;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SiteTreeNodeData"/> class.
        /// </summary>
        /// <param name="vmoClient">The VMO client.</param>
        /// <param name="deviceGroup">Camera device group.</param>
        public SiteTreeNodeData(IVmoClient vmoClient, CameraDeviceGroup deviceGroup)
        {
            if (vmoClient == null)
                throw new ArgumentNullException("vmoClient");
            if (deviceGroup == null)
                throw new ArgumentNullException("deviceGroup");
            VmoClient = vmoClient;
            ChildSite = null;
            CameraDeviceGroup = deviceGroup;
            CameraDevice = null;
            NodeType = SiteTreeNodeType.Group;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SiteTreeNodeData"/> class.
        /// </summary>
        /// <param name="vmoClient">The VMO client.</param>
        /// <param name="device">Device.</param>
        public SiteTreeNodeData(IVmoClient vmoClient, CameraDevice device)
        {
            if (vmoClient == null)
                throw new ArgumentNullException("vmoClient");
            if (device == null)
                throw new ArgumentNullException("device");
            VmoClient = vmoClient;
            ChildSite = null;
            CameraDeviceGroup = null;
            CameraDevice = device;
            NodeType = SiteTreeNodeType.Camera;
        }
    }
    #endregion SiteTreeNodeData class

    #region AvhsHardwareInfoTree class

    /// <summary>
    /// Hardware info tree.
    /// </summary>
    public sealed class AvhsHardwareInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
    {
        private readonly Bitmap _redOverlayIcon;
        private readonly Bitmap _yellowOverlayIcon;
        private readonly Bitmap _greenOverlayIcon;
        private readonly Bitmap _hostedHardwareIcon;

        /// <summary>
        /// Gets or sets hosting server
        /// </summary>
        /// <value>The Hosting server.</value>
        public AxisTunnelServer HostingServer { get; private set; }
        /// <summary>
        /// Gets or sets hosted hardware
        /// </summary>
        /// <value>The Hosted hardware.</value>
        public AxisOneClickCamera HostedHardware { get; private set; }
        /// <summary>
        /// Gets or sets status
        /// </summary>
        /// <value>The status.</value>
        public AvhsHardwareStatus Status { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AvhsHardwareInfoTree"/> class.
        /// </summary>
        /// <param name="hostingServer">Hosting server.</param>
        /// <param name="hostedHardware">Hosted hardware.</param>
        /// <param name="hostedHardwareIcon">Icon for the hardware.</param>
        /// <param name="redOverlayIcon">Red overlay.</param>
        /// <param name="yellowOverlayIcon">Yellow overlay.</param>
        /// <param name="greenOverlayIcon">Green overlay.</param>
        public AvhsHardwareInfoTree(AxisTunnelServer hostingServer, AxisOneClickCamera hostedHardware, Bitmap hostedHardwareIcon, Bitmap redOverlayIcon, Bitmap yellowOverlayIcon, Bitmap greenOverlayIcon)
        {
            HostingServer = hostingServer;
            HostedHardware = hostedHardware;
            _hostedHardwareIcon = hostedHardwareIcon;
            _redOverlayIcon = redOverlayIcon;
            _yellowOverlayIcon = yellowOverlayIcon;
            _greenOverlayIcon = greenOverlayIcon;
            Status = AvhsHardwareStatus.Unknown;
        }

        /// <summary>
        /// Renders icon.
        /// </summary>
        /// <param name="e">EventArgs object containing node to render</param>
        /// <returns>Hardware icon.</returns>
        public override Bitmap RenderIcon(EventArgs e)
        {
            Bitmap newIcon = new Bitmap(_hostedHardwareIcon);

            // Unknown, the value set in the constructor, matches no case here, so it draws no
            // overlay. The tooltip still reports it.
            switch (Status)
            {
                // The red overlay means not connected, yellow means connected but not added, and
                // green means added. Each state draws at most one overlay.
                case AvhsHardwareStatus.NotConnected:
                    newIcon = Overlay(newIcon, _redOverlayIcon);
                    break;
                case AvhsHardwareStatus.ConnectedNotAdded:
                    newIcon = Overlay(newIcon, _yellowOverlayIcon);
                    break;
                case AvhsHardwareStatus.Added:
                    newIcon = Overlay(newIcon, _greenOverlayIcon);
                    break;
            }

            return newIcon;
        }

        /// <summary>
        /// Gets tool tip.
        /// </summary>
        /// <value>The tool tip.</value>
        public string ToolTip
        {
            get
            {
                string s = "";

                // The name or description picked here is used only if Status is outside the four
                // cases below. Every known status replaces it with a fixed status text.
                if (string.IsNullOrWhiteSpace(HostedHardware.Description))
                {
                    s = HostedHardware.Name;
                }
                else
                {
                    s = HostedHardware.Description;
                }

                switch (Status)
                {
                    case AvhsHardwareStatus.NotConnected:
                        s = Forms.AxisIconTipNotSTServerNotHardware;
                        break;
                    case AvhsHardwareStatus.ConnectedNotAdded:
                        s = Forms.AxisIconTipSTServerNotHardware;
                        break;
                    case AvhsHardwareStatus.Added:
                        s = Forms.AxisIconTipHardwareAdded;
                        break;
                    case AvhsHardwareStatus.Unknown:
                        s = Forms.AxisIconTipUnknowHardwareStatus;
                        break;
                }

                return s;
            }
        }
        int ITreeSortComparable.SortOrderGroup
        {
            // Group 21 puts hosted hardware right after the tunnel servers (20).
            get { return 21; }
        }

        string ITreeSortComparable.SortKey
        {
            get { return HostedHardware.Name; }
        }

        int ITreeSortComparable.CompareTo(object other)
        {
            AvhsHardwareInfoTree otherDevice = other as AvhsHardwareInfoTree;
            if (otherDevice == null)
            {
                return 0;
            }

            return AlphanumericComparatorFast.CompareStrings(
                HostedHardware.Name,
                otherDevice.HostedHardware.Name);
        }
    }
    #endregion AvhsHardwareInfoTree class

    #region VideoWallInfoTree class

    /// <summary>
    /// VideoWall info tree.
    /// </summary>
    public sealed class VideoWallInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
    {
        private readonly Bitmap primaryIcon;

        /// <summary>
        /// Gets or sets video wall
        /// </summary>
        /// <value>The video wall.</value>
        public VideoWall VideoWall { get; private set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallInfoTree"/> class.
        /// </summary>
        /// <param name="videoWall">Video wall.</param>
        /// <param name="icon">Icon.</param>
        public VideoWallInfoTree(VideoWall videoWall, Bitmap icon)
        {
            VideoWall = videoWall;
            this.primaryIcon = icon;
        }

        /// <summary>
        /// Renders icon.
        /// </summary>
        /// <param name="e">EventArgs</param>
        /// <returns>VideoWall icon.</returns>
        public override Bitmap RenderIcon(EventArgs e)
        {
            // A copy is returned, so disposing it or drawing on it never changes the icon passed
            // to the constructor.
            Bitmap newIcon = new Bitmap(primaryIcon);
            return newIcon;
        }

        /// <summary>
        /// Gets tool tip.
        /// </summary>
        /// <value>The tool tip.</value>
        public string ToolTip
        {
            get
            {
                string s = VideoWall.Description;

                return s;
            }
        }
        int ITreeSortComparable.SortOrderGroup
        {
            get { return 10; }
        }

        string ITreeSortComparable.SortKey
        {
            get { return VideoWall.Name; }
        }

        int ITreeSortComparable.CompareTo(object other)
        {
            VideoWallInfoTree otherVideoWall = other as VideoWallInfoTree;
            if (otherVideoWall == null)
            {
                return 0;
            }

            return AlphanumericComparatorFast.CompareStrings(
                VideoWall.Name,
                otherVideoWall.VideoWall.Name);
        }
    }
    #endregion VideoWallInfoTree class

    #region VideoWallMonitorInfoTree class

    /// <summary>
    /// VideoWall Monitor info tree.
    /// </summary>
    public sealed class VideoWallMonitorInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
    {
        private readonly Bitmap primaryIcon;

        /// <summary>
        /// Gets or sets video wall monitor
        /// </summary>
        /// <value>The monitor.</value>
        public Monitor Monitor { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallMonitorInfoTree"/> class.
        /// </summary>
        /// <param name="monitor">Video wall monitor.</param>
        /// <param name="icon">Icon.</param>
        public VideoWallMonitorInfoTree(Monitor monitor, Bitmap icon)
        {
            Monitor = monitor;
            this.primaryIcon = icon;
        }

        /// <summary>
        /// Renders icon.
        /// </summary>
        /// <param name="e">EventArgs</param>
        /// <returns>VideoWall Monitor icon.</returns>
        public override Bitmap RenderIcon(EventArgs e)
        {
            Bitmap newIcon = new Bitmap(primaryIcon);
            return newIcon;
        }

        /// <summary>
        /// Gets tool tip.
        /// </summary>
        /// <value>The tool tip.</value>
        public string ToolTip
        {
            get
            {
                string s = Monitor.Description;

                return s;
            }
        }
        int ITreeSortComparable.SortOrderGroup
        {
            get { return 11; }
        }

        string ITreeSortComparable.SortKey
        {
            get { return Monitor.Name; }
        }

        int ITreeSortComparable.CompareTo(object other)
        {
            VideoWallMonitorInfoTree otherVideoWallMonitor = other as VideoWallMonitorInfoTree;
            if (otherVideoWallMonitor == null)
            {
                return 0;
            }

            return AlphanumericComparatorFast.CompareStrings(
                Monitor.Name,
                otherVideoWallMonitor.Monitor.Name);
        }
    }
    #endregion VideoWallMonitorInfoTree class

    #region VideoWallPresetInfoTree class

    /// <summary>
    /// VideoWall preset info tree.
    /// </summary>
    public sealed class VideoWallPresetInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
    {
        private readonly Bitmap primaryIcon;

        /// <summary>
        /// Gets or sets VideoWallPreset
        /// </summary>
        /// <value>The preset.</value>
        public VideoWallPreset Preset { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallPresetInfoTree"/> class.
        /// </summary>
        /// <param name="preset">Video wall preset.</param>
        /// <param name="icon">Icon.</param>
        public VideoWallPresetInfoTree(VideoWallPreset preset, Bitmap icon)
        {
            Preset = preset;
            this.primaryIcon = icon;
        }

        /// <summary>
        /// Renders icon.
        /// </summary>
        /// <param name="e">EventArgs</param>
        /// <returns>VideoWall Preset icon.</returns>
        public override Bitmap RenderIcon(EventArgs e)
        {
            Bitmap newIcon = new Bitmap(primaryIcon);
            return newIcon;
        }

        /// <summary>
        /// Gets tool tip.
        /// </summary>
        /// <value>The tool tip.</value>
        public string ToolTip
        {
            get
            {
                string s = Preset.Description;

                return s;
            }
        }
        int ITreeSortComparable.SortOrderGroup
        {
            get { return 12; }
        }

        string ITreeSortComparable.SortKey
        {
            get { return Preset.Name; }
        }

        int ITreeSortComparable.CompareTo(object other)
        {
            VideoWallPresetInfoTree otherVideoWallPreset = other as VideoWallPresetInfoTree;
            if (otherVideoWallPreset == null)
            {
                return 0;
            }

            return AlphanumericComparatorFast.CompareStrings(
                Preset.Name,
                otherVideoWallPreset.Preset.Name);
        }
    }
    #endregion VideoWallPresetInfoTree class

    #region ViewGroupInfoTree class

    /// <summary>
    /// ViewGroup info tree.
    /// </summary>
    public sealed class ViewGroupInfoTree : IInfoTreeToolTip, ITreeSortComparable
    {
        /// <summary>
        /// Gets or sets view group
        /// </summary>
        /// <value>The view group.</value>
        public PublicViewGroup ViewGroup { get; private set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewGroupInfoTree"/> class.
        /// </summary>
        /// <param name="viewGroup">View group.</param>
        public ViewGroupInfoTree(PublicViewGroup viewGroup)
        {
            ViewGroup = viewGroup;
        }

        /// <summary>
        /// Gets tool tip.
        /// </summary>
        /// <value>The tool tip.</value>
        public string ToolTip
        {
            get
            {
                return ViewGroup.Description;
            }
        }
        int ITreeSortComparable.SortOrderGroup
        {
            // Group 2 places view groups after device groups (1) and before drives (3).
            get { return 2; }
        }

        string ITreeSortComparable.SortKey
        {
            get { return ViewGroup.Name; }
        }

        int ITreeSortComparable.CompareTo(object other)
        {
            ViewGroupInfoTree otherViewGroup = other as ViewGroupInfoTree;
            if (otherViewGroup == null)
            {
                return 0;
            }

            return AlphanumericComparatorFast.CompareStrings(
                ViewGroup.Name,
                otherViewGroup.ViewGroup.Name);
        }
    }
    #endregion ViewGroupInfoTree class

    #region UserDefinedEventInfoTree class

    /// <summary>
    /// UserDefinedEvent info tree.
    /// </summary>
    public sealed class UserDefinedEventInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
    {
        private readonly Bitmap primaryIcon;

        /// <summary>
        /// Gets or sets UserDefinedEvent
        /// </summary>
        /// <value>Te UserDefinedEvent.</value>
        public UserDefinedEvent UserDefinedEvent { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEventInfoTree"/> class.
        /// </summary>
        /// <param name="userDefinedEvent">User defined event.</param>
        /// <param name="icon">Icon.</param>
        public UserDefinedEventInfoTree(UserDefinedEvent userDefinedEvent, Bitmap icon)
        {
            UserDefinedEvent = userDefinedEvent;
            this.primaryIcon = icon;
        }

        /// <summary>
        /// Renders icon.
        /// </summary>
        /// <param name="e">EventArgs</param>
        /// <returns>User defined event icon.</returns>
        public override Bitmap RenderIcon(EventArgs e)
        {
            Bitmap newIcon = new Bitmap(primaryIcon);
            return newIcon;
        }

        /// <summary>
        /// Gets tool tip.
        /// </summary>
        /// <value>The tool tip.</value>
        public string ToolTip
        {
            get
            {
                // The tooltip shows the event name, not a description.
                return UserDefinedEvent.Name;
            }
        }
        int ITreeSortComparable.SortOrderGroup
        {
            get { return 13; }
        }

        string ITreeSortComparable.SortKey
        {
            get { return UserDefinedEvent.Name; }
        }

        int ITreeSortComparable.CompareTo(object other)
        {
            UserDefinedEventInfoTree otherUserDefinedEvent = other as UserDefinedEventInfoTree;
            if (otherUserDefinedEvent == null)
            {
                return 0;
            }

            return AlphanumericComparatorFast.CompareStrings(
                UserDefinedEvent.Name,
                otherUserDefinedEvent.UserDefinedEvent.Name);
        }
    }
    #endregion UserDefinedEventInfoTree class

    #region OldUserDefinedEventInfoTree class

    /// <summary>
    /// OldUserDefinedEvent info tree.
    /// </summary>
    public sealed class OldUserDefinedEventInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
    {
        private readonly Bitmap primaryIcon;

        /// <summary>
        /// Gets or sets OldUserDefinedEvent
        /// </summary>
        /// <value>The OldUserDefinedEvent.</value>
        public UserDefinedEvent UserDefinedEvent { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OldUserDefinedEventInfoTree"/> class.
        /// </summary>
        /// <param name="userDefinedEvent">User defined event.</param>
        /// <param name="icon">Icon.</param>
        public OldUserDefinedEventInfoTree(UserDefinedEvent userDefinedEvent, Bitmap icon)
        {
            UserDefinedEvent = userDefinedEvent;
            this.primaryIcon = icon;
        }

        /// <summary>
        /// Renders icon.
        /// </summary>
        /// <param name="e">EventArgs</param>
        /// <returns>User defined event icon.</returns>
        public override Bitmap RenderIcon(EventArgs e)
        {
            Bitmap newIcon = new Bitmap(primaryIcon);
            return newIcon;
        }

        /// <summary>
        /// Gets tool tip.
        /// </summary>
        /// <value>The tool tip.</value>
        public string ToolTip
        {
            get
            {
                return UserDefinedEvent.Name;
            }
        }
        int ITreeSortComparable.SortOrderGroup
        {
            // Old and current user-defined events share group 13, but each CompareTo knows only
            // its own type. A pair of the two kinds compares as 0.
            get { return 13; }
        }

        string ITreeSortComparable.SortKey
        {
            get { return UserDefinedEvent.Name; }
        }

        int ITreeSortComparable.CompareTo(object other)
        {
            OldUserDefinedEventInfoTree otherOldUserDefinedEvent = other as OldUserDefinedEventInfoTree;
            if (otherOldUserDefinedEvent == null)
            {
                return 0;
            }

            return AlphanumericComparatorFast.CompareStrings(
                UserDefinedEvent.Name,
                otherOldUserDefinedEvent.UserDefinedEvent.Name);
        }
    }
    #endregion OldUserDefinedEventInfoTree class

    #region RecordingStorageInfoTree class

    /// <summary>
    /// RecordingStorage info tree.
    /// </summary>
    public sealed class RecordingStorageInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
    {
        /// <summary>
        /// Primary Icon
        /// </summary>
        public static Bitmap PrimaryIcon;

        /// <summary>
        /// Gets or sets RecordingStorage
        /// </summary>
        /// <value>The RecordingStorage.</value>
        public RecordingStorage RecordingStorage { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingStorageInfoTree"/> class.
        /// </summary>
        /// <param name="recordingStorage">RecordingStorage.</param>
        public RecordingStorageInfoTree(RecordingStorage recordingStorage)
        {
            RecordingStorage = recordingStorage;
        }

        /// <summary>
        /// Renders icon.
        /// </summary>
        /// <param name="e">EventArgs</param>
        /// <returns>RecordingStorage icon.</returns>
        public override Bitmap RenderIcon(EventArgs e)
        {
            // The shared static bitmap is returned directly, not copied. A caller that draws on it
            // or disposes it changes it for every storage node.
            return PrimaryIcon;
        }

        /// <summary>
        /// Gets tool tip.
        /// </summary>
        /// <value>The tool tip.</value>
        public string ToolTip
        {
            get
            {
                return RecordingStorage.Description;
            }
        }
        int ITreeSortComparable.SortOrderGroup
        {
            get { return 14; }
        }

        string ITreeSortComparable.SortKey
        {
            get { return RecordingStorage.Name; }
        }

        int ITreeSortComparable.CompareTo(object other)
        {
            RecordingStorageInfoTree otherRecordingStorage = other as RecordingStorageInfoTree;
            if (otherRecordingStorage == null)
            {
                return 0;
            }

            return AlphanumericComparatorFast.CompareStrings(
                RecordingStorage.Name,
                otherRecordingStorage.RecordingStorage.Name);
        }
    }
    #endregion RecordingStorageInfoTree class

    #region ArchiveStorageInfoTree class

    /// <summary>
    /// ArchiveStorage info tree.
    /// </summary>
    public sealed class ArchiveStorageInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
    {
        /// <summary>
        /// Primary Icon
        /// </summary>
        public static Bitmap PrimaryIcon;

        /// <summary>
        /// Gets or sets ArchiveStorage
        /// </summary>
        /// <value>The ArchiveStorage.</value>
        public ArchiveStorage ArchiveStorage { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStorageInfoTree"/> class.
        /// </summary>
        /// <param name="archiveStorage">ArchiveStorage.</param>
        public ArchiveStorageInfoTree(ArchiveStorage archiveStorage)
        {
            ArchiveStorage = archiveStorage;
        }

        /// <summary>
        /// Renders icon.
        /// </summary>
        /// <param name="e">EventArgs</param>
        /// <returns>ArchiveStorage icon.</returns>
        public override Bitmap RenderIcon(EventArgs e)
        {
            // The shared static bitmap is returned directly, not copied. A caller that draws on it
            // or disposes it changes it for every archive node.
            return PrimaryIcon;
        }

        /// <summary>
        /// Gets tool tip.
        /// </summary>
        /// <value>The tool tip.</value>
        public string ToolTip
        {
            get
            {
                return ArchiveStorage.Description;
            }
        }
        int ITreeSortComparable.SortOrderGroup
        {
            get { return 15; }
        }

        string ITreeSortComparable.SortKey
        {
            get { return ArchiveStorage.Name; }
        }

        int ITreeSortComparable.CompareTo(object other)
        {
            ArchiveStorageInfoTree otherArchiveStorage = other as ArchiveStorageInfoTree;
            if (otherArchiveStorage == null)
            {
                return 0;
            }

            return AlphanumericComparatorFast.CompareStrings(
                ArchiveStorage.Name,
                otherArchiveStorage.ArchiveStorage.Name);
        }
    }
    #endregion ArchiveStorageInfoTree class

    #region DriveInfoTree class

    /// <summary>
    /// DriveInfoTree
    /// </summary>
    public sealed class DriveInfoTree : IconInfo, ITreeSortComparable
    {
        private readonly string name;
        private readonly Bitmap primaryIcon;

        /// <summary>
        /// Initializes a new instance of the <see cref="DriveInfoTree"/> class.
        /// </summary>
        /// <param name="name">name of the drive</param>
        /// <param name="icon">Icon.</param>
        public DriveInfoTree(string name, Bitmap icon)
        {
            this.name = name;
            this.primaryIcon = icon;
        }

        /// <summary>
        /// Renders icon.
        /// </summary>
        /// <param name="e">EventArgs</param>
        /// <returns>icon.</returns>
        public override Bitmap RenderIcon(EventArgs e)
        {
            Bitmap newicon = new Bitmap(primaryIcon);
            return newicon;
        }

        /// <summary>
        /// Drives use group 3 and directories use group 4, so drives come before folders at the
        /// same level.
        /// </summary>
        int ITreeSortComparable.SortOrderGroup
        {
            get { return 3; }
        }

        string ITreeSortComparable.SortKey
        {
            get { return name; }
        }

        int ITreeSortComparable.CompareTo(object other)
        {
            DriveInfoTree otherTree = other as DriveInfoTree;
            if (otherTree == null)
            {
                return 0;
            }

            // Drive names use the alphanumeric comparer. A null name depends on how that comparer
            // handles null.
            return AlphanumericComparatorFast.CompareStrings(name, otherTree.name);
        }
    }
    #endregion end of DriveInfoTree class

    #region DirectoryInfoTree class

    /// <summary>
    /// class for Directory tree info.
    /// </summary>
    public sealed class DirectoryInfoTree : IconInfo, ITreeSortComparable
    {
        /// <summary>
        /// The expanded icon.
        /// </summary>
        public static Bitmap ExpandedIcon;

        /// <summary>
        /// The collapsed icon.
        /// </summary>
        public static Bitmap CollapsedIcon;

        private readonly string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryInfoTree"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        public DirectoryInfoTree(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Gets the directory icon
        /// </summary>
        /// <param name="expanded">
        /// True if the folder is expanded.
        /// </param>
        /// <returns>
        /// Returns the directory icon.
        /// </returns>
        public Bitmap RenderIcon(bool expanded)
        {
            // A copy is returned, so the shared static folder images are never changed by a
            // caller.
            return new Bitmap(expanded ? ExpandedIcon : CollapsedIcon);
        }

        int ITreeSortComparable.SortOrderGroup
        {
            get { return 4; }
        }

        string ITreeSortComparable.SortKey
        {
            get { return name; }
        }

        int ITreeSortComparable.CompareTo(object other)
        {
            DirectoryInfoTree otherTree = other as DirectoryInfoTree;
            if (otherTree == null)
            {
                return 0;
            }

            return AlphanumericComparatorFast.CompareStrings(name, otherTree.name);
        }
    }
    #endregion end of DirectoryInfoTree class

    #region RecorderCurrentTaskInfoTree class

    /// <summary>
    /// Recorder Current Task info tree.
    /// </summary>
    public sealed class RecorderCurrentTaskInfoTree : IconInfo
    {
        /// <summary>
        /// Primary Icon
        /// </summary>
        public static Bitmap PrimaryIcon;

        /// <summary>
        /// Gets or sets Recorder
        /// </summary>
        /// <value>The Recorder.</value>
        public Recorder Recorder { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderCurrentTaskInfoTree"/> class.
        /// </summary>
        /// <param name="recorder">Recorder.</param>
        public RecorderCurrentTaskInfoTree(Recorder recorder)
        {
            Recorder = recorder;
        }

        /// <summary>
        /// Renders icon.
        /// </summary>
        /// <param name="e">EventArgs</param>
        /// <returns>Recorder current task icon.</returns>
        public override Bitmap RenderIcon(EventArgs e)
        {
            // The static icon must be set before the first render. If it is still null, the Bitmap
            // constructor throws.
            return new Bitmap(PrimaryIcon);
        }
    }
    #endregion RecorderCurrentTaskInfoTree class

    #region RecordersInfoTree class

    /// <summary>
    /// Recorders branch
    /// </summary>
    public class RecordersInfoTree : IconInfo
    {
        /// <summary>
        /// Primary Icon
        /// </summary>
        public static Bitmap PrimaryIcon;

        /// <summary>
        /// Renders icon.
        /// </summary>
        /// <param name="e">EventArgs</param>
        /// <returns>Recorders icon.</returns>
        public override Bitmap RenderIcon(EventArgs e)
        {
            // The static icon must be set before the first render. If it is still null, the Bitmap
            // constructor throws.
            return new Bitmap(PrimaryIcon);
        }

    }
    #endregion


    #region DevicesInfoTree class

    /// <summary>
    /// Devices branch
    /// </summary>
    public sealed class DevicesInfoTree : IntNodeSort
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DevicesInfoTree"/> class.
        /// </summary>
        /// <param name="sortKey">The sort key.</param>
        public DevicesInfoTree(int sortKey)
            : base(sortKey)
        {
        }
    }
    #endregion

    #region ClientProfilesInfoTree class

    /// <summary>
    /// Client profiles branch
    /// </summary>
    public sealed class ClientProfilesInfoTree : IntNodeSort
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfilesInfoTree"/> class.
        /// </summary>
        /// <param name="sortKey">The sort key.</param>
        public ClientProfilesInfoTree(int sortKey)
            : base(sortKey)
        {
        }
    }
    #endregion

    #region ManagementClientProfilesInfoTree class

    /// <summary>
    /// Management client profiles branch
    /// </summary>
    public class ManagementClientProfilesInfoTree : IntNodeSort
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementClientProfilesInfoTree"/> class.
        /// </summary>
        /// <param name="sortKey">The sort key.</param>
        public ManagementClientProfilesInfoTree(int sortKey)
            : base(sortKey)
        {
        }
    }
    #endregion


    #region ClientProfileInfoTree class

    /// <summary>
    /// ClientProfile info tree.
    /// </summary>
    public sealed class ClientProfileInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
    {
        private readonly Bitmap _clientProfileIcon;

        /// <summary>
        /// Gets or sets client profile
        /// </summary>
        /// <value>The client profile.</value>
        public SmartClientProfile ClientProfile { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileInfoTree"/> class.
        /// </summary>
        /// <param name="clientProfile">Client profile</param>
        /// <param name="icon">Icon.</param>
        /// <param name="position">Position of client profile</param>
        public ClientProfileInfoTree(SmartClientProfile clientProfile, Bitmap icon, int position)
        {
            ClientProfile = clientProfile;
            _clientProfileIcon = icon;
            Position = position;
        }

        /// <summary>
        /// Gets or sets position of client profile
        /// </summary>
        /// <value>Position.</value>
        public int Position { get; set; }

        /// <summary>
        /// Renders icon.
        /// </summary>
        /// <param name="e">EventArgs</param>
        /// <returns>ClientProfile profile icon.</returns>
        public override Bitmap RenderIcon(EventArgs e)
        {
            // The icon given at construction is returned directly, not copied. Changes to it show
            // on every node that holds the same bitmap.
            return _clientProfileIcon;
        }

        /// <summary>
        /// Gets tool tip.
        /// </summary>
        /// <value>The tool tip.</value>
        public string ToolTip
        {
            get
            {
                return ClientProfile.Description;
            }
        }
        int ITreeSortComparable.SortOrderGroup
        {
            // Group 16 places client profiles after storage (14 and 15).
            get { return 16; }
        }

        string ITreeSortComparable.SortKey
        {
            // The sort key is the position text, not the profile name. It gives ascending text,
            // while CompareTo gives descending order, so any caller sorting on the key sees the
            // reverse of what CompareTo gives.
            get { return Position.ToString(CultureInfo.InvariantCulture); }
        }

        int ITreeSortComparable.CompareTo(object other)
        {
            ClientProfileInfoTree otherClientProfile = other as ClientProfileInfoTree;
            if (otherClientProfile == null)
            {
                return 0;
            }

            // Both positions become invariant-culture strings and go through the alphanumeric
            // comparer, and a non-zero result is then negated. A higher Position therefore sorts
            // first: positions 2 and 10 put 10 above 2. Two profiles with equal Position compare
            // as 0, whatever their names.
            int compareValue = AlphanumericComparatorFast.CompareStrings(
                Position.ToString(CultureInfo.InvariantCulture),
                otherClientProfile.Position.ToString(CultureInfo.InvariantCulture));
            if (compareValue != 0)
            {
                // Negating only the non-zero case keeps an equal pair at 0. Negating 0 would also
                // give 0, so the check changes no result.
                compareValue = -compareValue;
            }
            return compareValue;
        }
    }
    #endregion ClientProfileInfoTree class

}
