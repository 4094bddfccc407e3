using VideoOS.Platform.Proxy.ConfigApi;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Server task for uploading a single file chunk during bulk transfer
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UploadFileChunkServerTask : ServerTask
    {
        /// <summary>
        /// The wrapper passed in supplies every property this task reads and writes; the task holds
        /// no state of its own.
        /// </summary>
        internal UploadFileChunkServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper) { }

        /// <summary>
        /// Executes the task associated with the object.
        /// </summary>
        /// <returns>Returns a ServerTask indicating what task that has been started.<br />
        /// Can also be a direct result if the task was carried out immediately</returns>
        public ServerTask Execute()
        {
            // The wrapper's own values are what the server receives, so set TransferId, ChunkData,
            // Offset, Size and Checksum before calling this.
            return new ServerTask(Wrapper.ExecuteMethod("UploadFileChunk", null));
        }

        /// <summary>
        /// TransferId (String). 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string TransferId
        {
            set
            {
                // The value is stored as given, with no check that it is present.
                Wrapper.SetPropertyValue("TransferId", value);
                Wrapper.IsDirty = true;
            }
            get { return Wrapper.GetPropertyValue("TransferId"); }
        }

        /// <summary>
        /// ChunkData (String, Base64 encoded). 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ChunkData
        {
            set
            {
                // The text goes to the server unchanged; nothing here checks that it is valid
                // Base64 or that its length agrees with Size.
                Wrapper.SetPropertyValue("ChunkData", value);
                Wrapper.IsDirty = true;
            }
            get { return Wrapper.GetPropertyValue("ChunkData"); }
        }

        /// <summary>
        /// Offset (Integer). 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Offset
        {
            set
            {
                // Invariant culture keeps the digits plain for the server, so 1024 is always
                // written as "1024" whatever the local settings are.
                Wrapper.SetPropertyValue("Offset", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
            get
            {
                // A missing or unparsable value reads back as 0, so a real offset of 0 and an
                // unset offset look the same.
                string propertyValue = Wrapper.GetPropertyValue("Offset");
                int value;
                if (int.TryParse(propertyValue, out value))
                    return value;
                return 0;
            }
        }

        /// <summary>
        /// Size (Integer). 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Size
        {
            set
            {
                Wrapper.SetPropertyValue("Size", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
            get
            {
                // As with Offset, a missing or unparsable value reads back as 0 rather than
                // throwing.
                string propertyValue = Wrapper.GetPropertyValue("Size");
                int value;
                if (int.TryParse(propertyValue, out value))
                    return value;
                return 0;
            }
        }

        /// <summary>
        /// Checksum (String). 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Checksum
        {
            set
            {
                Wrapper.SetPropertyValue("Checksum", value);
                Wrapper.IsDirty = true;
            }
            get { return Wrapper.GetPropertyValue("Checksum"); }
        }
    }
}
