/*
 * Stores an investigation as one encrypted XML file, named after its id, inside the
 * investigation's folder. Serialize creates the folder if it is missing, converts the entry to the
 * protocol's serializable item and writes it with the given key, replacing any earlier file.
 * Deserialize reads the same file name with a key and converts the item back into an implementer.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.Server.Service.Investigations
{
    /// <summary>
    /// Writes/reads an investigation's entry file ("&lt;id&gt;.xml" in its folder, encrypted with the
    /// folder's key) as the protocol's serializable investigation item.
    /// </summary>
    internal static class InvestigationEntrySerializer
    {
        public static readonly string FileExtension = ".xml";

        /// <summary>
        /// A single serializer for the item type is built once and shared by both directions.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(SerializableItem));

        public static void Serialize(IInvestigationEntryExt entry, byte[] key)
        {
            Directory.CreateDirectory(entry.FilePath);
            var item = SerializableInvestigation.GetItem(entry, null);
            SecureFile.Write(Path.Combine(entry.FilePath, entry.Id + FileExtension), FileMode.Create, key,
                stream => Serializer.Serialize(stream, item));
        }

        public static InvestigationEntryImplementerExt Deserialize(string path, Guid id, byte[] key)
        {
            SerializableItem item = null;
            SecureFile.Read(Path.Combine(path, id + FileExtension), key,
                stream => item = (SerializableItem)Serializer.Deserialize(stream));
            return SerializableInvestigation.GetImplementerExt(item);
        }
    }
}
