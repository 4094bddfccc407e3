using System;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.Common.Media
{
    ///<summary>
    /// Class for meta data information. 
    /// Contains an Id (guid) that defines what the meta data is and a string field for the data. 
    /// The data must be Xml or Base64 encoded etc.
    ///</summary> 
    public class MetaData : IMetaData
    {
        private Guid _id;
        private string _data;
        /// <summary>
        /// _isSequence records whether SetSequence was ever called, while _isInSequence holds the
        /// value it was given.
        /// </summary>
        private bool _isSequence;
        private bool _isInSequence;

        ///<summary>
        /// Class for meta data.
        ///</summary> 
        public MetaData(Guid id)
        {
            _id = id;
        }

        /// <summary>
        /// Class for meta data
        /// </summary>
        /// <param name="id">Id (guid) that defines what the meta data is</param>
        /// <param name="data">data that is added</param>
        public MetaData(Guid id, String data)
            : this(id)
        {
            _data = data;
        }

        /// <summary>
        /// Gets the Id.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Set data as Base64 encoded
        /// </summary>
        /// <param name="data">binary data that will be stored as Base64 encoded text</param>
        public void SetAsBinaryAndBase64Encode(byte[] data)
        {
            // Replaces any earlier data. GetAsBuffer later returns the UTF-8 bytes of the Base64
            // text, not the original bytes.
            _data = Convert.ToBase64String(data);
        }

        /// <summary>
        /// Set string that will be stored as Xml encoded text
        /// </summary>
        /// <param name="data">string data that will be Xml encoded</param>
        public void SetAsStringAndXmlEncode(string data)
        {
            StringBuilder sb = new StringBuilder();
            XmlTextWriter wr = new XmlTextWriter(new StringWriter(sb, System.Globalization.CultureInfo.InvariantCulture));
            // The escaped text is read without flushing or closing the writer.
            wr.WriteString(data);
            _data = sb.ToString();
        }

        /// <summary>
        /// Set Xml text as data
        /// </summary>
        /// <param name="xmlData">xml format string that will be used as data</param>
        public void SetAsXml(string xmlData)
        {
            _data = xmlData;
        }

        /// Specify that the data is in sequence which meadns that there is a sequence start signal, a sequence end signal or both
        /// indicating this specific signal. 
        /// Normally set to true for frame MetaData
        /// <param name="isInSequence">bool indicating if Meta Data is in sequence or not</param>
        public void SetSequence(bool isInSequence)
        {
            // Any call marks the data as a sequence, even SetSequence(false). Nothing resets this
            // flag.
            _isSequence = true;
            _isInSequence = isInSequence;
        }

        /// <summary>
        /// Get this data as text
        /// </summary>
        /// <returns>string with data - empty string if there is no data</returns>
        public string GetAsString()
        {
            // Null means no data was set. An empty string still counts as data, so IsEmpty is
            // false for it.
            if (_data == null)
                return "";
            return _data;
        }

        /// <summary>
        /// Get this data as a binary buffer
        /// </summary>
        /// <returns>byte array with the data - empty array if there is no data</returns>
        public byte[] GetAsBuffer()
        {
            if (_data == null)
                return new byte[0];

            // Encodes the stored text as UTF-8. Base64 content is not decoded here.
            return System.Text.Encoding.UTF8.GetBytes(_data);
        }

        /// <summary>
        /// IsEmpty
        /// </summary>
        public bool IsEmpty
        {
            get { return (_data == null); }
        }

        /// <summary>
        /// IsSequence
        /// </summary>
        public bool IsSequence
        {
            get { return _isSequence; }
        }

        /// <summary>
        /// IsInSequence
        /// </summary>
        public bool IsInSequence
        {
            get { return _isInSequence; }
        }
    }
}
