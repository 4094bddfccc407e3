/*
 * Reads and writes string properties of an Item, where Definitions.UnsetValue stored as a Guid
 * string means "use the reference value". Reading maps that marker back to the given reference.
 * Writing stores the marker whenever the value equals the reference. The three-argument getter and
 * the four-argument setter chain these steps.
 */
using System;
using System.Windows.Forms;
using VideoOS.Mobile.Management;
using VideoOS.Platform;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    class UserControlHelper
    {
        /// <summary>
        /// Returns null when the property lookup throws, for example on a missing name.
        /// </summary>
        internal static string GetItemValue(Item item, string name)
        {
            string value = null;
            try
            {
                value = item.Properties[name];
            }
            catch (Exception)
            {
            }
            return value;
        }
        /// <summary>
        /// Returns the reference only when the value parses to Definitions.UnsetValue; parse
        /// failures are swallowed and the value is compared without them.
        /// </summary>
        internal static string GetItemValue(string value, string reference)
        {
            var itemValue = value;

            Guid guidValue = Guid.Empty;
            try
            {
                guidValue = new Guid(itemValue);
            }
            catch (Exception)
            {
            }
            if (guidValue == Definitions.UnsetValue)
            {
                itemValue = reference;
            }
            return itemValue;
        }

        internal static string GetItemValue(Item item, string name, string reference)
        {
            return GetItemValue(GetItemValue(item, name), reference);
        }

        /// <summary>
        /// Inverse of the reading step: a value equal to the reference is replaced by the unset
        /// marker string, and any other value is returned unchanged.
        /// </summary>
        internal static string SetItemValue(string value, string reference)
        {
            if (value == reference)
            {
                value = Definitions.UnsetValue.ToString();
            }
            return value;
        }

        internal static void SetItemValue(Item item, string name, string value)
        {
            item.Properties[name] = value;
        }

        internal static void SetItemValue(Item item, string name, string value, string reference)
        {
            SetItemValue(item, name, SetItemValue(value, reference));
        }
    }
}
