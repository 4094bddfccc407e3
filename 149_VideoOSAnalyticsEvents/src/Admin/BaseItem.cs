using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Analytics.Events.Admin
{
    /// <summary>
    /// This class is a helper class to make it easier to extend <see cref="VideoOS.Platform.Item"/>.
    /// It uses composition instead of inheritance. See the base class <see cref="VideoOS.Platform.Item"/> for details.
    /// </summary>
    public class BaseItem : Item
    {
        // reference to composite item
        private Item _item;

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        public BaseItem()
        {
            _item = new Item();
        }

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        /// <param name="item">Composite object.</param>
        public BaseItem(Item item)
        {
            // The composite item receives every overridden member call, so it must exist from
            // construction on.
            if (item == null)
                throw new ArgumentNullException();

            _item = item;
        }

        /// <summary>
        /// Set the value of a property.
        /// Will sets a name-value pair in the dictionary of the object. If the key does not exists it is added.
        /// If the value is null the key is removed from dictionary.
        /// Default behavior is storing strings.
        /// In the spirit with .NET Core Xml one value in a string array can be stored with the key as a string.
        /// If there are more than one value they generally shall be stored in differently named key in the dictionary.
        /// A fall-back mode is to use ';' as a separator in the string.
        /// </summary>
        /// <param name="key">Key for lookup.</param>
        /// <param name="value">Value.</param>
        public virtual void SetProperty(string key, object value)
        {
            // A string array is flattened to one ';'-joined string, so {"a","b"} is stored as
            // "a;b"; an element that itself contains ';' comes back split in two.
            if (value is string[] so)
                value = string.Join(";", so);

            // A null value is stored as a null entry rather than removed, so the key stays in the
            // dictionary and the getters read it back as null.
            if (value == null)
                _item.Properties[key] = null;
            else
                _item.Properties[key] = value.ToString();
        }

        /// <summary>
        /// Gets the value of a string property with a specific name (key).
        /// </summary>
        /// <param name="key">The key to find the value for.</param>
        /// <returns>Value.</returns>
        public virtual string GetPropertyString(string key)
        {
            // A missing key leaves value null, so callers get null rather than an exception.
            _item.Properties.TryGetValue(key, out string value);
            return value;
        }

        /// <summary>
        /// Gets the value of a int property with a specific name (key).
        /// </summary>
        /// <param name="key">The key to find the value for.</param>
        /// <returns>Value.</returns>
        public virtual int GetPropertyInt(string key)
        {
            _item.Properties.TryGetValue(key, out string value);

            // A missing or unparsable value yields 0, so a stored 0 cannot be told apart from no
            // value.
            var result = 0;
            if (value != null)
                int.TryParse(value, out result);
            return result;
        }

        /// <summary>
        /// Gets the value of a boolean property with a specific name (key).
        /// </summary>
        /// <param name="key">The key to find the value for.</param>
        /// <returns>Value.</returns>
        public virtual bool GetPropertyBool(string key)
        {
            _item.Properties.TryGetValue(key, out string value);

            // A missing value or any text other than "true" or "false" in any case yields false.
            var result = false;
            if (value != null)
                bool.TryParse(value, out result);
            return result;
        }

        /// <summary>
        /// Gets the value of a string array property with a specific name (key).
        /// </summary>
        /// <param name="key">The key to find the value for.</param>
        /// <returns>Value.</returns>
        public virtual string[] GetPropertyStringArray(string key)
        {
            _item.Properties.TryGetValue(key, out string value);

            string[] result = null;
            // Empty entries are dropped, so "a;;b" reads back as {"a","b"} and "" reads back as an
            // empty array, while a missing key gives null.
            if (value != null)
                result = value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            return result;
        }

        // New implementations to call the real ones of the composite object.
        /// <inheritdoc/>
        public override Dictionary<string, string> Authorization { get { return _item.Authorization; } }

        /// <inheritdoc/>
        public override FQID FQID { get { return _item.FQID; } set { _item.FQID = value; } }

        /// <inheritdoc/>
        public override HasChildren HasChildren { get { return _item.HasChildren; } set { _item.HasChildren = value; } }

        /// <inheritdoc/>
        public override HasRelated HasRelated { get { return _item.HasRelated; } set { _item.HasRelated = value; } }

        /// <inheritdoc/>
        public override Image Icon { get { return _item.Icon; } set { _item.Icon = value; } }

        /// <inheritdoc/>
        public override string Name { get { return _item.Name; } set { _item.Name = value; } }

        /// <inheritdoc/>
        public override Dictionary<string, string> Properties { get { return _item.Properties; } }

        /// <inheritdoc/>
        public override List<Item> GetChildren()
        {
            return _item.GetChildren();
        }

        /// <inheritdoc/>
        public override void GetChildrenAsync(AsyncItemsHandler asyncItemsHandler, Control control, object callerReference)
        {
            _item.GetChildrenAsync(asyncItemsHandler, control, callerReference);
        }

        /// <inheritdoc/>
        public override DataSource GetDataSource()
        {
            return _item.GetDataSource();
        }

        /// <inheritdoc/>
        public override Item GetParent()
        {
            return _item.GetParent();
        }

        /// <inheritdoc/>
        public override List<Item> GetRelated()
        {
            return _item.GetRelated();
        }

        /// <inheritdoc/>
        public override void GetRelatedAsync(AsyncItemsHandler asyncItemsHandler, Control control, object callerReference)
        {
            _item.GetRelatedAsync(asyncItemsHandler, control, callerReference);
        }

        /// <inheritdoc/>
        public override void SetChildren(List<Item> children)
        {
            _item.SetChildren(children);
        }
    }
}
