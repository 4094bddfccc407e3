namespace VideoOS.Common.Integration.Definition
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents the collection of the device definitions of a hardware definition, keyed by the
    /// device hwid.
    /// </summary>
    public class DeviceDefinitionCollection : KeyedCollection<DeviceHwid, DeviceDefinition>
    {
        /// <summary>
        /// Gets the hwid of the device corresponding to the item.
        /// </summary>
        /// <param name="item">The device definition</param>
        /// <returns>The device hwid</returns>
        protected override DeviceHwid GetKeyForItem(DeviceDefinition item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }
            return item.Hwid;
        }
    }
}
