using System;
using System.Data;
using System.Runtime.Serialization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Serializes a DataSet
    /// </summary>
    /// <typeparam name="T">Type of dataset.</typeparam>
    internal class DataSetSerializer<T> where T : DataSet
    {
        private T _dataset;
        private byte[] _zippedSchema;
        private byte[] _zippedDiffGram;
        private Func<SerializationInfo, StreamingContext, T> _createDataSetFunc;

        /// <summary>
        /// Creates an instance.
        /// </summary>
        /// <param name="dataset"></param>
        /// <param name="createDataSetFunc"></param>
        public DataSetSerializer(T dataset, Func<SerializationInfo, StreamingContext, T> createDataSetFunc)
        {
            _dataset = dataset;
            _createDataSetFunc = createDataSetFunc;
        }

        /// <summary>
        /// Dataset
        /// </summary>
        public T DataSet
        {
            get
            {
                // Built lazily on first access, so a serializer that is only passed on never
                // decompresses.
                if (_dataset == null)
                {
                    _dataset = GetDataSetFromZipped();
                }
                return _dataset;
            }
        }

        /// <summary>
        /// Deserializing a dataset
        /// </summary>
        /// <returns></returns>
        private T GetDataSetFromZipped()
        {
            var dataSet = DeserializeDataSet(_zippedSchema, _zippedDiffGram, _createDataSetFunc);
            // The compressed buffers are dropped once the dataset exists, so a later GetObjectData
            // sees a null diffgram and compresses the dataset again.
            _zippedSchema = null;
            _zippedDiffGram = null;

            return dataSet;
        }

        /// <summary>
        /// Deserialize the DataSet from the given zipped schema and diffgram.
        /// </summary>
        /// <param name="zippedSchema"></param>
        /// <param name="zippedDiffGram"></param>
        /// <param name="creator">Creator for dataset object (callback).</param>
        /// <returns></returns>
        internal static T DeserializeDataSet(byte[] zippedSchema, byte[] zippedDiffGram, Func<SerializationInfo, StreamingContext, T> creator)
        {
            string schema = Unzip(zippedSchema);
            string diffGram = Unzip(zippedDiffGram);
            return DeserializeDataSet(schema, diffGram, creator);
        }

        /// <summary>
        /// Gets a secure XmlTextReader
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        internal static XmlTextReader GetSafeXmlTextReader(string xml)
        {
            return new XmlTextReader(new StringReader(xml)) { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
        }

        /// <summary>
        /// Deserializes the DataSet from the given schema and diffgram.
        /// </summary>
        internal static T DeserializeDataSet(string schema, string diffGram, Func<SerializationInfo, StreamingContext, T> creator)
        {
            SerializationInfo info = new SerializationInfo(typeof(T), new FormatterConverter());
            StreamingContext context = new StreamingContext(StreamingContextStates.All);

            info.AddValue("XmlSchema", schema);
            // The diffgram is left null here so the creator only builds the schema; the rows are
            // loaded afterwards through the reader with DTDs ignored and no resolver.
            info.AddValue("XmlDiffGram", null);

            T ds = creator.Invoke(info, context);

            using (XmlTextReader reader = GetSafeXmlTextReader(diffGram))
            {
                // DiffGram mode keeps each row's original and current values and its row state, so
                // pending changes survive the round trip.
                ds.ReadXml(reader, XmlReadMode.DiffGram);
            }

            return ds;
        }

        public void InitializeFromSerialization(SerializationInfo info)
        {
            // The key names must match the ones GetObjectData adds, including the lowercase "g" in
            // "ZippedDiffgram".
            _zippedSchema = (byte[])info.GetValue("ZippedSchema", typeof(byte[]));
            _zippedDiffGram = (byte[])info.GetValue("ZippedDiffgram", typeof(byte[]));
            _dataset = default(T);
        }

        /// <summary>
        /// Returns SerializationInfo with the necessary data for serialization.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Reuses the buffers received from deserialization when the dataset was never
            // accessed, avoiding a decompress and recompress. If both _dataset and the buffers are
            // null, GetSchemaAndDiffGram is called with null.
            if (_dataset != null || _zippedDiffGram == null)
            {
                (_zippedSchema, _zippedDiffGram) = GetSchemaAndDiffGram(_dataset);
            }

            // Now the zipped schema and diffgram can be inserted into the serialization info.
            info.AddValue("ZippedSchema", _zippedSchema);
            info.AddValue("ZippedDiffgram", _zippedDiffGram);
        }

        /// <summary>
        /// Takes the DataSet and returns back the schema and diffgram.
        /// </summary>
        /// <param name="dataset"></param>
        /// <returns></returns>
        private static (byte[], byte[]) GetSchemaAndDiffGram(T dataset)
        {
            SerializationInfo info = new SerializationInfo(typeof(T), new FormatterConverter());
            // The dataset's own GetObjectData writes the schema and diffgram as XML strings under
            // these keys, which are then compressed separately.
            dataset.GetObjectData(info, new StreamingContext(StreamingContextStates.All));
            string schema = info.GetString("XmlSchema");
            string diffgram = info.GetString("XmlDiffGram");

            return (Zip(schema), Zip(diffgram));
        }

        /// <summary>
        /// Zip a string.
        /// </summary>
        internal static byte[] Zip(string str)
        {
            var bytes = Encoding.UTF8.GetBytes(str);

            var msi = new MemoryStream();
            using (var ds = new DeflateStream(msi, CompressionMode.Compress))
            {
                ds.Write(bytes, 0, bytes.Length);
            }
            // ToArray is read only after the DeflateStream is disposed, because disposing flushes
            // the final compressed block; reading inside the using block would return truncated
            // data. ToArray still works on the closed MemoryStream.
            return msi.ToArray();
        }

        /// <summary>
        /// Unzip a string.
        /// </summary>
        internal static string Unzip(byte[] data)
        {
            // StreamReader detects the encoding and falls back to UTF-8, which matches the bytes
            // Zip writes.
            using (DeflateStream compressed = new DeflateStream(new MemoryStream(data), CompressionMode.Decompress))
            using (StreamReader streamReader = new StreamReader(compressed))
            {
                return streamReader.ReadToEnd();
            }
        }
    }
}
