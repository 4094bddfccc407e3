using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;

using Microsoft.Extensions.Logging;

using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.DragDrop;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.CommonUtility.Plugin;
using VideoOS.Common.Telemetry;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Common;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

using Point = System.Windows.Point;
using TimeInterval = VideoOS.Platform.Util.TimeInterval;
using BitmapSource = System.Windows.Media.Imaging.BitmapSource;
using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController;
using PluginManager = VideoOS.CommonUtility.Plugin.PluginManager;
using IOfflineViewItem = VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.IOfflineViewItem;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    /// <summary>
    /// The base class for all view items. A view item is a content collection that is able to
    /// hold some kind of content.
    /// </summary>
    /// <remarks>
    /// A major part of the work being done in a view item should be done in the constructor and
    /// shortly after in the Initialize() method. For instance, when an AViCam view item is
    /// instantiated, a lot of work is done in the constructor, including deserializing the
    /// contents of the ViewItemNode, creating the cameras to represent the cameras defined in the
    /// view item, and setting up the content sizing parameters.<para/>
    /// When the Initialize() method is called, all of the sub-view-items are initialized, and the
    /// content is initialized. For the AViCam view item, that means that all sub-view-item
    /// controls are created. This happens after the constructor has finished, meaning that the
    /// execution sequence depends whether we are in <see cref="ViewItemBase"/> or
    /// <see cref="ContentTypeBase.Init"/>.
    /// When the view item is removed from a view, the content is being destroyed, and then the
    /// Disposed() is called. This is where the view item should clean up, i.e. release Templates,
    /// stop video decode threads, stop audio, and so on.
    /// </remarks>
    public abstract class ViewItemBase : ConfigurationItemBase
    {
        /// <summary>
        /// These are the names of the properties that show up in the xml serialization and
        /// are used to serialize and recover the object through XML.
        /// </summary>
        protected const string PROPERTY_DEFAULT_IS_TOOLBAR_COLLAPSED = "istoolbarcollapsed";


        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        /// <summary>
        /// Holds the <see cref="ContentHolderBase"/> objects for each <see cref="IWorkroom"/>.
        /// </summary>
        private readonly Dictionary<IWorkroom, ContentHolderBase> _workroomsContentHolderDictionary = new Dictionary<IWorkroom, ContentHolderBase>();

        private Guid _uniqueIdentifier = Guid.NewGuid();
        private bool _isTemporary;
        private static HashSet<Type> _pluginTypes;

        /// <summary>
        /// Is not <see langword="null"/> while the view item is being dragged.
        /// </summary>
        private DragWindow _dragWindow;
        private bool? __defaultIsToolbarCollapsed;
        private bool? __isToolbarCollapsed;

        protected ViewItemBase(string displayName) : this(Guid.NewGuid(), displayName)
        {
        }

        /// <summary>
        /// Constructor that explicitly protects the Identitifier instead of the display name.
        /// Typically by setting the Guid to be the DRARIVEL property identifier.
        /// </summary>
        protected ViewItemBase(Guid uniqueIdentifier, string displayName)
            : base(displayName)
        {
            _uniqueIdentifier = uniqueIdentifier;
        }

        protected ViewItemBase(XmlNode viewItemNode)
            : this(Guid.NewGuid(), viewItemNode)
        {
        }

        protected ViewItemBase(Guid uniqueIdentifier, XmlNode viewItemNode)
            : base(viewItemNode)
        {
            _uniqueIdentifier = uniqueIdentifier;
        }

        /// <summary>
        /// Generates a view item based on a given view item node.
        /// </summary>
        /// <remarks>
        /// Normally used when deserializing a view group from the application
        /// configuration file. Normally the view item node contains a "type" element,
        /// that holds the type of the view item to create. In this method the object
        /// instantiated and returned <see langword="if"/> the object created is an
        /// View Item and not a (View)Layout.
        /// </remarks>
        public static ViewItemBase GenerateViewItem(XmlNode viewItemNode)
        {
            return GenerateViewItem(Guid.NewGuid(), viewItemNode);
        }

        public static ViewItemBase GenerateViewItem(Guid uniqueIdentifier, XmlNode viewItemNode)
        {
            string typeString = viewItemNode.Attributes["type"].InnerText;

            // Find the type that should be deserialized.
            Type typeToDeserialize = Type.GetType(typeString);

            object viewItem = null;
            if (typeToDeserialize == typeof(PlatformViewItem))
            {
                // Look for id in iteminfo - e.g. type= <iteminfo kind="Camera" name="Sydney Camera 1" x="15.0" y="1.0" z="0.5" rotation="13,0,0" id="249ffdfe-a916-498b-a536-70f3fa635673" />
                try
                {
                    XmlNode itemInfoXml = viewItemNode.SelectSingleNode("iteminfo");
                    string id = itemInfoXml.Attributes["id"].InnerText;
                    Guid kindItemId = new Guid(id);
                    // Platform ViewItem
                    PlatformViewItem platformViewItem = new PlatformViewItem(kindItemId, viewItemNode);
                    // Delayed initialization if we are not logged in yet.
                    if (EnvironmentManager.Instance.ApplicationLoggedOn)
                        platformViewItem.Initialize();
                    else
                        ((SCEnvironmentManager)EnvironmentManager.Instance).AddUninitializedPlatformViewItem(platformViewItem);
                    return platformViewItem;
                }
                catch (Exception)
                {
                    // Not supported
                }
                return new UnknownViewItem(viewItemNode);
            }

            try
            {
                if (typeToDeserialize == null)
                {
                    return new UnknownViewItem(viewItemNode);
                }

                if (_pluginTypes != null)
                {
                    if (!_pluginTypes.Contains(typeToDeserialize))
                    {
                        return new UnknownViewItem(viewItemNode);
                    }
                }
                else
                    return new UnknownViewItem(viewItemNode);

                viewItem = Activator.CreateInstance(typeToDeserialize, new object[] { viewItemNode });

                // Since View Items are responsible to create themselves (when deserializing) this
                // is a temporary "hack" to initialize ViewItems with the current controller
                // instead of creating them on the fly.
                if (Application.ControllerManager.ApplicationController.IsOffline)
                {
                    IOfflineViewItem offlineViewItem = viewItem as IOfflineViewItem;
                    if (offlineViewItem != null)
                    {
                        offlineViewItem.InitializeOffline(Application.ControllerManager.ApplicationController.OfflineManager.DataDirectory);
                    }
                }
            }
            catch // If any exception is thrown we generate an unknown view item instead
            {
                return new UnknownViewItem(viewItemNode);
            }
            ViewItemBase viewItemBase = (ViewItemBase)viewItem;

            viewItemBase._uniqueIdentifier = uniqueIdentifier;
            return viewItemBase;
        }

        public ViewItemBase Clone(OfflineSerializationData offlineData)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                Serialize(xmlTextWriter, offlineData);
                xmlTextWriter.Flush();
                memoryStream.Position = 0;

                // Create secondaryXmlDocument for storing xml data from stream
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(memoryStream);
                XmlNode viewItemNode = xmlDocument.SelectSingleNode("/viewitem");

                xmlTextWriter.Close();

                XmlDocument newXmlDoc = new XmlDocument();
                newXmlDoc.LoadXml(viewItemNode.OuterXml);

                return GenerateViewItem(newXmlDoc.DocumentElement);
            }
        }

        /// <summary>
        /// Loads all built-in view item plugins.
        /// </summary>
        /// <remarks>
        /// Must be called before any plugins are loaded automatically.
        /// </remarks>
        internal static void LoadPluginViewItemTypes()
        {
            HashSet<Type> pluginTypes = new HashSet<Type>();

            PluginCollection contentTypePlugins = PluginManager.GetPluginsOfType(typeof(ContentTypeBase), false);

            if (contentTypePlugins != null)
            {
                foreach (ContentTypeBase contentTypePlugin in contentTypePlugins)
                {
                    if (contentTypePlugin.ViewItemType != null && contentTypePlugin.PluginLicenseOk)
                    {
                        pluginTypes.Add(contentTypePlugin.ViewItemType);
                    }
                }
            }

            _pluginTypes = pluginTypes;
        }

        /// <summary>
        /// Clears all built-in view items so that next use will load them once again.
        /// </summary>
        /// <remarks>
        /// Must be called before plugins are unloaded!!! (That currently ios done by the LicenseControl before logout).
        /// </remarks>
        internal static void ClearPluginViewItemTypes()
        {
            _pluginTypes = null;
        }

        /// <summary>
        /// Call on any special initialization, where the install path of DRARIVEL-PlugIns is needed.
        /// </summary>
        /// <remarks>
        /// Should be called just before initialization of special ViewGroups (the fresh install default ViewGroups and any embedded ViewGroup).
        /// For the moment, the only ContentTypeBase plugin with a required initialization is the AnalyticEventsViewItem which has to load
        /// supported search filters and index/descriptor types from DRARIVEL-PlugIns.
        /// It could also turn out to be necessary to initialize the rest of the ContentTypeBase plugins here for Remote Client, but it is not certain.
        /// When using DRARIVEL-Plugins in SmartClient this initialization is done when DRARIVEL-Plugin is loaded - before the login process start.
        /// </remarks>
        internal static void InitializeViewItemPlugins()
        {
            PluginCollection contentTypePlugins = PluginManager.GetPluginsOfType(typeof(ContentTypeBase), false);
            foreach (ContentTypeBase contentTypePlugin in contentTypePlugins)
            {
                // Unfortunately this initialization is too early for some ViewItems as the Rule system may be enabled after these plugins are loaded.
                // It might be necessary to break Init down to a method for each kind of initialization.
                contentTypePlugin.Init();
            }
        }

        protected internal override bool CompareContent(PropertyClass viewItem)
        {
            if (viewItem is ViewItemBase viewItemBase)
            {
                string myItemInfo = this.GetItemInfo();
                string theirItemInfo = viewItemBase.GetItemInfo();
                // see if they are pretty much the same, if not, we are good.
                // Check should have ignored the parameters like -backgroundimage anyway, but does not.
                // Only specific check for AnalyticEvents right now.
                if (myItemInfo != null && theirItemInfo != null && !myItemInfo.Equals(theirItemInfo))
                {
                    return false;
                }
            }
            return base.CompareContent(viewItem);
        }
        /// <summary>
        /// Get I element from the serialized xmlTextWriter.
        /// </summary>
        /// <returns></returns>
        private string GetItemInfo()
        {
            StringBuilder builder = new StringBuilder();
            XmlTextWriter writer = new XmlTextWriter(new StringWriter(builder, System.Globalization.CultureInfo.InvariantCulture));
            SerializeViewItem(writer);
            writer.Close();
            writer = null;
            return builder.ToString();
        }
        /// <summary>
        /// Serializes the view item in XML format, so that it can be stored for later use.
        /// </summary>
        /// <remarks>
        /// Because some of the properties are hereditary, the Serialize method consolidates all
        /// properties and the serialization of each derived class is done by the
        /// SerializeViewItem() overridable method.
        /// </remarks>
        public override void Serialize(XmlTextWriter xmlTextWriter, OfflineSerializationData offlineSerializationData)
        {
            xmlTextWriter.WriteStartElement("viewitem");
            xmlTextWriter.WriteAttributeString("id", _Id.ToString());
            xmlTextWriter.WriteAttributeString("displayname", _displayName);
            xmlTextWriter.WriteAttributeString("shortcut", _shortcut);
            xmlTextWriter.WriteAttributeString("type", SerializeTypeString);

            if (offlineSerializationData != null)
            {
                string exportDataDirectory = offlineSerializationData.ExportDataDirectory;
                if (string.IsNullOrWhiteSpace(exportDataDirectory))
                {
                    exportDataDirectory = String.Empty;
                }
                if (offlineSerializationData.IsDragging)
                {
                    SerializeViewItemForDrag(xmlTextWriter);
                }
                else if (offlineSerializationData.IncludeSmartClientId)
                {
                    xmlTextWriter.WriteAttributeString("smartClientId", SmartClientId.SmartClientApplicationId.ToString());
                    SerializeViewItem(xmlTextWriter);
                }
                else if (this is IOfflineViewItem offlineViewItem)
                {
                    if (offlineSerializationData.IsExporting)
                    {
                        offlineViewItem.SerializeViewItemExport(xmlTextWriter, exportDataDirectory);
                    }
                    else
                    {
                        offlineViewItem.SerializeViewItemOffline(xmlTextWriter, exportDataDirectory);
                    }
                }
            }
            else
            {
                SerializeViewItem(xmlTextWriter);
            }

            base.Serialize(xmlTextWriter, offlineSerializationData);
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Gets the unique identifier for this view item.
        /// </summary>
        internal Guid UniqueIdentifier => _uniqueIdentifier;

        protected abstract void SerializeViewItem(XmlTextWriter xmlTextWriter);


        #region Public Methods


        /// <summary>
        /// Gets the main window <see cref="ContentHolderBase"/>.
        /// </summary>
        /// <returns></returns>
        internal ContentHolderBase GetMainWindowContentHolder()
        {
            return GetContentHolder(Application.MainWindowManager.WorkroomController.SelectedWorkroom);
        }

        /// <summary>
        /// Adds the workroom and corresponding <see cref="ContentHolderBase"/> from the
        /// <see cref="_workroomsContentHolderDictionary"/>.
        /// </summary>
        /// <param name="workroom"></param>
        /// <param name="contentHolder"></param>
        internal void AddContentHolder(IWorkroom workroom, ContentHolderBase contentHolder)
        {
            _workroomsContentHolderDictionary[workroom] = contentHolder;
        }

        /// <summary>
        /// Removes the the workroom and corresponding <see cref="ContentHolderBase"/> from the
        /// <see cref="_workroomsContentHolderDictionary"/>.
        /// </summary>
        /// <param name="contentHolder"></param>
        internal void RemoveContentHolder(ContentHolderBase contentHolder)
        {
            foreach (KeyValuePair<IWorkroom, ContentHolderBase> pair in _workroomsContentHolderDictionary)
            {
                if (pair.Value == contentHolder)
                {
                    _workroomsContentHolderDictionary.Remove(pair.Key);
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="ContentHolderBase"/> associated with the specified
        /// <see cref="IWorkroom"/>.
        /// </summary>
        /// <param name="workroom"></param>
        /// <returns></returns>
        [CanBeNull]
        public ContentHolderBase GetContentHolder(IWorkroom workroom)
        {
            if (_workroomsContentHolderDictionary.ContainsKey(workroom))
            {
                return (_workroomsContentHolderDictionary[workroom]);
            }

            return null;
        }

        /// <summary>
        /// Gets the <see cref="IWorkroom"/> that this view item is in.
        /// </summary>
        [NotNull]
        public IEnumerable<IWorkroom> GetWorkrooms => _workroomsContentHolderDictionary.Select((x) => x.Key);

        #endregion Public Methods


        #region Protected Properties, PropertyKeys and Properties

        protected IWorkroom DragWorkroom { get; private set; }

        internal static HashSet<Type> PluginTypes => _pluginTypes;

        /// <summary>
        /// The default setting for 'collapsed' in Client toolbar.
        /// This setting will be merged with two other inputs to set the actual value of a instance in a live process.<br/>
        /// If SCS is to be used, the setting applies to any application with SCS enabled as user settings. Otherwise settings applies to all applications, thus it will be a common setting.
        /// </summary>
        public bool DefaultIsToolbarCollapsed
        {
            get
            {
                if (__defaultIsToolbarCollapsed == null)
                {
                    bool.TryParse(this.GetProperty(ViewItemBase.PROPERTY_DEFAULT_IS_TOOLBAR_COLLAPSED), out bool boolValue);     // Treats failed parsing as false - as default!
                    __defaultIsToolbarCollapsed = boolValue;
                }
                return (bool)__defaultIsToolbarCollapsed;
            }
            set
            {
                if (__defaultIsToolbarCollapsed != value)
                {
                    this.SetProperty(ViewItemBase.PROPERTY_DEFAULT_IS_TOOLBAR_COLLAPSED, value.ToString());
                    __defaultIsToolbarCollapsed = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'collapsed' setting for this ViewItem toolbar.<br/>
        /// The value is set by combining the 'collapsed' setting from SC settings.xml, the value /// for this viewitem in 'viewsandcameras.xml' and from the
        /// </summary>
        public bool IsToolbarCollapsed
        {
            get
            {
                if (__isToolbarCollapsed == null)
                {
                    IsToolbarCollapsed = DefaultIsToolbarCollapsed;
                }
                return (bool)__isToolbarCollapsed;
            }
            set
            {
                __isToolbarCollapsed = value;
            }
        }
        #endregion Protected Properties, PropertyKeys and Properties


        #region Public Properties, PropertyKeys and Properties

        public bool IsTemporary
        {
            get => _isTemporary;
            set => _isTemporary = value;
        }

        #endregion Public Properties, PropertyKeys and Properties


        #region Public Methods

        public ExportSettings CreateExportSettings(bool isInCurrentView, int viewItemIndex)
        {
            var exportSettings = new ExportSettings()
            {
                ExportDeviceSetting = BuildExportDeviceSetting(isInCurrentView),
                ExportViewItemSetting = BuildExportViewItemSetting(isInCurrentView, viewItemIndex)
            };

            return exportSettings;
        }

        public virtual IEnumerable<ICamera> GetRelatedCameras()
        {
            return Enumerable.Empty<ICamera>();
        }

        internal virtual IEnumerable<ExportSettings> CreateExportSettingsForRelatedDevices(IEnumerable<Guid> cameraIds = null)
        {
            return GetRelatedCameras() // Since GetRelatedCameras first validate, we can't do this in the linq-query
                .Where(c => cameraIds == null || cameraIds.Contains(c.DeviceId))
                .Where(c => ExportSelectionHelper.ExportIsAllowed(c.DeviceId))
                .Select(c => new ExportSettings
                {
                    ExportDeviceSetting = new ExportDeviceSetting { DeviceId = c.DeviceId, DeviceName = c.Name }
                });
        }

        private ExportViewItemSetting BuildExportViewItemSetting(bool isInCurrentView, int viewItemIndex)
        {
            ExportViewItemSetting exportViewItemSetting = new ExportViewItemSetting();
            exportViewItemSetting.OriginatesFromCurrentView = isInCurrentView;
            exportViewItemSetting.OriginalViewItemIndex = viewItemIndex;
            string serializedViewItem;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                OfflineSerializationData offlineSerializationData = new OfflineSerializationData();
                if (Application.ControllerManager.ApplicationController.IsOffline)
                {
                    offlineSerializationData.ExportDataDirectory = Application.ControllerManager.ApplicationController.OfflineManager.DataDirectory;
                }
                else
                {
                    offlineSerializationData.ExportDataDirectory = String.Empty; // This should be empty if your not using this property below
                    offlineSerializationData.IsExporting = true;
                }
                Serialize(xmlTextWriter, offlineSerializationData);
                xmlTextWriter.Flush();
                memoryStream.Position = 0;

                // Create secondaryXmlDocument for storing xml data from stream
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(memoryStream);
                XmlNode viewItemNode = xmlDocument.SelectSingleNode("/viewitem");
                serializedViewItem = viewItemNode.OuterXml;

                xmlTextWriter.Close();
            }
            exportViewItemSetting.IsIOfflineViewItem = this is IOfflineViewItem;
            exportViewItemSetting.DisplayName = DisplayName;
            exportViewItemSetting.ViewItemId = Id;
            exportViewItemSetting.ViewItemXml = serializedViewItem;
            exportViewItemSetting.ViewItemType = GetType();
            return exportViewItemSetting;
        }

        protected virtual ExportDeviceSetting BuildExportDeviceSetting(bool currentView)
        {
            return null;
        }

        /// <summary>
        /// Sets a property; raises <see cref="ConfigurationItemBase.PropertyChangedEvent"/> when asked.
        /// </summary>
        public void SetProperty(string key, string value, bool firePropertyChangedEvent)
        {
            SetProperty(key, value);
            if (firePropertyChangedEvent)
                FirePropertyChangedEvent();
        }

        /// <summary>
        /// Sets a temporary property; raises <see cref="ConfigurationItemBase.PropertyChangedEvent"/> when asked.
        /// </summary>
        public void SetTemporaryProperty(string key, object value, bool firePropertyChangedEvent)
        {
            SetTemporaryProperty(key, value);
            if (firePropertyChangedEvent)
                FirePropertyChangedEvent();
        }

        /// <summary>
        /// Raises <see cref="ConfigurationItemBase.PropertyChangedEvent"/> for a change of the named property.
        /// </summary>
        protected void FirePropertyChangedEvent(string propertyName)
        {
            FirePropertyChangedEvent();
        }

        /// <summary>
        /// Marks the item changed; the caller reports the view group's change itself (<see cref="NotifyModified"/> does both).
        /// </summary>
        public void SetDirty()
        {
            IsDirty = true;
        }

        public void NotifyModified()
        {
            IsDirty = true;
            ViewGroup viewGroup = Application.ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(this);
            if (viewGroup != null)
            {
                // Change of a camera in a View is reported as VIEW change (and not CONTENT change)
                ViewGroupEventArgs viewGroupEventArgs = new ViewGroupEventArgs(viewGroup)
                {
                    CustomData = new ApplicationController.ViewGroupChangedInfo(false, ApplicationController.ViewChangeType.ViewItemChange)
                };
                Application.ControllerManager.ApplicationController.ViewGroupModified(viewGroupEventArgs);
            }
            else
            {
                // This means that this cameraInView is part of a WorkSpaceItem, and we need to notify it
                IEnumerable<IWorkSpaceItem> workspaceItems = Application.ControllerManager.ViewsToWorkSpaceItemResolver.LookupWorkSpaceItems(Parent);
                foreach (IWorkSpaceItem workSpaceItem in workspaceItems)
                {
                    WorkSpacePlugin workSpacePlugin = workSpaceItem.Tag as WorkSpacePlugin;
                    workSpacePlugin?.ViewItemConfigurationModified(workSpaceItem.AttachedView.ViewItems.IndexOf(this));
                }
            }
        }

        protected virtual void SerializeViewItemForDrag(XmlTextWriter xmlTextWriter)
        {
            SerializeViewItem(xmlTextWriter);
        }

        /// <summary>
        /// Initiates dragging of a view item.
        /// </summary>
        /// <param name="control">The control over which the dragging is initiated.</param>
        /// <param name="workroom"></param>
        /// <param name="dragStartLocation"></param>
        internal virtual void
        StartDoDragDrop([NotNull] IContentHolderControlBase control, [NotNull] IWorkroom workroom, ViewItemDragStartLocation dragStartLocation)
        {
            control.NullCheck();
            workroom.NullCheck();
            DraggedViewItem draggedViewItem = new DraggedViewItem();

            DragWorkroom = workroom;
            DragWorkroom.WindowManager.ControllerManager.MultiWindowController.DragOverInfo = new DragOverWorkroomInfo(DragWorkroom);


            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                Serialize(xmlTextWriter, new OfflineSerializationData()
                {
                    IsDragging = true
                });
                xmlTextWriter.Flush();
                memoryStream.Position = 0;

                // Create secondaryXmlDocument for storing xml data from stream
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(memoryStream);
                XmlNode viewItemNode = xmlDocument.SelectSingleNode("/viewitem");

                xmlTextWriter.Close();

                draggedViewItem.ViewItemXml = viewItemNode.OuterXml;
            }
            draggedViewItem.DraggedIndex = DragWorkroom.ViewSelector.SelectedView.ViewItems.IndexOf(this);
            draggedViewItem.WindowId = DragWorkroom.WindowManager.WindowId;
            draggedViewItem.StartingDragProcessId = Process.GetCurrentProcess().Id;

            BitmapSource dragPreviewWindowImage = null;
            BitmapSource dragPreviewWindowOverlayImage = null;
            if (control is IDragImageContentHolder imageDataControl)
            {
                // Get an image of the contents displayed.
                // It cannot be just a screenshot because that will fail when the app is minimized
                Rect rect = VisualTreeHelper.GetDescendantBounds(control as Visual);
                RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap(
                    (int)((FrameworkElement)control).ActualWidth, (int)((FrameworkElement)control).ActualHeight, 96, 96,
                    PixelFormats.Pbgra32
                );
                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                {
                    VisualBrush visualBrush = new VisualBrush(control as Visual);
                    drawingContext.DrawRectangle(visualBrush, null, new Rect(new Point(), rect.Size));
                }
                renderTargetBitmap.Render(drawingVisual);
                dragPreviewWindowImage = renderTargetBitmap;
                dragPreviewWindowOverlayImage = imageDataControl.GetDragOverlayImage();
            }
            else if (control is FrameworkElement frameworkElement)
            {
                // Get an image of the contents displayed.
                // It cannot be just a screenshot because that will fail when the app is minimized
                dragPreviewWindowImage = LoadDragImage(frameworkElement);
            }
            else if (control is System.Windows.Forms.Control formsControl)
            {
                // Get an image of the contents displayed.
                // It cannot be just a screenshot because that will fail when the app is minimized
                dragPreviewWindowImage = LoadDragImage(formsControl);
            }

            Window mainWindow = null;
            if (dragPreviewWindowImage != null)
            {
                mainWindow = System.Windows.Application.Current.MainWindow;
                // MouseMove is not firing when the mouse is NOT over this screen.
                // We need to listen instead to the GiveFeedback event so that we can move
                // the shadow window along, and give accurate feedback.
                mainWindow.GiveFeedback += mainWindow_GiveFeedback;

                _dragWindow = new DragWindow(dragStartLocation);
                _dragWindow.GhostImage = dragPreviewWindowImage;
                _dragWindow.GhostOverlayImage = dragPreviewWindowOverlayImage;
                _dragWindow.Show();
            }

            var dataObject = new DataObject();
            dataObject.SetData(draggedViewItem);
            DragDropHelper.DoDragDropSafe(System.Windows.Application.Current.MainWindow, dataObject, DragDropEffects.Copy);

            if (dragPreviewWindowImage != null)
            {
                _dragWindow.Close();
                mainWindow.GiveFeedback -= mainWindow_GiveFeedback;
                DragWorkroom.WindowManager.ControllerManager.MultiWindowController.DragOverInfo = new DragOverWorkroomInfo(DragWorkroom);
            }
        }

        /// <summary>
        /// Tries to generate an image from the given <paramref name="control"/>
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private BitmapSource LoadDragImage(FrameworkElement control)
        {
            try
            {
                Size size = new Size(control.ActualWidth, control.ActualHeight);
                RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap(
                    (int)size.Width, (int)size.Height, 96, 96,
                    PixelFormats.Pbgra32
                );
                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                {
                    VisualBrush visualBrush = new VisualBrush(control);
                    drawingContext.DrawRectangle(visualBrush, null, new Rect(new Point(), size));
                }
                renderTargetBitmap.Render(drawingVisual);
                return renderTargetBitmap;
            }
            catch (Exception x)
            {
                _logger.LogWarning("Failed to convert the image data used for dragging to preview image. Exception: {Exception}", x);
            }
            return null;
        }

        /// <summary>
        /// Tries to generate an image from the given <paramref name="control"/>
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private BitmapImage LoadDragImage(System.Windows.Forms.Control control)
        {
            BitmapImage initial = null;
            try
            {
                byte[] dragImageData = null;
                using (System.Drawing.Graphics graphics = control.CreateGraphics())
                {
                    System.Drawing.Rectangle bounds = control.ClientRectangle;

                    if (bounds.Width > 0 && bounds.Height > 0)
                    {
                        System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(bounds.Width, bounds.Height, graphics);

                        try
                        {
                            using (System.Drawing.Graphics bitmapGraphics = System.Drawing.Graphics.FromImage(bitmap))
                            {
                                bitmapGraphics.CopyFromScreen(control.PointToScreen(new System.Drawing.Point(bounds.Left, bounds.Top)),
                                    new System.Drawing.Point(0, 0), new System.Drawing.Size(bounds.Width, bounds.Height));
                            }
                        }
                        catch (System.ComponentModel.Win32Exception) // The control is not visible.
                        {
                            bitmap.Dispose();
                            bitmap = null;
                        }

                        if (bitmap != null)
                        {
                            using (MemoryStream memory = new MemoryStream())
                            {
                                bitmap.Save(memory, ImageFormat.Jpeg);
                                dragImageData = memory.ToArray();
                                bitmap.Dispose();
                            }
                        }
                    }
                }

                if (dragImageData != null && dragImageData.Length > 0)
                {
                    initial = new BitmapImage();
                    using (MemoryStream ms = new MemoryStream(dragImageData))
                    {
                        ms.Position = 0;
                        initial.BeginInit();
                        initial.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                        initial.CacheOption = BitmapCacheOption.OnLoad;
                        initial.StreamSource = ms;
                        initial.EndInit();
                    }

                    initial.Freeze();
                }
            }
            catch (InvalidOperationException x)
            {
                _logger.LogWarning("The image data used for dragging was either null or EndInit was called out of place. Exception: {Exception}", x);
            }
            catch (NotSupportedException x)
            {
                _logger.LogWarning("The image data used for dragging was not in a valid format. Exception: {Exception}", x);
            }

            return initial;
        }

        /// <summary>
        /// This method, using MouseEventArgs, is necessary because we don't want WPF to do
        /// DragDrop (it would call DragQuery and display the default "no", i.e. circle.
        /// </summary>
        /// <remarks>
        /// Mouse position is updated by MouseMove events from the .NET side because this event is
        /// not fired WPF-side when the mouse is over a Forms.Control.<para/>
        /// SetCursor needs to be called for each MouseMove event from WPF because WPF will set
        /// the cursor to an "X" when over the FormsControl.</remarks>
        private void mainWindow_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            if (_dragWindow == null)
            {
                return;
            }
            DragOverWorkroomInfo dragOverWorkroomInfo = DragWorkroom?.WindowManager.ControllerManager.MultiWindowController.DragOverInfo as DragOverWorkroomInfo;
            if (dragOverWorkroomInfo == null)
            {
                return;
            }

            _dragWindow.UpdateWindowPosition();
            e.UseDefaultCursors = false;
            Mouse.SetCursor(Cursors.Arrow);

            if (e.Effects == DragDropEffects.Copy)
            {
                IWorkroom targetWorkroom = dragOverWorkroomInfo.DragOverWorkroom;
                IWorkSpaceController workSpaceController = targetWorkroom.WorkSpaceController;
                if (!workSpaceController.IsLiveOrPlayback)
                {
                    // Cannot be directly dragged into setup mode
                    _dragWindow.MessageType = DragWindow.GhostMessageType.NotAllowed;
                }
                else if (dragOverWorkroomInfo.DragOverIsInsideSmartWall)
                {
                    // The users' inds the flow when dragging of view items in Smart wall
                    _dragWindow.MessageType = DragWindow.GhostMessageType.Replace;
                }
                else if (DragDropHelper.IsDropTargetSmartClientSameProcess() && DragWorkroom == targetWorkroom)
                {
                    int oldIndex = DragWorkroom.ViewSelector.SelectedView.ViewItems.IndexOf(this);
                    int newIndex = dragOverWorkroomInfo.DragOverPosition;
                    if (oldIndex != newIndex)
                    {
                        if (System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control)
                        {
                            _dragWindow.MessageType = DragWindow.GhostMessageType.Replace;
                        }
                        else
                        {
                            _dragWindow.MessageType = DragWindow.GhostMessageType.Swap;
                        }
                    }
                    else
                    {
                        // Dropping over origin, nothing is changed
                        _dragWindow.MessageType = DragWindow.GhostMessageType.None;
                    }
                }
                else // Different instances of clients
                {
                    View.ViewTypes viewType = targetWorkroom.ViewSelector.SelectedView.ViewType;
                    if (viewType == View.ViewTypes.SmartWall)
                    {
                        // View Items cannot be added to maximized Smart Wall view.
                        _dragWindow.MessageType = DragWindow.GhostMessageType.NotAllowed;
                    }
                    else
                    {
                        _dragWindow.MessageType = DragWindow.GhostMessageType.Replace;
                    }
                }

            }
            else
            {
                _dragWindow.MessageType = DragWindow.GhostMessageType.NotAllowed;
            }
            e.Handled = true;
        }
        #endregion Public Methods

        /// <summary>
        /// Makes a view item that was created or read ready for use; view items that need nothing more do nothing.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Makes a view item created for a position of a view ready for use; configComplete tells whether its
        /// configuration is complete now (else its creator completes it).
        /// </summary>
        public virtual void Initialize(Guid viewId, int positionInGrid, bool configComplete)
        {
            Initialize();
        }

        public virtual bool PreventInclusion => false;

        public virtual bool RequiresReloadOnRecorderChange(ISet<Guid> recorderDeviceIds)
        {
            return true;
        }

        public virtual ExportSettings CreateSimpleExportSettings()
        {
            return CreateExportSettings(false, 0);
        }

        public virtual System.Threading.Tasks.Task<bool> HasDataAvailableForTimeAsync(TimeInterval timeInterval)
        {
            return System.Threading.Tasks.Task.FromResult(true);
        }

        public virtual System.Threading.Tasks.Task<bool> HasDataAvailableForTimeAsync(Guid relatedCameraId, TimeInterval timeInterval)
        {
            return System.Threading.Tasks.Task.Run(() =>
            {
                var device = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(relatedCameraId);
                var dataInformation = MediaDataInspector.GetDataInformation(Application.ControllerManager.ApplicationController, Application.ControllerManager.ServerCommandController, device, timeInterval.StartTime, timeInterval.EndTime);
                return dataInformation.ContainsData;
            });
        }

        #region Export Comparer

        public virtual bool EqualsForExport(ViewItemBase other)
        {
            // Default implementation, just check for same instance.
            return object.Equals(this, other);
        }

        public virtual bool CanBeExported()
        {
            return false;
        }

        public virtual int GetHashCodeForExport()
        {
            return GetHashCode();
        }

        public static IEqualityComparer<ViewItemBase> ExportComparer { get; } = new ExportComparerImplementation();

        private class ExportComparerImplementation : IEqualityComparer<ViewItemBase>
        {
            public bool Equals(ViewItemBase x, ViewItemBase y)
            {
                return x.EqualsForExport(y);
            }

            public int GetHashCode(ViewItemBase obj)
            {
                return obj.GetHashCodeForExport();
            }
        }

        #endregion Export Comparer
    }
}
