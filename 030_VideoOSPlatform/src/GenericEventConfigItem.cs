using System;
using System.Collections.Generic;

namespace VideoOS.Platform
{
    /// <summary>
    /// Base GenericEvent class.
    /// </summary>
    public class GenericEventConfigItem : ConfigItem
    {
        /// <summary>
        /// System defined generator id.
        /// </summary>
        protected const string GENERIC_GENERATOR_ID = "D1AF534B-1048-4D15-BC4D-A88AF82E8D5B";

        /// <summary>
        /// Key name for shadow property
        /// </summary>
        protected const string SHADOW_ID = "ShadowId";

        /// <summary>
        /// Guid.Empty means no shadow event is linked. Create checks for it.
        /// </summary>
        Guid _userdefinedEventId = Guid.Empty;

        /// <summary>
        /// GenericEvent Constructor.
        /// </summary>
        /// <param name="fqid">FQID of ConfigItem.</param>
        /// <param name="name">Name of the ConfigItem</param>
        protected GenericEventConfigItem(FQID fqid, string name) : base(fqid, name)
        {
        }

        /// <summary>
        /// Wrap the item object to ConfigItem.
        /// </summary>
        /// <param name="item">The Item.</param>
        protected GenericEventConfigItem(Item item) : base(item.FQID, item.Name)
        {
            // Every property of the wrapped item is copied into this item's own Properties, one by
            // one.
            foreach (KeyValuePair<string, string> property in item.Properties)
            {
                Properties.Add(property.Key, property.Value);
            }
        }

        /// <summary>
        /// Remove the link to the Shadow
        /// </summary>
        public virtual void RemoveShadowEvent()
        {
            // This clears only the in-memory id. Any ShadowId entry already in Properties stays as
            // it is.
            ShadowId = Guid.Empty;
        }

        /// <summary>
        /// The base version accepts every name and changes nothing.
        /// </summary>
        public virtual bool Rename(string newName)
        {
            return true;
        }

        public virtual bool Create()
        {
            // The link is stored at most once. An existing ShadowId entry or an empty ShadowId
            // leaves Properties untouched and returns false.
            if (!Properties.ContainsKey(SHADOW_ID) && ShadowId != Guid.Empty)
            {
                // The backing field holds the same value as ShadowId, checked just above.
                Properties.Add(SHADOW_ID, _userdefinedEventId.ToString());
                // True reports that the key was newly added on this call.
                return true;
            }
            return false;
        }
        /// <summary>
        /// Gets or sets the shadow ID.
        /// </summary>
        /// <value>The shadow ID.</value>
        public Guid ShadowId
        {
            get
            {
                return _userdefinedEventId;
            }
            protected set
            {
                _userdefinedEventId = value;
            }
        }
    }
}
