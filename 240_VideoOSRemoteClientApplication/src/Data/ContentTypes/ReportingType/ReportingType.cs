/*
 * Registers a reporting content type that creates ReportingViewItem and ReportingContentHolder
 * instances. The view item stores its settings as attributes of an iteminfo XML element, and each
 * attribute falls back to a default when it is missing or cannot be parsed. The holder's Init
 * picks a ReportViewerState from one of three sources: a serialized string, the shared workspace
 * state, or the view item's fields. It then builds a ReportViewer, calls Initialize on it and
 * places it in its WPF host. BuildState and Close return the viewer's state; Close also stores it
 * in the state manager when the item is attached to the reporting workspace.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingType.resources;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Properties;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingType
{

    /// <summary>
    /// Content holder for the Reporting related functionality.
    /// </summary>
    public class ReportingContentHolder : ContentHolderBase
    {
        /// <summary>
        /// Created in Init; BuildState and Close dereference it, so they rely on Init having run
        /// first.
        /// </summary>
        private ReportViewer _reportViewer;

        /// <summary>
        /// A fresh WPF host is passed to the base class; its content is set later, in Init.
        /// </summary>
        public ReportingContentHolder(ViewItemBase viewItem, IWorkroom workroom)
            : base(viewItem, workroom, new ContentHolderWpfBase() as IContentHolderControlBase)
        {
        }

        public override bool Selectable => false;
        public override bool Maximizable => false;

        /// <summary>
        /// Two storing methods are used interchangeably.
        /// </summary>
        /// <param name="state"></param>
        public override void Init(string state)
        {
            // Sources in order of precedence: a non-empty serialized string, then the shared state
            // when the item is attached to the reporting workspace, then the view item's own
            // fields.
            ReportViewerState viewState = null;
            if (!string.IsNullOrEmpty(state))
            {
                viewState = new ReportViewerState();
                viewState.DeserializeFromString(state);
            }
            // The view-item branch casts _viewItem to ReportingViewItem, which throws
            // InvalidCastException if the holder was given another kind of view item.
            if (viewState == null)
            {
                // in workspace the state is stored in ApplicationState. So first look there and maybe create if not found
                if (_workroom.WorkSpaceController.IsViewItemAttached(_viewItem.Id)
                    && _workroom.WorkSpaceController.WorkSpaceItem?.Id == WorkSpaceController.WsReportingId)
                {
                    viewState = (ReportViewerState)Application.ControllerManager.ApplicationController.StateManager.GetState(StateTypes.ReportViewerWorkspaceState);
                }
                else
                {
                    // create new state from current limited data in the viewItem (due to old storing method in systemviewviewitembase)
                    viewState = new ReportViewerState
                    {
                        HomePath = ((ReportingViewItem)_viewItem).Path,
                        CurrentPath = ((ReportingViewItem)_viewItem).Path,
                        RefreshOnTokenChange = ((ReportingViewItem)_viewItem).RefreshOnTokenChange,
                        ShowNavigationBar = ((ReportingViewItem)_viewItem).ShowNavigationBar,
                        ServerId = ((ReportingViewItem)_viewItem).ServerId,
                        SiteId = ((ReportingViewItem)_viewItem).SiteId,
                        DetailsFilterType = ((ReportingViewItem)_viewItem).DetailsFilterType,
                        DetailsFilterInstance = ((ReportingViewItem)_viewItem).DetailsFilterInstace,
                        Name = ((ReportingViewItem)_viewItem).Name,
                        EnforceOldView = ((ReportingViewItem)_viewItem).EnforceOldView,
                        TileType = ((ReportingViewItem)_viewItem).TileType
                    };
                }
            }
            // Covers the workspace branch when the state manager lookup yields null, so the viewer
            // always receives a non-null state.
            if (viewState == null)
            {
                viewState = new ReportViewerState();
            }

            // The same state object goes to the constructor and to Initialize, so the SiteId that
            // Initialize resolves also ends up in viewState.
            _reportViewer = new ReportViewer(Workroom, viewState);
            _reportViewer.Initialize(viewState);
            ((ContentHolderWpfBase)WpfControl).SetContent(_reportViewer, "ReportingContentHolder");
        }

        /// <summary>
        /// The flag is passed straight to the serializer, which decides which properties it writes.
        /// </summary>
        public override string BuildState(bool includePropertiesNotPersistedBetweenSessions)
        {
            ReportViewerState state = _reportViewer.BuildState();
            return state.SerializeToString(includePropertiesNotPersistedBetweenSessions);
        }

        /// <summary>
        /// The state is stored only when the item is attached to the reporting workspace, which is
        /// the same condition under which Init reads it back through GetState. The viewer is closed
        /// after its state has been captured, because Close disposes its view model.
        /// </summary>
        public override void Close()
        {
            base.Close();
            if (_workroom.WorkSpaceController.IsViewItemAttached(_viewItem.Id))
            {
                if (_workroom.WorkSpaceController.WorkSpaceItem?.Id == WorkSpaceController.WsReportingId)
                {
                    Application.ControllerManager.ApplicationController.StateManager.SetState(_reportViewer.BuildState());
                }
            }
            _reportViewer.Close();
        }
    }

    /// <summary>
    /// Content type for the Reporting related functionality.
    /// </summary>
    public class ReportingContentType : ContentTypeBase, IContentTypePlugin
    {
        public static readonly Guid ServiceTypeReportingService = new Guid("A9F27A6A-9488-44E3-AC0B-0CB1C86CCD2A");
        /// <summary>
        /// A new Guid is built from the same constant on each access, so every call returns an
        /// equal value.
        /// </summary>
        public override Guid Id => new Guid("D6504881-C6CF-4BC2-9FEA-F56F6A881EC3");
        public override bool PrintableBrowse => false;
        public override bool PrintableLive => false;
        public override bool PrintableSetup => false;
        /// <summary>
        /// No setup item and no properties control are offered, and the plugin license check always
        /// reports success.
        /// </summary>
        public override bool HideSetupItem => true;
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Returning null means no properties control is offered for this content type.
        /// </summary>
        public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, IWorkroom workroom)
        {
            return null;
        }

        public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, IWorkroom workroom)
        {
            return new ReportingContentHolder(viewItem, workroom);
        }

        /// <summary>
        /// Each call creates an item with a new random identifier.
        /// </summary>
        public override ViewItemBase GenerateViewItem()
        {
            return GenerateViewItem(Guid.NewGuid());
        }

        public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier)
        {
            return new ReportingViewItem(uniqueIdentifier);
        }

        public override Type ViewItemType => typeof(ReportingViewItem);

        /// <summary>
        /// A new icon source object is created on each access.
        /// </summary>
        public override VideoOS.Platform.UI.Controls.VideoOSIconSourceBase TreeNodeIconSource => new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.Report };
        public override string TreeNodeText => Strings.SystemViewConnectorReportsName;

        /// <summary>
        /// Returns the visitor result.
        /// </summary>
        /// <param name="visitor"> The visitor class to accept.</param>
        /// <returns>The result type.</returns>
        public override object AcceptVisitor(IContentTypeVisitor visitor)
        {
            // Double dispatch: the visitor's overload for ReportingContentType decides the result.
            return visitor.Visit(this);
        }
    }

    /// <summary>
    /// Holds the reporting settings of one view item. The fields start with the defaults used by a
    /// freshly created item, and the XML constructor overwrites only the attributes it can parse.
    /// </summary>
    internal class ReportingViewItem : ViewItemBase
    {
        internal Guid _siteId = Guid.Empty;
        internal string _path = String.Empty;
        internal Guid _serverId = Guid.Empty;
        internal Guid _filterType = Guid.Empty;
        internal Guid _filterInstance = Guid.Empty;
        internal string _name = String.Empty;
        /// <summary>
        /// Stays at -1 when no valid tiletype attribute is read.
        /// </summary>
        internal int _tileType = -1;
        /// <summary>
        /// The navigation bar is on by default, both for new items and when the attribute cannot be
        /// parsed.
        /// </summary>
        internal bool _showNavigationBar = true;
        internal bool _refreshOnTokenChange = false;
        internal bool _enforceOldView = false;
        public Guid SiteId => _siteId;
        public string Path => _path;
        public Guid ServerId => _serverId;
        public Guid DetailsFilterType => _filterType;
        public Guid DetailsFilterInstace => _filterInstance;
        public bool ShowNavigationBar => _showNavigationBar;
        public bool RefreshOnTokenChange => _refreshOnTokenChange;
        public string Name => _name;
        public bool EnforceOldView => _enforceOldView;
        public int TileType => _tileType;

        public override bool RequiresReloadOnRecorderChange(ISet<Guid> recorderDeviceIds)
        {
            return false;
        }

        /// <summary>
        /// Delegates with a new random identifier.
        /// </summary>
        public ReportingViewItem() : this(Guid.NewGuid())
        {
        }

        public ReportingViewItem(Guid uniqueIdentifier) : base(uniqueIdentifier, "Reporting")
        {
        }

        /// <summary>
        /// Returns early with all defaults when the node or its iteminfo child is missing. A
        /// missing attribute leaves its field at the default. A present but unparsable attribute
        /// makes TryParse write default(T) into the field, and the if block then restores the
        /// intended default.
        /// </summary>
        public ReportingViewItem(XmlNode viewItemNode) : base(viewItemNode)
        {
            if (viewItemNode == null)
                return;

            XmlNode itemInfoNode = viewItemNode.SelectSingleNode("iteminfo");
            if (itemInfoNode == null || itemInfoNode.Attributes == null)
                return;

            // A failed Guid.TryParse already yields Guid.Empty, so the reset here and for the
            // other Guid fields keeps the same value.
            if (itemInfoNode.Attributes["siteId"] != null && !Guid.TryParse(itemInfoNode.Attributes["siteId"].InnerText, out _siteId))
            {
                _siteId = Guid.Empty;
            }

            // Path and name are taken verbatim, without validation.
            if (itemInfoNode.Attributes["path"] != null)
                _path = itemInfoNode.Attributes["path"].InnerText;
            if (itemInfoNode.Attributes["name"] != null)
                _name = itemInfoNode.Attributes["name"].InnerText;
            // For example, tiletype="abc" makes TryParse fail and write 0, which is then reset to
            // -1.
            if (itemInfoNode.Attributes["tiletype"] != null && !int.TryParse(itemInfoNode.Attributes["tiletype"].InnerText, out _tileType))
            {
                _tileType = -1;
            }
            if (itemInfoNode.Attributes["serverid"] != null && !Guid.TryParse(itemInfoNode.Attributes["serverid"].InnerText, out _serverId))
            {
                _serverId = Guid.Empty;
            }
            if (itemInfoNode.Attributes["filtertype"] != null && !Guid.TryParse(itemInfoNode.Attributes["filtertype"].InnerText, out _filterType))
            {
                _filterType = Guid.Empty;
            }
            if (itemInfoNode.Attributes["filterinstance"] != null && !Guid.TryParse(itemInfoNode.Attributes["filterinstance"].InnerText, out _filterInstance))
            {
                _filterInstance = Guid.Empty;
            }
            // For example, showNavigationBar="yes" makes TryParse fail and write false, which is
            // then reset to true.
            if (itemInfoNode.Attributes["showNavigationBar"] != null && !Boolean.TryParse(itemInfoNode.Attributes["showNavigationBar"].InnerText, out _showNavigationBar))
            {
                _showNavigationBar = true;
            }
            if (itemInfoNode.Attributes["refreshOnTokenChange"] != null && !Boolean.TryParse(itemInfoNode.Attributes["refreshOnTokenChange"].InnerText, out _refreshOnTokenChange))
            {
                _refreshOnTokenChange = false;
            }
            if (itemInfoNode.Attributes["enforceoldreportview"] != null && !Boolean.TryParse(itemInfoNode.Attributes["enforceoldreportview"].InnerText, out _enforceOldView))
            {
                _enforceOldView = false;
            }
        }

        /// <summary>
        /// Writes every field, so reading the XML back through the XML constructor restores the
        /// same values. Booleans are written as True or False, which Boolean.TryParse accepts
        /// without regard to case.
        /// </summary>
        protected override void SerializeViewItem(XmlTextWriter xmlTextWriter)
        {
            xmlTextWriter.WriteStartElement("iteminfo");
            xmlTextWriter.WriteAttributeString("siteId", _siteId.ToString());
            xmlTextWriter.WriteAttributeString("path", _path);
            xmlTextWriter.WriteAttributeString("serverid", _serverId.ToString());
            xmlTextWriter.WriteAttributeString("filtertype", _filterType.ToString());
            xmlTextWriter.WriteAttributeString("filterinstance", _filterInstance.ToString());
            xmlTextWriter.WriteAttributeString("name", _name);
            xmlTextWriter.WriteAttributeString("tiletype", _tileType.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString("showNavigationBar", _showNavigationBar.ToString());
            xmlTextWriter.WriteAttributeString("refreshOnTokenChange", _refreshOnTokenChange.ToString());
            xmlTextWriter.WriteAttributeString("enforceoldreportview", _enforceOldView.ToString());
            xmlTextWriter.WriteEndElement();
        }
    }

}
