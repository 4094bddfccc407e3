/*
 * Stores a DataSet as a DiffGram XML string alongside two long update markers. Subclasses call
 * WriteDataSet in their constructor to serialize a set, and ReadDataSet later fills a fresh, empty
 * set from the stored string. The XML string is the only state the two methods share.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using Newtonsoft.Json;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Abstract base class for a DataSet with version
    /// </summary>
    [Serializable]
    [DataContract]
    [JsonObject(MemberSerialization.Fields)]
    public abstract class DataSetWithVersionDto
    {
        /// <summary>
        /// Stays null until WriteDataSet runs, so ReadDataSet must not be called first, because
        /// StringReader throws on a null string.
        /// </summary>
        [DataMember]
        private string dataSetXml;
        
        private long lastUpdate;
        
        private long nextUpdate;

        public DataSetWithVersionDto()
        {
            lastUpdate = 0;
            nextUpdate = 0;
        }

        [DataMember]
        public long LastUpdate
        {
            [DebuggerStepThrough]
            get { return lastUpdate; }
            [DebuggerStepThrough]
            set { lastUpdate = value; }
        }

        [DataMember]
        public long NextUpdate
        {
            [DebuggerStepThrough]
            get { return nextUpdate; }
            [DebuggerStepThrough]
            set { nextUpdate = value; }
        }

        protected void WriteDataSet(DataSet dataSet)
        {
            if (dataSet == null)
            {
                throw new ArgumentNullException("dataSet");
            }

            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                // DiffGram mode keeps row states and original values, so ReadDataSet, which also
                // reads in DiffGram mode, can restore them.
                dataSet.WriteXml(writer, XmlWriteMode.DiffGram);
            }

            // This read comes after the using block has disposed the writer, which flushes all
            // buffered XML into sb first.
            dataSetXml = sb.ToString();
        }

        protected void ReadDataSet(DataSet dataSet)
        {
            if (dataSet == null)
            {
                throw new ArgumentNullException("dataSet");
            }

            using (TextReader textReader = new StringReader(dataSetXml))
            {
                using (XmlReader xmlReader = XmlReader.Create(textReader))
                {
                    // A DiffGram read needs the target set to already have a matching schema,
                    // which the typed sets passed in by subclasses provide.
                    dataSet.ReadXml(xmlReader, XmlReadMode.DiffGram);
                }
            }
        }
    }
}
