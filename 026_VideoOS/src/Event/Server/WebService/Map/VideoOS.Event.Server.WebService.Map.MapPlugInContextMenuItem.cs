/*
 * Describes one entry of a plug-in's context menu: a label, an identifier, enabled and checked
 * flags, an optional icon and nested child entries, so a whole menu is a tree of these objects
 * reached through SubMenuItems. All seven state properties are DataMembers and are serialized, and
 * ExtensionData keeps elements this contract does not define. The backing fields are protected, so
 * a subclass can read and write them directly, but the properties themselves are not virtual.
 */
namespace VideoOS.Event.Server.WebService.Map
{
    using System.Runtime.Serialization;
    
    
    [DataContractAttribute(Name="MapPlugInContextMenuItem", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService" +
        ".Map")]
    public class MapPlugInContextMenuItem : object, IExtensibleDataObject
    {
        
        /// <summary>
        /// Nothing here ties this flag to _isCheckable; the two are stored independently.
        /// </summary>
        protected bool _checked;
        
        protected string _contextMenuID;
        
        protected ExtensionDataObject _extensionData;
        
        protected bool _enabled;
        
        protected byte[] _icon;
        
        protected bool _isCheckable;
        
        /// <summary>
        /// Child entries; null and an empty array are both accepted, and nothing here limits the
        /// depth of the tree.
        /// </summary>
        protected MapPlugInContextMenuItem[] _subMenuItems;
        
        protected string _text;
        
        public virtual ExtensionDataObject ExtensionData
        {
            get
            {
                return this._extensionData;
            }
            set
            {
                this._extensionData = value;
            }
        }
        
        [DataMemberAttribute()]
        public bool Checked
        {
            get
            {
                return this._checked;
            }
            set
            {
                this._checked = value;
            }
        }
        
        [DataMemberAttribute()]
        public string ContextMenuID
        {
            get
            {
                return this._contextMenuID;
            }
            set
            {
                this._contextMenuID = value;
            }
        }

        [DataMemberAttribute()]
        public bool Enabled
        {
            get
            {
                return this._enabled;
            }
            set
            {
                this._enabled = value;
            }
        }
        
        [DataMemberAttribute()]
        public byte[] Icon
        {
            get
            {
                return this._icon;
            }
            set
            {
                this._icon = value;
            }
        }
        
        [DataMemberAttribute()]
        public bool IsCheckable
        {
            get
            {
                return this._isCheckable;
            }
            set
            {
                this._isCheckable = value;
            }
        }
        
        [DataMemberAttribute()]
        public MapPlugInContextMenuItem[] SubMenuItems
        {
            get
            {
                return this._subMenuItems;
            }
            set
            {
                this._subMenuItems = value;
            }
        }
        
        [DataMemberAttribute()]
        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }

        public MapPlugInContextMenuItem()
        {
        }

        /// <summary>
        /// Assigns through the properties, which are plain setters with no validation, so every
        /// argument, null included, is stored as given. Parameter order differs from property
        /// order, with isEnabled before isChecked, so new MapPlugInContextMenuItem("m1", "Open",
        /// true, false, false, null, null) gives an enabled, unchecked, non-checkable entry with no
        /// icon and no children.
        /// </summary>
        public MapPlugInContextMenuItem(string contextMenuID, string text, bool isEnabled, bool isChecked, bool isCheckable, byte[] icon, MapPlugInContextMenuItem[] subMenuItems)
        {
            this.ContextMenuID = contextMenuID;
            this.Text = text;
            this.Enabled = isEnabled;
            this.Checked = isChecked;
            this.IsCheckable = isCheckable;
            this.Icon = icon;
            this.SubMenuItems = subMenuItems;
        }
    }
}
