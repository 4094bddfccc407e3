using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Container for communicating an icon from an access control system.
    /// </summary>
    [DataContract(Namespace = "urn:example-vendor", Name = "AccessControlIcon")]
    public class AccessControlIcon : IExtensibleDataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlIcon"/> class.
        /// </summary>
        public AccessControlIcon() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlIcon"/> class.
        /// </summary>
        /// <param name="iconKey">The icon key uniquely identifies the icon so clients can know if it has been received already.</param>
        /// <param name="icon">The icon access control system icon.</param>
        public AccessControlIcon(string iconKey, Icon icon)
        {
            // The Icon is kept as well, so GetIcon returns this same object without decoding the
            // bytes.
            IconKey = iconKey;
            _icon = icon;
            // Any failure while encoding is swallowed, leaving IconData null.
            try
            {
                using (var ms = new MemoryStream())
                {
                    // A null icon throws here and is caught, which also leaves IconData null.
                    icon.Save(ms);
                    ms.Seek(0, SeekOrigin.Begin);
                    IconData = ms.ToArray();
                    ms.Close();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Gets or sets the icon key uniquely identifies the icon so clients can know if it has been received already.
        /// </summary>
        [DataMember(Order = 1)]
        public string IconKey { get; set; }

        /// <summary>
        /// Gets or sets the raw icon data.
        /// </summary>
        [DataMember(Order = 2)]
        public byte[] IconData { get; set; }

        /// <summary>
        /// Not a data member, so after deserialization it starts null and is built lazily from
        /// IconData.
        /// </summary>
        private Icon _icon;

        /// <summary>
        /// Returns an icon encoded in this class.
        /// </summary>
        public Icon GetIcon()
        {
            // The decoded icon is cached; a failed decode leaves it null and is tried again on the
            // next call.
            if (_icon == null)
            {
                try
                {
                    // A null IconData makes the MemoryStream constructor throw, and the method
                    // returns null.
                    using (var ms = new MemoryStream(IconData))
                    {
                        _icon = new Icon(ms);
                        ms.Close();
                    }
                }
                catch (Exception) { }
            }
            return _icon;
        }

        #region IExtensibleDataObject
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }
}
