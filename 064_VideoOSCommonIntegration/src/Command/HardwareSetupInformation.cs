namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Recording server sends this object to smart client as part of HardwareSetupInformationResponse (configure hardware).
	/// </summary>
	[System.Serializable]
    public class HardwareSetupInformation : System.Runtime.Serialization.ISerializable
    {
        /// <summary>
		/// Driver id for hardware device.
		/// </summary>
	    public System.Guid DriverId { get; private set; }

		/// <summary>
		/// Holds Xml describing driver information like capabilities.
		/// </summary>
	    public string DefinitionXml { get; set; }

		/// <summary>
		/// Holds Xml used to populate the hardware setup page for a driver.
		/// </summary>
	    public string SettingsXml { get; private set; }

		/// <summary>
		/// Holds Product id for given hardware device.
		/// </summary>
	    public string ProductId { get; private set; }

		/// <summary>
		/// Holds driver number for given driver.
		/// </summary>
	    public int DriverNumber { get; private set; }

		/// <summary>
		/// Is a collection of Devices on the hardware.
		/// </summary>
	    public DeviceSetupInformationCollection Devices { get; private set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="driverId">Id for the driver.</param>
		/// <param name="definitionXml">Xml with the definition of the driver.</param>
		/// <param name="settingsXml">Xml used to populate the hardware setup page for the driver.</param>
		/// <param name="productId">Holds Product id for given hardware device.</param>
		/// <param name="driverNumber">Driver number for the driver.</param>
        public HardwareSetupInformation(System.Guid driverId, string definitionXml, string settingsXml, string productId, int driverNumber)
        {
            // Devices always starts as an empty collection, never null, so callers can add to it
            // directly.
            DriverId = driverId;
            DefinitionXml = definitionXml;
            SettingsXml = settingsXml;
            ProductId = productId;
            DriverNumber = driverNumber;
            Devices = new DeviceSetupInformationCollection();
        }

#pragma warning disable 1591
        /// <summary>
        /// This deserialization constructor reads the same keys that GetObjectData writes. Renaming
        /// a key on one side breaks the other.
        /// </summary>
        protected HardwareSetupInformation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException(nameof(info));
            // DriverId travels as a string and is parsed back. A malformed string makes the Guid
            // constructor throw.
            DriverId = new System.Guid(info.GetString("DriverId"));
            DefinitionXml = info.GetString("DefinitionXml");
            SettingsXml = info.GetString("SettingsXml");
            ProductId = info.GetString("ProductId");
            DriverNumber = info.GetInt32("DriverNumber");
            // The device list arrives as a nested byte array. The binder limits what that inner
            // payload can turn into.
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter fmtr = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            fmtr.Binder = new DevicesBinder();
            System.IO.MemoryStream memStream = new System.IO.MemoryStream((byte[]) info.GetValue("Devices", typeof (byte[])));
            // Anything other than the three device-list types makes the binder throw
            // SerializationException, so deserialization fails.
            Devices = (DeviceSetupInformationCollection)fmtr.Deserialize(memStream);
            // The stream is closed only on success. Any exception above leaves it to the garbage
            // collector.
            memStream.Close();            
        }

        /// <summary>
        /// This is virtual so subclasses can add their own values. The key names must match the
        /// deserialization constructor.
        /// </summary>
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException(nameof(info));
            // The Guid is written as a string, and the constructor parses it back with new Guid.
            info.AddValue("DriverId", DriverId.ToString());
            info.AddValue("DefinitionXml", DefinitionXml);
            info.AddValue("SettingsXml", SettingsXml);
            info.AddValue("ProductId", ProductId);
            info.AddValue("DriverNumber", DriverNumber);
            System.IO.MemoryStream memStream = new System.IO.MemoryStream();
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bfm = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // Devices is packed as one byte array, read back through DevicesBinder. A null Devices
            // would be serialized as null and fail the cast on read.
            bfm.Serialize(memStream, Devices);
            byte[] serializedDevices = memStream.ToArray();
            memStream.Close();
            info.AddValue("Devices", serializedDevices);
        }
#pragma warning restore 1591

        /// <summary>
        /// Only lets the device list types through when reading the serialized devices.
        /// </summary>
        private sealed class DevicesBinder : System.Runtime.Serialization.SerializationBinder
        {
            /// <summary>
            /// The assembly name is ignored, so the match uses only the full type name.
            /// </summary>
            public override System.Type BindToType(string assemblyName, string typeName)
            {
                // These three types make up a serialized DeviceSetupInformationCollection: the
                // list, its items and its internal backing array.
                if (typeName == typeof(DeviceSetupInformationCollection).FullName)
                    return typeof(DeviceSetupInformationCollection);
                if (typeName == typeof(DeviceSetupInformation).FullName)
                    return typeof(DeviceSetupInformation);
                if (typeName == typeof(DeviceSetupInformation[]).FullName)
                    return typeof(DeviceSetupInformation[]);
                // Any other type stops deserialization. Adding a field of a new type to
                // DeviceSetupInformation requires adding that type here too.
                throw new System.Runtime.Serialization.SerializationException("Unexpected type in device list: " + typeName);
            }
        }
    }
}
