using System;
using System.Xml;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Every <see cref="ViewItemPlugin"/> should create this class and name is pass it in to the constructor
    /// The purpose is to provide the ViewItemPlugin in the different areas of DrarivelClient.
    /// </summary>
    public abstract class ViewItemManager : ConfigurationItemBase
    {
        private string _name;
        /// <summary>
        /// True only while one default property-control generator is calling the other. It breaks
        /// the mutual recursion between them.
        /// </summary>
        private bool _generatePropertiesCalledInternally = false;

        /// <summary>
        /// Assigned once per instance and exposed read-only, so it never changes. _Id, by contrast,
        /// can be replaced by Deserialize.
        /// </summary>
        private readonly Guid _uniqueIdentifier = Guid.NewGuid();

        /// <summary>
        /// Constructor for ViewItemManager.
        /// </summary>
        /// <param name="name">Name of the ViewItemPlugin</param>
        public ViewItemManager(string name)
        {
            _name = name;
        }

        /// <summary>
        /// The FQID of the ViewItem
        /// 
        /// This ID is a unique within the scope of a workspace.
        /// 
        /// Will not be set for ViewItems of managers with <see cref="VideoOS.Platform.Client.ViewItemPlugin.PreventInclusion"/> set to true
        /// </summary>
        public virtual FQID FQID 
        { 
            get;
            set;
        }

        /// <summary>
        /// Generate a ConfigurationUserControl that is shown in the ClientControl SetupMode.
        /// </summary>
        /// <remarks>
        /// This method should be overridden, either GeneratePropertiesUserControl or GeneratePropertiesWpfUserControl.
        /// </remarks>
        /// <returns><see cref="PropertiesUserControl" /> that handels the user interface and logic.</returns>
        public virtual PropertiesUserControl GeneratePropertiesUserControl()
        {
            // If neither generator is overridden, each default calls the other. This flag stops
            // the second call at once, so the pair returns null instead of recursing without end.
            if (_generatePropertiesCalledInternally)
                return null;
            _generatePropertiesCalledInternally = true;
            PropertiesWpfUserControl wpfPropertiesUserControl = GeneratePropertiesWpfUserControl();
            // Cleared before the result is checked, so a later call can again fall through to the
            // other generator.
            _generatePropertiesCalledInternally = false;
            if (wpfPropertiesUserControl == null)
                return null;
            // The WPF control is registered for theming before it is wrapped, so it is themed even
            // though the caller only sees the Windows Forms wrapper.
            ClientControl.Instance.RegisterUIControlForAutoTheming(wpfPropertiesUserControl);
            PropertiesWpfUserControlWinFormsWrapper propertiesUserControl = new PropertiesWpfUserControlWinFormsWrapper() { WpfControl = wpfPropertiesUserControl };
            return propertiesUserControl;
        }

        /// <summary>
        /// Generate a ConfigurationUserControl that is shown in the ClientControl SetupMode.
        /// </summary>
        /// <remarks>
        /// This method should be overridden, either GeneratePropertiesUserControl or GeneratePropertiesWpfUserControl.
        /// </remarks>
        /// <returns><see cref="PropertiesWpfUserControl" /> that handels the user interface and logic.</returns>
        public virtual PropertiesWpfUserControl GeneratePropertiesWpfUserControl()
        {
            if (_generatePropertiesCalledInternally)
                return null;
            _generatePropertiesCalledInternally = true;
            PropertiesUserControl propertiesUserControl = GeneratePropertiesUserControl();
            _generatePropertiesCalledInternally = false;
            if (propertiesUserControl == null)
                return null;
            // Same rule in the other direction: the Windows Forms control is themed first, then
            // hosted in a WPF wrapper.
            ClientControl.Instance.RegisterUIControlForAutoTheming(propertiesUserControl);
            PropertiesUserControlWpfWrapper propertiesWpfUserControl = new PropertiesUserControlWpfWrapper() { WinFormsControl = propertiesUserControl };
            return propertiesWpfUserControl;
        }

        /// <summary>
        /// Creates an user control to be insert into client control.
        /// </summary>
        public virtual ViewItemUserControl GenerateViewItemUserControl()
        {
            // By default the Windows Forms control comes from the WPF generator and is wrapped. A
            // subclass must override at least one of the two, or this logs and returns null.
            ViewItemWpfUserControl wpfControl = GenerateViewItemWpfUserControl();
            if (wpfControl == null)
            {
                EnvironmentManager.Instance.Log(true, "ViewItemManager", "GenerateViewItemUserControl() called on ViewItemManager where both GenerateViewItemUserControl and GenerateViewItemWpfUserControl have not been overridden");
                return null;
            }
            ClientControl.Instance.RegisterUIControlForAutoTheming(wpfControl);
            ViewItemWpfUserControlWinFormsWrapper viewItemWrapper = new ViewItemWpfUserControlWinFormsWrapper() { WpfControl = wpfControl };
            return viewItemWrapper;
        }

        /// <summary>
        /// Creates an WPF user control to be insert into client control.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "wpf", Justification = "In the WPF namespace")]
        public virtual ViewItemWpfUserControl GenerateViewItemWpfUserControl()
        {
            // Returning null here is what sends GenerateViewItemUserControl into its logging path
            // when neither generator is overridden.
            return null;
        }

        /// <summary>
        /// Display name of the ViewItem
        /// </summary>
        public virtual string DisplayName
        {
            get
            {
                return String.Empty;
            }
        }


        /// <summary>
        /// A view item can be related to a camera, if that is the case the related camera id's should be specified
        /// when the ViewItem is running, ie. Init called (VisibleHeaderContent), 
        /// to enable that action and overlay button bars on this camera. 
        /// 
        /// NOTE: One camera ObjectId should be specified for each camera that relation is.
        /// </summary>
        public virtual IEnumerable<FQID> RelatedCameraIds
        {
            get
            {
                return Enumerable.Empty<FQID>();
            }
        }


        /// <summary>
        /// Will store the current configuration on the Recording Server.
        /// </summary>
        /// <param name="xmlTextWriter">The Configuration XML</param>
        public void Serialize(XmlTextWriter xmlTextWriter)
        {
            // The id and type attributes go on the viewitem element. The base content is then
            // written inside it, which is why WriteEndElement must come after base.Serialize.
            xmlTextWriter.WriteStartElement("viewitem");
            xmlTextWriter.WriteAttributeString("id", _Id.ToString());
            xmlTextWriter.WriteAttributeString("type", SerializeTypeString);

            base.Serialize(xmlTextWriter);

            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Will Load the current configuration from Recording Server.
        /// </summary>
        /// <param name="xmlNode">The configuration that will be stored.</param>
        public void Deserialize(XmlNode xmlNode)
        {
            // A missing id attribute, or one that is not a valid Guid, leaves _Id as it was. The
            // parse error is swallowed and the base still reads the rest of the node.
            XmlAttribute identifier = xmlNode.Attributes["id"];
            if (identifier != null)
                try
                {
                    _Id = new Guid(identifier.InnerText);
                }
                catch { }

            base.Deserialize(xmlNode);
        }

        /// <summary>
        /// Guid that identifies the unique instance of the viewItemManager
        /// 
        /// This can not be changed after the ViewItemManager instance is created.
        /// </summary>
        public Guid UniqueIdentifier
        {
            get
            {
                return _uniqueIdentifier;
            }
        }

        /// <summary>
        /// Update the ViewItem
        /// 
        /// Parameters called from DRARIVELClient International.
        /// </summary>
        public bool UpdateProperties(XmlNode xmlNode, List<Guid> idUpdateForChanges, bool force)
        {
            // Pass-through to the base Update. The result is whatever the base reports.
            return base.Update(xmlNode, idUpdateForChanges, force);
        }

        /// <summary>
        /// Timeline sequences that this viewitem is delivering on its own.
        /// 
        /// This is primarily for viewitems that handles playback of a single camera.
        /// </summary>
        public virtual IEnumerable<TimelineSequenceSource> TimelineSequenceSources
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Called when the properties of the viewitem manager (camera/viewItem) has been loaded after user selection.
        /// </summary>
        public virtual void PropertiesLoaded()
        {
        }

        [Obsolete]
        public virtual void Init()
        {
        }

        [Obsolete]
        public virtual void Close()
        {
        }

    }
}
