/*
 * Tree node data for the Drarivel tree view. Each item carries a name, ids, a kind, an optional
 * icon and a stored position string. Root items made with the short constructor use their own id
 * as PluginId. Child items copy PluginId from their parent, so every node under a root shares that
 * root's id.
 */
using System;

using VideoOS.Platform;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.Drarivel
{
    public class DrarivelTreeViewItemData : TreeViewItemData
    {
        private string _positionString;

        /// <summary>
        /// Chains to the full constructor with no parent, empty kind, no map permission and an
        /// empty position string, which leaves PluginId as Guid.Empty. It then overwrites PluginId
        /// with id, making this the root whose id descendants inherit.
        /// </summary>
        public DrarivelTreeViewItemData(string name, Guid id, byte[] icon, bool hasChildren)
            : this(name, id, icon, Guid.Empty, hasChildren, null, false, string.Empty)
        {
            PluginId = id;
        }

        public DrarivelTreeViewItemData(string name, Guid id, byte[] icon, Guid kind, bool hasChildren, DrarivelTreeViewItemData parent, bool allowedToAddOnMap, string positionString)
            : base(null, name, hasChildren, parent, null)
        {
            Id = id;
            // Copied once at construction, so a later change to the parent's PluginId does not
            // reach existing children.
            PluginId = (parent == null) ? Guid.Empty : parent.PluginId;
            Kind = kind;
            AllowedToAddOnMap = allowedToAddOnMap;

            // A null icon leaves IconSource null; otherwise ImageHelper.LoadImage turns the bytes
            // into a bitmap.
            if (icon != null)
            {
                IconSource = new VideoOSIconBitmapSource { BitmapSource = ImageHelper.LoadImage(icon) };
            }

            _positionString = positionString;
        }

        public static string EmptyData = string.Empty;
        public bool AllowedToAddOnMap { get; set; }
        public Guid Id { get; set; }
        public Guid PluginId { get; set; }
        public VideoOSIconSourceBase IconSource { get; set; }
        public Guid Kind { get; set; }

        /// <summary>
        /// Builds a new PositioningInformation from the stored string on every read, and the string
        /// can only be set through the constructor.
        /// </summary>
        public bool HasPositionDefined
        {
            get
            {
                PositioningInformation positionInformation = new PositioningInformation(_positionString, 0, 0, 0);
                return positionInformation.IsPointDefined;
            }
        }

        /// <summary>
        /// Set to true if this item has been added on the selected map
        /// </summary>
        public bool AddedToMapInCurrentSession { get; set; }
    }
}
