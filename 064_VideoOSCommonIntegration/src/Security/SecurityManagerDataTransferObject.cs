/*
 * Carries a security data set across binary serialization in compressed form, together with a
 * version and two update stamps. When serialized, it writes the data set as deflate-compressed
 * BinaryFormatter bytes. When deserialized, it keeps those bytes and inflates them only when
 * DataSet is first read. GetObjectData and the deserialization constructor must use the same four
 * entry names.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace VideoOS.Common.Integration.Security
{
    [Serializable]
    public class SecurityManagerDataTransferObject : ISerializable
    {
        private byte[] _serializedDataSet;

        private SecurityDataSet _securityDataSet;

        public SecurityManagerDataTransferObject(SecurityDataSet ds)
        {
            Version = new Version(1, 0, 0, 0);
            _securityDataSet = ds;
        }

        public SecurityDataSet DataSet
        {
            get
            {
                if (_securityDataSet == null)
                {
                    // Inflated once, on the first read after deserialization, and the compressed
                    // copy is then dropped to free it; the "as" cast gives null if the bytes hold
                    // another type.
                    _securityDataSet = UnzipSerializableObject(_serializedDataSet) as SecurityDataSet;
                    _serializedDataSet = null;
                }

                return _securityDataSet;
            }
        }

        public Version Version { get; private set; }

        public long LastUpdate { get; set; }

        public long NextUpdate { get; set; }

        protected SecurityManagerDataTransferObject(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            _serializedDataSet = (byte[])info.GetValue("ZipSerializedDataSet", typeof(byte[]));
            _securityDataSet = null;

            var stream = new MemoryStream((byte[])info.GetValue("Version", typeof(byte[])));
            var serializer = new XmlSerializer(typeof(Version));
            // The version travels as XmlSerializer output bytes rather than as a Version object.
            Version = serializer.Deserialize(stream) as Version;

            LastUpdate = info.GetInt64("LastUpdate");
            NextUpdate = info.GetInt64("NextUpdate");
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            // If DataSet was never read after deserialization, the compressed bytes are forwarded
            // unchanged, which avoids an inflate and re-deflate round trip.
            if (_serializedDataSet != null)
            {
                info.AddValue("ZipSerializedDataSet", _serializedDataSet);
            }
            else
            {
                info.AddValue("ZipSerializedDataSet", ZipSerializableObject(_securityDataSet));
            }

            var serializer = new XmlSerializer(typeof(Version));
            var stream = new MemoryStream();
            serializer.Serialize(stream, Version);
            info.AddValue("Version", stream.ToArray());

            info.AddValue("LastUpdate", LastUpdate);
            info.AddValue("NextUpdate", NextUpdate);
        }

        private static byte[] ZipSerializableObject(object ds)
        {
            var s = new MemoryStream();
            try
            {
                var f = new BinaryFormatter();
                var zip_s = new DeflaterOutputStream(s);
                f.Serialize(zip_s, ds);
                // Closing the deflater writes its final block, and ToArray still works on the
                // closed MemoryStream, so the returned bytes are complete.
                zip_s.Close();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new Exception("Error getting bytes", e);
            }

            return s.ToArray();
        }

        private static object UnzipSerializableObject(byte[] data)
        {
            var s = new MemoryStream(data);
            var f = new BinaryFormatter();
            // The binder is constructed with SecurityDataSet as its type before any bytes are
            // read.
            f.Binder = new Configuration.ConfigurationManagerDataTransferObject.DataSetBinder(typeof(SecurityDataSet));
            Stream s_unzip = new InflaterInputStream(s);
            var result = f.Deserialize(s_unzip);
            s_unzip.Close();

            return result;
        }
    }
}
