/*
 * Holds media metadata as strings, hands video frames to processing code, and defines the
 * exceptions of the communication layer. MetaData keeps one value stored Base64-encoded,
 * XML-escaped or as raw XML, and reads it back as text or UTF-8 bytes. MetaDataCollection maps
 * Guid keys to such strings, rejects other key and value types through the DictionaryBase hooks,
 * and writes entries as raw fragments under an xml root. ProcessFrameArgs holds a reference on a
 * reference-counted frame from construction until Dispose. Each derived communication exception
 * prefixes its message with a fixed label.
 */
using VideoOS.Common.Media;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Keeps a single value in _data; every setter overwrites it, so the last call decides the
    /// encoding, and the getters return that stored form, not the original input.
    /// </summary>
    public class MetaData : IMetaData
    {
        private System.Guid _id;
        private string _data;
        /// <summary>
        /// Set only by SetSequence; _isInSequence holds the argument of that call.
        /// </summary>
        private bool _isSequence;
        private bool _isInSequence;

        public MetaData(System.Guid id)
        {
            _id = id;
        }
        public MetaData(System.Guid id, string data) : this(id)
        {
            _data = data;
        }
        public System.Guid Id { get { return _id; } }
        /// <summary>
        /// Stores the bytes as Base64 text, e.g. {1, 2, 3} becomes "AQID"; an empty array gives an
        /// empty string, which still leaves IsEmpty false.
        /// </summary>
        public void SetAsBinaryAndBase64Encode(byte[] data)
        {
            _data = System.Convert.ToBase64String(data);
        }
        public void SetAsStringAndXmlEncode(string data)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            using (System.IO.StringWriter stringWriter = new System.IO.StringWriter(builder, System.Globalization.CultureInfo.InvariantCulture))
            {
                using (System.Xml.XmlTextWriter xmlWriter = new System.Xml.XmlTextWriter(stringWriter))
                {
                    // WriteString escapes markup characters, so text such as "a<b" is stored as
                    // "a&lt;b" and can later be embedded raw inside an XML element.
                    xmlWriter.WriteString(data);
                    xmlWriter.Flush();
                }
            }
            _data = builder.ToString();
        }
        /// <summary>
        /// Stored with no escaping or checking; passing null returns the object to IsEmpty.
        /// </summary>
        public void SetAsXml(string xmlData)
        {
            _data = xmlData;
        }
        /// <summary>
        /// Once called, IsSequence stays true, as nothing here resets it.
        /// </summary>
        public void SetSequence(bool isInSequence)
        {
            _isSequence = true;
            _isInSequence = isInSequence;
        }
        /// <summary>
        /// Returns "" while nothing is set, so an unset value and an empty one look the same here;
        /// IsEmpty tells them apart.
        /// </summary>
        public string GetAsString()
        {
            if (_data == null)
                return "";
            return _data;
        }
        /// <summary>
        /// Converts the stored text: after SetAsBinaryAndBase64Encode this yields the UTF-8 bytes
        /// of the Base64 characters, e.g. "AQID" gives four bytes, not the three bytes passed in.
        /// </summary>
        public byte[] GetAsBuffer()
        {
            if (_data == null)
                return new byte[0];
            return System.Text.Encoding.UTF8.GetBytes(_data);
        }
        public bool IsEmpty { get { return _data == null; } }
        public bool IsSequence { get { return _isSequence; } }
        public bool IsInSequence { get { return _isInSequence; } }
    }

    /// <summary>
    /// Guid-to-string map whose values are kept as XML-ready text; the On* overrides below reject
    /// any other key or value type, null values included, before the underlying hash table changes.
    /// </summary>
    public class MetaDataCollection : System.Collections.DictionaryBase 
    {
        public string this[System.Guid key]
        {
            // A missing key yields null rather than throwing; setting runs OnValidate and OnSet,
            // so a null or non-string value throws ArgumentException.
            get { return (string)Dictionary[key]; }
            set { Dictionary[key] = value; }
        }
        /// <summary>
        /// Key and value order follows the underlying hash table, not insertion order, and the same
        /// goes for SaveAsXml output.
        /// </summary>
        public System.Collections.ICollection Keys { get { return Dictionary.Keys; } }
        public System.Collections.ICollection Values { get { return Dictionary.Values; } }
        public void AddXml(System.Guid guid, string xmlData)
        {
            // Stored without escaping because it is written raw later; a Guid already present
            // makes Add throw ArgumentException.
            Dictionary.Add(guid, xmlData);
        }
        /// <summary>
        /// Escapes the text the same way as MetaData.SetAsStringAndXmlEncode, so
        /// WriteMetaDataCollectionToXml can emit it raw.
        /// </summary>
        public void AddStringAndXmlEncode(System.Guid guid, string data)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            using (System.IO.StringWriter stringWriter = new System.IO.StringWriter(builder, System.Globalization.CultureInfo.InvariantCulture))
            {
                using (System.Xml.XmlTextWriter xmlWriter = new System.Xml.XmlTextWriter(stringWriter))
                {
                    xmlWriter.WriteString(data);
                    xmlWriter.Flush();
                }
            }
            Dictionary.Add(guid, builder.ToString());
        }
        public void AddBinaryAndBase64Encode(System.Guid guid, byte[] data)
        {
            // Base64 text contains no characters that XML treats as markup, so it can be written
            // raw as well.
            Dictionary.Add(guid, System.Convert.ToBase64String(data));
        }
        public bool Contains(System.Guid key) { return Dictionary.Contains(key); }
        public void Remove(System.Guid key)
        {
            Dictionary.Remove(key);
        }
        /// <summary>
        /// Writes each entry of mdcoll, which need not be this collection, as
        /// &lt;metadata&gt;&lt;name&gt;key&lt;/name&gt;&lt;value&gt;text&lt;/value&gt;&lt;/metadata&gt;;
        /// the key uses the default Guid format and the value goes through WriteRaw, so it must
        /// already be valid XML content.
        /// </summary>
        public void WriteMetaDataCollectionToXml(System.Xml.XmlTextWriter wr, MetaDataCollection mdcoll)
        {
            foreach (System.Collections.DictionaryEntry entry in mdcoll)
            {
                wr.WriteStartElement("metadata");
                wr.WriteElementString("name", entry.Key.ToString());
                wr.WriteStartElement("value");
                wr.WriteRaw(entry.Value == null ? "" : entry.Value.ToString());
                wr.WriteEndElement();
                wr.WriteEndElement();
            }
        }
        /// <summary>
        /// Wraps the entries in an xml root without an XML declaration, as WriteStartDocument is
        /// never called; Close flushes the writer so the builder holds the whole text. An empty
        /// collection gives "&lt;xml /&gt;".
        /// </summary>
        public string SaveAsXml()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(new System.IO.StringWriter(builder, System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteStartElement("xml");
            WriteMetaDataCollectionToXml(writer, this);
            writer.WriteEndElement();
            writer.Close();
            return builder.ToString();
        }
        public void LoadXml(string xml) {}

        /// <summary>
        /// The key must be exactly a Guid and the value a string; error texts come from the
        /// assembly resources.
        /// </summary>
        protected override void OnInsert(object key, object value)
        {
            if (key.GetType() != typeof(System.Guid))
                throw new System.ArgumentException(VideoOS.Common.Integration.Properties.Resources.KeyMustBeGuid, "key");
            if (!(value is string))
                throw new System.ArgumentException(VideoOS.Common.Integration.Properties.Resources.ValueMustBeString, "value");
        }
        /// <summary>
        /// Only the key is checked, since the value being removed is one that already passed
        /// validation.
        /// </summary>
        protected override void OnRemove(object key, object value)
        {
            if (key.GetType() != typeof(System.Guid))
                throw new System.ArgumentException(VideoOS.Common.Integration.Properties.Resources.KeyMustBeGuid, "key");
        }
        /// <summary>
        /// Applies the OnInsert checks to the replacement value when the indexer overwrites an
        /// existing key.
        /// </summary>
        protected override void OnSet(object key, object oldValue, object newValue)
        {
            if (key.GetType() != typeof(System.Guid))
                throw new System.ArgumentException(VideoOS.Common.Integration.Properties.Resources.KeyMustBeGuid, "key");
            if (!(newValue is string))
                throw new System.ArgumentException(VideoOS.Common.Integration.Properties.Resources.ValueMustBeString, "newValue");
        }
        /// <summary>
        /// DictionaryBase calls this before Add, before an indexer set and before removing a
        /// present key, so the checks also hold for callers going through the IDictionary
        /// interface.
        /// </summary>
        protected override void OnValidate(object key, object value)
        {
            if (key.GetType() != typeof(System.Guid))
                throw new System.ArgumentException(VideoOS.Common.Integration.Properties.Resources.KeyMustBeGuid, "key");
            if (!(value is string))
                throw new System.ArgumentException(VideoOS.Common.Integration.Properties.Resources.ValueMustBeString, "value");
        }
    }

    /// <summary>
    /// Passes a frame to processing code while holding one reference on it: if the frame implements
    /// IReferenceCounted, the constructor increments its count and Dispose decrements it once, so
    /// each instance must be disposed to balance the count.
    /// </summary>
    public class ProcessFrameArgs<T> : System.IDisposable
           where T : IFrame
    {
        private bool requiresDecoding;
        private T processedFrame;
        private bool disposed;

        public ProcessFrameArgs(T processedFrame) : this(processedFrame, false) {}
        public ProcessFrameArgs(T processedFrame, bool requiresDecoding)
        {
            // A null frame is rejected before any reference is taken, so Dispose has no decrement
            // without a matching increment.
            if (processedFrame == null)
                throw new System.ArgumentNullException("processedFrame");
            this.requiresDecoding = requiresDecoding;
            this.processedFrame = processedFrame;
            if (this.processedFrame is IReferenceCounted)
                ((IReferenceCounted)this.processedFrame).IncrementReferenceCount();
        }
        public T ProcessedFrame
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return processedFrame; }
        }
        public bool RequiresDecoding
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return requiresDecoding; }
            [System.Diagnostics.DebuggerStepThrough]
            set { requiresDecoding = value; }
        }
        /// <summary>
        /// The disposed flag makes later calls return early, so the count drops by at most one per
        /// instance.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
                return;
            Dispose(true);
            disposed = true;
        }
        /// <summary>
        /// Overrides should call this base method, or the reference taken in the constructor is not
        /// released; with no finalizer, only an explicit Dispose releases it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && processedFrame is IReferenceCounted)
                ((IReferenceCounted)processedFrame).DecrementReferenceCount();
        }
    }
}

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Common base for the communication exceptions, so one catch block can handle all of them.
    /// </summary>
    [System.Serializable]
    public class CommException : System.Exception
    {
        /// <summary>
        /// Deserialization constructor: the message is restored as stored, so subclass prefixes are
        /// not added a second time.
        /// </summary>
        protected CommException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context) {}

        public CommException() {}
        public CommException(string message) : base(message) {}
        public CommException(string message, System.Exception inner) : base(message, inner) {}
    }

    [System.Serializable]
    public class CommInitializationException : CommException
    {
        protected CommInitializationException(System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext context) : base(info, context) {}

        /// <summary>
        /// The empty message leaves just the prefix, e.g. "Initialization error: ".
        /// </summary>
        public CommInitializationException() : this("", null) {}
        public CommInitializationException(string message) : this(message, null) {}
        /// <summary>
        /// The prefix is added only here, and the other public constructors chain to this one, so
        /// each of their messages starts with it.
        /// </summary>
        public CommInitializationException(string message, System.Exception inner) : base("Initialization error: " + message, inner) {}
    }

    [System.Serializable]
    public class CommConnectException : CommException
    {
        protected CommConnectException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}

        public CommConnectException() : this("", null) {}
        public CommConnectException(string message) : this(message, null) {}
        /// <summary>
        /// Every public constructor chains here, so messages start with "Connect error: ", e.g.
        /// "Connect error: timeout".
        /// </summary>
        public CommConnectException(string message, System.Exception e) : base("Connect error: " + message, e) {}
    }


    [System.Serializable]
    public class CommDisconnectException : CommException
    {
        protected CommDisconnectException(System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext context) : base(info, context) {}

        public CommDisconnectException() : this("", null) {}
        public CommDisconnectException(string message) : this(message, null) {}
        public CommDisconnectException(string message, System.Exception e) : base("Connect error: " + message, e) {}
    }

    [System.Serializable]
    public class CommNotConnectedException : CommException
    {
        protected CommNotConnectedException(System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext context) : base(info, context) {}

        public CommNotConnectedException() : this("", null) {}
        public CommNotConnectedException(string message) : this(message, null) {}
        /// <summary>
        /// The prefix "Not connected: " is added here for every public constructor through
        /// chaining.
        /// </summary>
        public CommNotConnectedException(string message, System.Exception e) : base("Not connected: " + message, e) {}
    }

    [System.Serializable]
    public class CommTransmissionException : CommException
    {
        protected CommTransmissionException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context) {}

        public CommTransmissionException() : this("", null) {}
        public CommTransmissionException(string message) : this(message, null) {}
        /// <summary>
        /// Inner exception is kept for the cause; the message gains the "Transmission error: "
        /// prefix.
        /// </summary>
        public CommTransmissionException(string message, System.Exception e) : base("Transmission error: " + message, e) {}
    }
}
