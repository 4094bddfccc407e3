using System;
using System.Text.Json;

namespace VideoOS.RemoteClient.Application.Data.DragDrop
{
    [Serializable]
    public class DragDataBase
    {
        /// <summary>
        /// Case-insensitive names let a payload read back even when property casing differs from
        /// these classes.
        /// </summary>
        private static JsonSerializerOptions _jsonSerializerOptions = new JsonSerializerOptions()
        {
            PropertyNameCaseInsensitive = true,
            WriteIndented = true
        };

        /// <summary>
        /// Name of the concrete drag data type.
        /// </summary>
        //this type determines how the class is serialized and deserialized
        //Supported string values: PlatformContentTypesDragData
        //This needs to be set by inhertied classes
        //virtual set/get seems to be the solution to include it in the serialized class
        public virtual string DragDataTypeName { get; set; }

        /// <summary>
        /// Serialize DragDataPlatformContentTypes object to string
        /// </summary>
        /// <returns></returns>
        public string Serialize()
        {
            // Serializing by the runtime type writes the derived class's properties too; the
            // static type alone would emit only DragDataTypeName.
            return JsonSerializer.Serialize(this, this.GetType());
        }

        /// <summary>
        /// Creates object from serialized string
        /// </summary>
        /// <param name="serializedString"></param>
        /// <returns>null if it fails</returns>
        public static DragDataBase Deserialize(string serializedString)
        {
            // First pass reads just the type name, second pass reads the full object as the named
            // type. Unknown names, malformed JSON, and JSON null all end in a null return.
            try
            {
                DragDataBase basedData = JsonSerializer.Deserialize<DragDataBase>(serializedString, _jsonSerializerOptions);
                string dragDataTypeName = basedData.DragDataTypeName;
                // Must match the default set in PlatformContentTypesDragData; a new drag data type
                // needs its own branch here.
                if (dragDataTypeName == "PlatformContentTypesDragData")
                {
                    return JsonSerializer.Deserialize<PlatformContentTypesDragData>(serializedString,_jsonSerializerOptions);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}
