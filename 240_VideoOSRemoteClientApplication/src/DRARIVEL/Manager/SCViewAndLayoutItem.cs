/*
 * Wraps a client View and its PlatformLayout as a platform configuration item of kind View, so
 * plugin code can read and edit a view's layout, view items and properties. The constructors
 * either build a new view with no slots, or wrap an existing view; wrapping sets _editing, which
 * blocks later layout replacement. The Insert methods put temporary view items into slots. Save
 * copies Properties onto the view, adds a new view to its parent Group, makes temporary items
 * permanent, fills empty slots and reports the change for the root view group. Static helpers turn
 * view items into ViewItemInstance items and convert icons between Image and the client's bitmap
 * source.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;

using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.UI.Common.WPF.Utils.Converters;
using ConfigurationItemBase = VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase;
using ViewGroup = VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    public class SCViewAndLayoutItem : ViewAndLayoutItem
    {
        private View _view;
        private PlatformLayout _layout;
        /// <summary>
        /// True once the view exists in configuration, either because an existing view was wrapped
        /// or because Save has run; it makes the Layout setter throw and stops Save from adding the
        /// view to its parent group a second time.
        /// </summary>
        private bool _editing;
        private IControllerManager _controllerManager;

        /// <summary>
        /// May be null; Save then only notifies view items for Smart Wall workspaces and persists
        /// nothing.
        /// </summary>
        private ConfigurationItemBase _parent;

        /// <summary>
        /// Creates a new view with no parent whose id is forced to objectId; FQID.ObjectId is then
        /// set to the same id, so the item and the view share one id.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification = "Plugin Configuration Item, cannot dispose like this")]
        public SCViewAndLayoutItem(Guid objectId)
        {
            _parent = null;
            _controllerManager = ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager;

            // The random object id here is a placeholder that is overwritten with the view id once
            // the view exists.
            FQID = new FQID(EnvironmentManager.Instance.MasterSite.ServerId, Guid.Empty, Guid.NewGuid(),
                FolderType.No, Kind.View);

            _layout = new PlatformLayout(resources.Strings.NewLayout, Guid.NewGuid(), new Rectangle[0]);
            _view = new View(resources.Strings.NewView, _layout);
            _view.Id = objectId;

            // Icon's setter then overwrites _layout.SetIcon with a round-tripped copy of this
            // icon, or with null when the source has no bitmap.
            _layout.SetIcon = _view.ViewLayout.IconSource;
            Icon = ToImage(_view.ViewLayout.IconSource);

            FQID.ObjectId = _view.Id;
            Properties["ShortCut"] = _view.Shortcut;

            _editing = false;
        }

        /// <summary>
        /// Same as the objectId constructor, except that the view keeps its own generated id and a
        /// parent is stored for Save; FQID.ParentId still stays Guid.Empty.
        /// </summary>
        public SCViewAndLayoutItem(ConfigurationItemBase parent)
        {
            _parent = parent;
            _controllerManager = ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager;

            FQID = new FQID(EnvironmentManager.Instance.MasterSite.ServerId, Guid.Empty, Guid.NewGuid(),
                FolderType.No, Kind.View);

            _layout = new PlatformLayout(resources.Strings.NewLayout, Guid.NewGuid(), new Rectangle[0]);
            _view = new View(resources.Strings.NewView, _layout);

            _layout.SetIcon = _view.ViewLayout.IconSource;
            Icon = ToImage(_view.ViewLayout.IconSource);

            FQID.ObjectId = _view.Id;
            Properties["ShortCut"] = _view.Shortcut;

            _editing = false;
        }

        /// <summary>
        /// Needs a non-null parent, because _parent.Id is read when the FQID is built; the layout
        /// gets the generic new-layout name, while the view gets name.
        /// </summary>
        public SCViewAndLayoutItem(ConfigurationItemBase parent, string name, Rectangle[] layoutArray) : base(name, layoutArray)
        {
            _parent = parent;
            _controllerManager = ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager;

            _layout = new PlatformLayout(resources.Strings.NewLayout, Guid.NewGuid(), layoutArray);
            _view = new View(name, _layout);

            _layout.SetIcon = _view.ViewLayout.IconSource;
            Icon = ToImage(_view.ViewLayout.IconSource);

            FQID = new FQID(EnvironmentManager.Instance.MasterSite.ServerId, _parent.Id, _view.Id, FolderType.No, Kind.View);

            Properties["ShortCut"] = _view.Shortcut;
            _editing = false;
        }


        /// <summary>
        /// Wraps a view that already exists; a null parent is only traced, and it leaves
        /// FQID.ParentId empty.
        /// </summary>
        public SCViewAndLayoutItem(ConfigurationItemBase parent, View view) : base(view.DisplayName, new Rectangle[0])
        {
            Guid parentId = Guid.Empty;
            if (parent == null)
            {
                Trace.WriteLine("SCViewAndLayoutItem: parent is null!. View is:" + view.DisplayName);
            }
            else
            {
                parentId = parent.Id;
            }
            _parent = parent;
            _view = view;
            _controllerManager = ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager;

            FQID = new FQID(EnvironmentManager.Instance.MasterSite.ServerId, parentId, _view.Id, FolderType.No, Kind.View);
            // Marks Smart Wall views through ObjectIdString so they can be told apart; for other
            // views the string is empty.
            FQID.ObjectIdString = _view.ViewType == View.ViewTypes.SmartWall ? "SmartWallView" : "";
            // Builds a separate PlatformLayout that copies the existing layout's name, id and
            // rectangles, instead of reusing that layout object.
            _layout = new PlatformLayout(view.ViewLayout.DisplayName, view.ViewLayout.Id, view.ViewLayout.ViewLayoutArray);

            _layout.SetIcon = view.ViewLayout.IconSource;
            Icon = ToImage(_view.ViewLayout.IconSource);

            _editing = true;

            // Every view property is copied into Properties; ShortCut is written afterwards, so
            // the view's Shortcut value wins over any property with that key.
            foreach (var s in _view.GetPropertyKeys())
            {
                Properties[s] = _view.GetProperty(s);
            }
            Properties["ShortCut"] = _view.Shortcut;
        }

        public override string Name
        {
            get
            {
                return _view.DisplayName;
            }
            // Writes both the view and the base item so that the two names stay equal.
            set
            {
                _view.DisplayName = value;
                base.Name = value;
            }
        }

        public override System.Drawing.Image Icon
        {
            get => base.Icon;
            set
            {
                // Skipped while _layout is still unassigned; otherwise the layout icon mirrors the
                // item's Image icon.
                if (_layout != null)
                {
                    _layout.SetIcon = ToIconBitmapSource(value);
                }
                base.Icon = value;
            }
        }

        /// <summary>
        /// Builds one ViewItemInstance item per slot, in slot order, each parented to this view
        /// through FQID; every slot is cast to ViewItemBase.
        /// </summary>
        public override List<Item> GetChildren()
        {
            List<Item> children = new List<Item>();
            for (int ii = 0; ii < _view.ViewItems.Count; ii++)
            {
                ViewItemBase vib = (ViewItemBase)_view.ViewItems[ii];
                children.Add(BuildItemFromViewItemBase(FQID, vib, ii));
            }
            return children;
        }

        public override Rectangle[] Layout
        {
            get
            {
                return _layout.ViewLayoutArray;
            }
            // Replacing the layout creates a new View as well, so any items inserted before are
            // discarded; the new view takes the current Name and Icon.
            set
            {
                if (_editing)
                {
                    throw new Exception("Cannot change layout on existing View");
                }
                _layout = new PlatformLayout(Name, Guid.NewGuid(), value);
                _layout.SetIcon = ToIconBitmapSource(Icon);
                _view = new View(Name, _layout);
                // Keep the id, since the previous view might already have been saved
                _view.Id = FQID.ObjectId;
            }
        }

        public View View
        {
            get
            {
                return _view;
            }
        }

        /// <summary>
        /// A null result from CreateBuiltInViewItem leaves the slot unchanged; otherwise the
        /// existing item is replaced and marked temporary until Save makes it permanent.
        /// </summary>
        public override void InsertBuiltinViewItem(int index, Guid builtinId, Dictionary<string, string> properties)
        {
            if (index > _view.ViewItems.Count)
            {
                throw new Exception("Index > Layout Table");
            }
            ViewItemBase viewItem = ViewItemConfiguration.CreateBuiltInViewItem(builtinId, properties);
            if (viewItem != null)
            {
                viewItem.IsTemporary = true;
                _view.ViewItems.ReplaceAt(index, viewItem);
            }
            return;
        }

        public override void InsertViewItemPlugin(int index, ViewItemPlugin viewItemPlugin, Dictionary<string, string> properties)
        {
            if (index > _view.ViewItems.Count)
            {
                throw new Exception("Index > Layout Table");
            }
            // Properties are applied before Initialize, which receives the view id and the slot
            // index; ConfigCompleteInit runs only after the item is in the view.
            PlatformViewItem viewItem = new PlatformViewItem(viewItemPlugin.Id);
            if (properties != null)
            {
                foreach (var key in properties.Keys)
                {
                    viewItem.SetProperty(key, properties[key]);
                }
            }
            viewItem.Initialize(_view.Id, index, false);
            viewItem.IsTemporary = true;
            _view.ViewItems.ReplaceAt(index, viewItem);
            viewItem.ConfigCompleteInit();
            return;
        }

        public override void InsertViewItem(int index, string configurationString)
        {
            if (index > _view.ViewItems.Count)
            {
                throw new Exception("Index > Layout Table");
            }
            // Expects XML in the form ViewItemConfigurationString produces; CreateNewIds rewrites
            // the ids in it before the item is generated.
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(configurationString);
            System.Xml.XmlNode post = doc.DocumentElement;

            ViewGroupManager.CreateNewIds(post);

            ViewItemBase viewItem = ViewItemBase.GenerateViewItem(post);
            if (viewItem != null)
            {
                viewItem.IsTemporary = true;
                _view.ViewItems.ReplaceAt(index, viewItem);
            }
            var platformViewItem = viewItem as PlatformViewItem;
            // Plugin items also need Initialize once they are placed; other item types do not get
            // this call.
            if (platformViewItem != null)
            {
                platformViewItem.Initialize();
            }
            return;
        }

        public override Item GetViewItem(int index)
        {
            if (index > _view.ViewItems.Count)
            {
                throw new Exception("Index > Layout Table");
            }
            ViewItemBase viewItem = (ViewItemBase)_view.ViewItems[index];
            return BuildItemFromViewItemBase(FQID, viewItem, index);
        }

        /// <summary>
        /// Resolution order: a plugin item gives its plugin's id, or Guid.Empty when it has none.
        /// Otherwise the first custom content type whose ViewItemType exactly matches the runtime
        /// type gives its id. A camera item gives CameraBuiltinId, and anything else gives
        /// Guid.Empty.
        /// </summary>
        public override Guid ViewItemId(int index)
        {
            if (index > _view.ViewItems.Count)
            {
                throw new Exception("Index > Layout Table");
            }
            ViewItemBase viewItem = (ViewItemBase)_view.ViewItems[index];
            if (viewItem is PlatformViewItem)
            {
                if (((PlatformViewItem)viewItem).ViewItemPlugin != null)
                {
                    return ((PlatformViewItem)viewItem).ViewItemPlugin.Id;
                }
                return Guid.Empty;
            }
            foreach (ContentTypeBase ct in ContentTypesManager.CustomContentTypes)
            {
                if (ct.ViewItemType == viewItem.GetType())
                {
                    return ct.Id;
                }
            }
            if (viewItem is CameraViewItem)
            {
                return CameraBuiltinId;
            }
            return Guid.Empty;
        }

        public override string ViewItemConfigurationString(int index)
        {
            if (index > _view.ViewItems.Count)
            {
                throw new Exception("Index > Layout Table");
            }
            ViewItemBase viewItem = (ViewItemBase)_view.ViewItems[index];

            string configurationString;
            // Serializes one view item as a standalone XML document using an invariant-culture
            // writer; Flush runs before the XML writer is disposed, and the text is read
            // afterwards.
            using (var txtWriter = new System.IO.StringWriter(System.Globalization.CultureInfo.InvariantCulture))
            {
                using (var xmlWriter = new System.Xml.XmlTextWriter(txtWriter))
                {
                    xmlWriter.WriteStartDocument(true);
                    viewItem.Serialize(xmlWriter, null);
                    xmlWriter.WriteEndDocument();
                    xmlWriter.Flush();
                }

                configurationString = txtWriter.ToString();
            }
            return configurationString;
        }

        public override void Save()
        {
            // Without a parent there is nothing to save into; the view is only refreshed when it
            // appears in a workspace tagged with WorkSpacePlugin.
            if (_parent == null)
            {
                // Do this for Smart Wall, since GenericSmartWallPluginController will only refresh if
                // items has changed
                var workSpaceItems = _controllerManager.ViewsToWorkSpaceItemResolver.LookupWorkSpaceItems(_view);
                if (workSpaceItems.Any(x => x.Tag is WorkSpacePlugin))
                {
                    foreach (ViewItemBase viewItem in _view.ViewItems)
                    {
                        viewItem.NotifyModified();
                    }
                }
                return;
            }
            // Walks up to the top-level item, because the change event is raised for the root,
            // which is cast to ViewGroup.
            ConfigurationItemBase root = _parent;
            while (root.Parent != null)
            {
                root = root.Parent;
            }

            // Properties are pushed onto the view first, so the view carries them when it is added
            // and reported.
            PropertiesModified();

            // Adding happens only on the first Save of a new view; _editing is set to true at the
            // end, so a second Save does not add the view again.
            if (!_editing)
            {
                ((Group)_parent).Views.Add(_view);
            }

            // The slot count must equal the layout's rectangle count; when it does not, the view
            // has already been added to the group and its properties applied before this throws.
            if (_layout.ViewLayoutArray.Length != _view.ViewItems.Count)
            {
                throw new Exception("ViewLayout count and view count not same");
            }

            _view.ViewItems.MakeTemporaryItemsPermanent();
            // Slots that are still null are filled with empty-content items, so a saved view has
            // no null entries.
            for (int ii = 0; ii < _view.ViewItems.Count; ii++)
            {
                if (_view.ViewItems[ii] == null)
                {
                    _view.ViewItems[ii] = ContentTypesManager.EmptyContentType.GenerateViewItem();
                }
            }
            _controllerManager.ApplicationController.ViewGroupModified(new ViewGroupEventArgs((ViewGroup)root));

            var selection = _controllerManager.ApplicationController.GlobalViewSelection;
            if (selection.SelectedView != null)
            {
                // If the saved view is the one currently selected, it is selected again at window
                // level so that the selection refers to the updated instance.
                if (selection.SelectedView.Id.Equals(_view.Id))
                {
                    selection.SelectedViewSelector.SetSelectedView(_view, true, SelectionSetterLevel.Window);
                }
            }

            _editing = true;
            return;
        }

        /// <summary>
        /// Every existing view property except "LayoutProperty" is blanked and then overwritten
        /// from Properties, so keys that were dropped stay as empty strings instead of being
        /// removed. Example: the view has A, B and LayoutProperty, and Properties holds only A. B
        /// becomes "", A takes the new value, and LayoutProperty is kept.
        /// </summary>
        public override void PropertiesModified()
        {
            foreach (string key in _view.GetPropertyKeys())
            {
                if (key != "LayoutProperty")
                {
                    _view.SetProperty(key, "");
                }
            }

            foreach (string key in Properties.Keys)
            {
                _view.SetProperty(key, Properties[key]);
            }
        }

        /// <summary>
        /// Only the exact PlatformViewItem type takes the plugin id, so subclasses do not match.
        /// The chain after that matches either the exact type or the suffix of the full type name.
        /// GisMapViewItem is tested before MapViewItem because its name also ends in "MapViewItem".
        /// When nothing matches, the result is Guid.Empty, or the plugin id found earlier.
        /// </summary>
        internal static Guid GetDrarivelViewItemIdFromViewItemBase(ViewItemBase viewItem)
        {
            Guid viewItemId = Guid.Empty;
            if (viewItem.GetType() == typeof(PlatformViewItem))
            {
                PlatformViewItem pvi = (PlatformViewItem)viewItem;
                if (pvi.ViewItemPlugin != null)
                {
                    viewItemId = pvi.ViewItemPlugin.Id;
                }
            }

            if (viewItem.GetType() == typeof(CameraViewItem))
            {
                viewItemId = CameraBuiltinId;
            }
            else if (viewItem.GetType() == typeof(EmptyViewItem))
            {
                viewItemId = EmptyBuiltinId;
            }
            else if (viewItem.GetType().ToString().EndsWith("HtmlViewItem", StringComparison.Ordinal))
            {
                viewItemId = HTMLBuiltinId;
            }
            else if (viewItem.GetType().ToString().EndsWith("CarrouselViewItem", StringComparison.Ordinal))
            {
                viewItemId = CarrouselBuiltinId;
            }
            else if (viewItem.GetType().ToString().EndsWith("HotspotViewItem", StringComparison.Ordinal))
            {
                viewItemId = HotspotBuiltinId;
            }
            else if (viewItem.GetType().ToString().EndsWith("GisMapViewItem", StringComparison.Ordinal))
            {
                viewItemId = GisMapBuiltinId;
            }
            else if (viewItem.GetType().ToString().EndsWith("MapViewItem", StringComparison.Ordinal))
            {
                viewItemId = MapBuiltinId;
            }
            else if (viewItem.GetType().ToString().EndsWith("MatrixViewItem", StringComparison.Ordinal))
            {
                viewItemId = MatrixBuiltinId;
            }
            else if (viewItem.GetType().ToString().EndsWith("SystemMonitorViewItem", StringComparison.Ordinal))
            {
                viewItemId = SystemMonitorBuiltinId;
            }

            return viewItemId;
        }

        internal static Item BuildItemFromViewItemBase(FQID fqid, ViewItemBase viewItem, int ix)
        {
            // The item takes the view's server, the view item's id as ObjectId, the slot index as
            // text in both ObjectIdString and "Index", and the view's object id as ParentId;
            // FindViewItemInstance relies on that ParentId.
            Item item = new Item(fqid.ServerId, viewItem.DisplayName, FolderType.No, Kind.ViewItemInstance);
            item.FQID.ObjectId = viewItem.Id;
            item.FQID.ObjectIdString = (ix.ToString()??"");
            item.FQID.ParentId = fqid.ObjectId;
            item.Properties["Index"] = (ix.ToString()??"");
            var viewItemId = GetDrarivelViewItemIdFromViewItemBase(viewItem);
            item.Properties["ViewItemId"] = viewItemId.ToString();
            item.Properties["Builtin"] = ViewItemConfiguration.IsBuiltInViewItemType(viewItemId).ToString();
            item.HasChildren = HasChildren.Yes;
            item.HasRelated = HasRelated.Yes;
            // Camera items also expose their default camera, current camera and live stream ids.
            if (viewItem is CameraViewItem)
            {
                item.Properties["CameraId"] = ((CameraViewItem)viewItem).DefaultCameraId.ToString();
                item.Properties["CurrentCameraId"] = ((CameraViewItem)viewItem).CameraId.ToString();
                item.Properties["CurrentStreamId"] = ((CameraViewItem)viewItem).LiveStreamId.ToString();
            }

            List<string> viewKeys = viewItem.GetPropertyKeys();
            if (viewKeys != null)
            {
                foreach (var key in viewKeys)
                {
                    item.Properties[key] = viewItem.GetProperty(key);
                }
            }
            // Plugin item keys are copied a second time through PlatformViewItem, so the values it
            // returns overwrite those written by the first loop.
            if (viewItem is PlatformViewItem)
            {
                PlatformViewItem pvi = viewItem as PlatformViewItem;
                viewKeys = pvi.GetPropertyKeys();
                foreach (var key in viewKeys)
                {
                    item.Properties[key] = pvi.GetProperty(key);
                }
            }
            return item;
        }

        /// <summary>
        /// Treats ParentId as the view's id, then looks up that view and searches its freshly built
        /// children for a matching ViewItemInstance; the result is null when ParentId is empty, the
        /// view is not found or no child matches.
        /// </summary>
        internal static Item FindViewItemInstance(FQID fqid)
        {
            if (fqid.ParentId != Guid.Empty)
            {
                FQID viewFQID = new FQID(fqid.ServerId, FolderType.UserDefined, Kind.View);
                viewFQID.ObjectId = fqid.ParentId;
                Item viewItem = ViewConfigurationManager.FindView(viewFQID);
                if (viewItem != null)
                {
                    foreach (Item viewItemInstance in viewItem.GetChildren())
                    {
                        if (viewItemInstance.FQID.ObjectId == fqid.ObjectId && viewItemInstance.FQID.Kind == Kind.ViewItemInstance)
                        {
                            return viewItemInstance;
                        }
                    }
                }
            }
            return null;
        }

        // PRIBEZO Item.Icon is Image, while windows client icon is BitmapSource.
        internal static VideoOSIconBitmapSource ToIconBitmapSource(System.Drawing.Image image)
        {
            if (image == null)
            {
                return null;
            }
            // Converts the Image into a bitmap source and wraps it in the client's icon type.
            return new VideoOSIconBitmapSource()
            {
                BitmapSource = BitmapConverter.ConvertImageToBitmapSource(image)
            };
        }
        private static System.Drawing.Image ToImage(VideoOSIconBitmapSource icon)
        {
            // Returns null when there is no icon or the icon has no bitmap; otherwise the bitmap
            // is encoded to PNG in memory and decoded back into a System.Drawing bitmap.
            if (icon?.BitmapSource == null)
            {
                return null;
            }

            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                System.Windows.Media.Imaging.PngBitmapEncoder encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
                encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(icon.BitmapSource));
                encoder.Save(ms);
                ms.Seek(0, System.IO.SeekOrigin.Begin);

                // The returned bitmap is a copy, so it does not depend on the stream disposed below.
                using (System.Drawing.Bitmap decoded = new System.Drawing.Bitmap(ms))
                {
                    return new System.Drawing.Bitmap(decoded);
                }
            }
        }
    }
}
