using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    /// <summary>
    /// A view item whose content a plug-in's ViewItemPlugin provides. It is written with an "iteminfo" element that
    /// names the plug-in; once initialized it holds the plug-in's ViewItemManager, which gets the view item's
    /// properties and hands its own changes back.
    /// </summary>
    public class PlatformViewItem : ViewItemBase, IEmbeddedCameraViewItem
    {
        private readonly Guid _viewItemPluginId;
        private ViewItemPlugin _viewItemPlugin;
        private PluginDefinition _pluginDefinition;
        private ViewItemManager _viewItemManager;
        private Guid _embeddedCameraId;

        public event EventHandler EmbeddedCameraIdChanged;

        public PlatformViewItem(Guid viewItemPluginId) : this(Guid.NewGuid(), viewItemPluginId)
        {
        }

        public PlatformViewItem(Guid uniqueIdentifier, Guid viewItemPluginId) : base(uniqueIdentifier, "Platform ViewItem")
        {
            _viewItemPluginId = viewItemPluginId;
            FindPlugin();
        }

        public PlatformViewItem(Guid viewItemPluginId, XmlNode viewItemNode) : this(Guid.NewGuid(), viewItemPluginId, viewItemNode)
        {
        }

        public PlatformViewItem(Guid uniqueIdentifier, Guid viewItemPluginId, XmlNode viewItemNode) : base(uniqueIdentifier, viewItemNode)
        {
            _viewItemPluginId = viewItemPluginId;
            FindPlugin();
        }

        protected override bool IsDirtySupported => true;

        /// <summary>
        /// The plug-in's view item plugin, or null when no loaded plug-in offers it.
        /// </summary>
        public ViewItemPlugin ViewItemPlugin => _viewItemPlugin;

        public PluginDefinition PluginDefinition => _pluginDefinition;

        public bool DRARIVELPluginAvailable => _viewItemPlugin != null;

        /// <summary>
        /// The plug-in's manager of this view item; null until <see cref="Initialize()"/>.
        /// </summary>
        public ViewItemManager PlatformPluginViewItemManager => _viewItemManager;

        /// <summary>
        /// The first camera that the plug-in's view item relates itself to, or Guid.Empty.
        /// </summary>
        public Guid EmbeddedCameraId => _embeddedCameraId;

        /// <summary>
        /// A plug-in view item is exported through the camera it shows.
        /// </summary>
        public bool IncludeInExport => _embeddedCameraId != Guid.Empty;

        /// <summary>
        /// Creates the plug-in's manager with the view item's properties; the configuration is completed when the
        /// configuration that is being read has been read.
        /// </summary>
        public override void Initialize()
        {
            CreateViewItemManager();
            ((SCEnvironmentManager)EnvironmentManager.Instance).AddPlatformViewItemNeedingConfigCompleteInit(this);
        }

        /// <summary>
        /// Creates the plug-in's manager for the given position of a view; the configuration is completed now when
        /// configComplete is true, else by the caller.
        /// </summary>
        public override void Initialize(Guid viewId, int positionInGrid, bool configComplete)
        {
            CreateViewItemManager();
            if (_viewItemManager != null)
            {
                _viewItemManager.FQID = new FQID(EnvironmentManager.Instance.CurrentSite.ServerId, viewId, Id, FolderType.No, Kind.ViewItemInstance);
            }
            if (configComplete)
            {
                ConfigCompleteInit();
            }
        }

        /// <summary>
        /// Tells the plug-in's manager that its properties are loaded.
        /// </summary>
        public void ConfigCompleteInit()
        {
            if (_viewItemManager == null)
            {
                return;
            }
            try
            {
                _viewItemManager.PropertiesLoaded();
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler(_viewItemPlugin.Name, "ViewItemManager.PropertiesLoaded", ex);
            }
            UpdateEmbeddedCameraId();
        }

        protected override void SerializeViewItem(XmlTextWriter xmlTextWriter)
        {
            xmlTextWriter.WriteStartElement("iteminfo");
            xmlTextWriter.WriteAttributeString("id", _viewItemPluginId.ToString());
            xmlTextWriter.WriteEndElement();
        }

        private void FindPlugin()
        {
            if (_viewItemPlugin != null || Application.LoadedPlatformPlugins == null)
            {
                return;
            }
            foreach (PluginDefinition pluginDefinition in Application.LoadedPlatformPlugins)
            {
                ViewItemPlugin viewItemPlugin = pluginDefinition.ViewItemPlugins?.FirstOrDefault(plugin => plugin.Id == _viewItemPluginId);
                if (viewItemPlugin != null)
                {
                    _pluginDefinition = pluginDefinition;
                    _viewItemPlugin = viewItemPlugin;
                    return;
                }
            }
        }

        private void CreateViewItemManager()
        {
            FindPlugin();
            if (_viewItemManager != null || _viewItemPlugin == null)
            {
                return;
            }
            try
            {
                ((SCEnvironmentManager)EnvironmentManager.Instance).TraceCallToPlugin(_viewItemPlugin, "GenerateViewItemManager");
                _viewItemManager = _viewItemPlugin.GenerateViewItemManager();
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler(_viewItemPlugin.Name, "GenerateViewItemManager", ex);
                return;
            }
            foreach (string key in GetPropertyKeys())
            {
                _viewItemManager.SetProperty(key, GetProperty(key));
            }
            _viewItemManager.PropertyChangedEvent += ViewItemManager_PropertyChangedEvent;
        }

        /// <summary>
        /// The plug-in saved its properties: they become the view item's, which is then saved.
        /// </summary>
        private void ViewItemManager_PropertyChangedEvent(object sender, EventArgs e)
        {
            foreach (string key in _viewItemManager.GetPropertyKeys().Cast<string>().ToList())
            {
                SetProperty(key, _viewItemManager.GetProperty(key));
            }
            UpdateEmbeddedCameraId();
            NotifyModified();
        }

        private void UpdateEmbeddedCameraId()
        {
            IEnumerable<FQID> relatedCameraIds = _viewItemManager?.RelatedCameraIds;
            Guid embeddedCameraId = relatedCameraIds?.FirstOrDefault()?.ObjectId ?? Guid.Empty;
            if (embeddedCameraId != _embeddedCameraId)
            {
                _embeddedCameraId = embeddedCameraId;
                EmbeddedCameraIdChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
