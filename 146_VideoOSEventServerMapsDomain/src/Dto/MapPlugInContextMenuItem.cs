/*
 * Describes one entry in a plug-in context menu as a data contract, with an ID, caption, enabled
 * and check flags, icon bytes and an array of child entries of the same type, so a whole menu is a
 * tree of these objects. MapPlugInItem carries an array of them as its ContextMenu. Unlike the
 * other contracts here, its properties are not virtual.
 */
namespace VideoOS.EventServer.Maps.Domain.Dto
{
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MapPlugInContextMenuItem", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public partial class MapPlugInContextMenuItem : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        /// <summary>
        /// The serialized member name is ContextMenuID; renaming the property changes the element
        /// name on the wire.
        /// </summary>
        private string _contextMenuID;

        private string _text;

        /// <summary>
        /// Bool members default to false, so an item made with the parameterless constructor, or
        /// deserialized without this member, is disabled.
        /// </summary>
        private bool _enabled;

        /// <summary>
        /// Checked and IsCheckable are independent: nothing here stops Checked being true while
        /// IsCheckable is false.
        /// </summary>
        private bool _checked;

        private bool _isCheckable;

        private byte[] _icon;

        /// <summary>
        /// Recursive: each child can hold its own SubMenuItems, and this class sets no limit on
        /// nesting depth.
        /// </summary>
        private MapPlugInContextMenuItem[] _subMenuItems;

        private global::System.Runtime.Serialization.ExtensionDataObject _extensionData;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ContextMenuID {
            get {
                return this._contextMenuID;
            }
            set {
                this._contextMenuID = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Text {
            get {
                return this._text;
            }
            set {
                this._text = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Enabled {
            get {
                return this._enabled;
            }
            set {
                this._enabled = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Checked {
            get {
                return this._checked;
            }
            set {
                this._checked = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsCheckable {
            get {
                return this._isCheckable;
            }
            set {
                this._isCheckable = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Icon {
            get {
                return this._icon;
            }
            set {
                this._icon = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public MapPlugInContextMenuItem[] SubMenuItems {
            get {
                return this._subMenuItems;
            }
            set {
                this._subMenuItems = value;
            }
        }
        
        public virtual global::System.Runtime.Serialization.ExtensionDataObject ExtensionData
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

        public MapPlugInContextMenuItem() {
        }

        /// <summary>
        /// The isEnabled and isChecked parameters map to the Enabled and Checked properties; the
        /// icon and submenu arrays are stored by reference, so later edits to the caller's arrays
        /// show through this item.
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
