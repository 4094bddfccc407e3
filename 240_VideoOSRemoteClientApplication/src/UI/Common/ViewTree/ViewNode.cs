using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.Universal.Utilities.Comparison;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    /// <summary>
    /// Represents a tree node for a <see cref="View"/>.
    /// </summary>
    public class ViewNode : TreeNodeBase
    {
        private readonly View _view;
        private readonly bool _isCurrentView;

        internal ViewNode(TreeViewModel parentTree, ITreeNodeFactory factory, object header, View view, bool isCurrentView) : base(parentTree, factory, header, true)
        {
            _view = view;
            _isCurrentView = isCurrentView;
            // The icon comes from the view's layout.
            IconSource = view.ViewLayout.IconSource;
        }

        /// <summary>
        /// The View.
        /// </summary>
        public View View
        {
            get { return _view; }
        }

        /// <inheritdoc/>
        public override async Task Accept(ViewTreeVisitorBase visitor)
        {
            await visitor.Visit(this);
        }

        /// <summary>
        /// Loads the children.
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<TreeNodeBase> LoadChildrenOverride()
        {
            if (_view.ViewItems != null)
            {
                // Counts every item, hidden ones too, so indexes match positions in ViewItems.
                // Example: for items A, B (hidden), C, C gets index 2.
                int viewItemIndex = 0;
                foreach (ViewItemBase vi in _view.ViewItems)
                {
                    bool isVisibleOnThisSystem = true;
                    string name = vi.DisplayName;
                    // Export settings are used here only to find the device an item refers to.
                    ExportSettings exportSettings = vi.CreateExportSettings(true, viewItemIndex);
                    if (exportSettings.ExportDeviceSetting != null)
                    {
                        //since exportSettings.ExportDeviceSetting is not null
                        //we have to check against ServerConfiguration
                        var deviceId = exportSettings.ExportDeviceSetting.DeviceId;
                        // Requires a server configuration whenever an item refers to a device.
                        var device = NodeFactory.ServerConfiguration!.GetDevice(deviceId);
                        if (device == null)
                        {
                            // If the device is unknown on this system, platform items marked for
                            // export keep their stored device name, and all other items are
                            // hidden.
                            if (vi is PlatformViewItem pvi && pvi.IncludeInExport)
                            {
                                name = exportSettings.ExportDeviceSetting.DeviceName;
                            }
                            else
                            {
                                isVisibleOnThisSystem = false;
                            }
                        }
                        else
                        {
                            //for output collections we want to display the name together with the camera's name (embedded viewitem)
                            name = vi is IEmbeddedCameraViewItem ? $"{name} ({device.Name})" : device.Name;
                        }
                    }

                    if (isVisibleOnThisSystem)
                        yield return NodeFactory.CreateViewItemNode(ParentTree, vi, name, _isCurrentView, viewItemIndex);

                    viewItemIndex++;
                }
            }
        }

        /// <summary>
        /// A comparison method
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        protected override int CompareToOverride(TreeNodeBase other)
        {
            // Safe cast: the base class calls this only with a ViewNode or a subclass.
            ViewNode otherViewNode = other as ViewNode;

            //In case one of the View's Shortcut property are not null/empty it should be on top no matter the SortOrder
            bool thisViewHasShortcut = !string.IsNullOrEmpty(this.View.Shortcut);
            bool otherViewHasShortcut = !string.IsNullOrEmpty(otherViewNode.View.Shortcut);
            // Example: a view with shortcut "2" sorts before a view without a shortcut, whatever
            // their names.
            if (thisViewHasShortcut && !otherViewHasShortcut)
                return -1;
            else if (!thisViewHasShortcut && otherViewHasShortcut)
                return 1;

            //Order by shortcut, if available.
            int compareTo = 0;
            if (thisViewHasShortcut && otherViewHasShortcut)
                compareTo = StringLogicalComparer.Compare(this.View.Shortcut, otherViewNode.View.Shortcut);

            //Order by display name, falling back
            if (compareTo == 0)
                compareTo = StringLogicalComparer.Compare(this.View.DisplayName, otherViewNode.View.DisplayName);

            //Finally, order by displaying order in source collection
            if (compareTo == 0)
            {
                // Last tiebreak: whichever of the two views comes first in the full list sorts
                // first. If neither is found, the result stays 0 and the base class orders by
                // header.
                var views = NodeFactory.ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetAllViews();

                // -1 marks this view and 1 the other view. The first non-zero value decides, and
                // FirstOrDefault gives 0 when neither is present.
                compareTo = views.OfType<View>()
                   .Select(x => x == this.View ? -1 : x == otherViewNode.View ? 1 : 0)
                    .Where(x => x != 0).FirstOrDefault();
            }

            return compareTo;
        }
    }
}
