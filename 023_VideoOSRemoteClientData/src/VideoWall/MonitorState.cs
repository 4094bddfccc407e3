/*
 * Describes what a video wall monitor is doing at runtime and carries that description through
 * XML. MonitorState holds the id of the process that set it plus a Mode; MonitorLiveState and
 * MonitorPlaybackState override Mode, and the playback class adds its own fields. Serialize writes
 * the runtime type as the root element, and Deserialize reads that root name to pick which of
 * three types to rebuild, so a string from Serialize comes back as the same subclass. Equality
 * compares SourceId and Mode, and subclasses narrow it further.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using VideoOS.Platform;

namespace VideoOS.RemoteClient.Data.VideoWall
{
    [Serializable]
    [DebuggerDisplay("{Mode} {SourceId}")]
    public class MonitorState
    {
        /// <summary>
        /// Identifies the running process as machine name, process id and start time in the
        /// invariant short time pattern, for example "HOST/4242/14:05". The value is computed on
        /// every read, not cached.
        /// </summary>
        public static string LocalId
        {
            get
            {
                Process currentProcess = Process.GetCurrentProcess();
                string machineName = Environment.MachineName;
                return string.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2:t}", machineName, currentProcess.Id, currentProcess.StartTime);
            }
        }

        /// <summary>
        /// Sentinel returned by Deserialize for blank input or an unknown root element. Its Mode is
        /// Unknown, and its SourceId is the LocalId current when the class was first used.
        /// </summary>
        public static MonitorState NotAnObject = new MonitorState();
        /// <summary>
        /// Omitting the declaration, together with mapping the empty prefix to the empty namespace
        /// below, keeps the output to the bare root element and its children without xmlns
        /// attributes.
        /// </summary>
        private static XmlWriterSettings _xmlWriterSettings = new XmlWriterSettings { Encoding = Encoding.UTF8, OmitXmlDeclaration = true, Indent = true };
        private static readonly XmlSerializerNamespaces _emptyNamespace = new XmlSerializerNamespaces(new[] { new XmlQualifiedName("", ""), });

        // Because XmlSerializer doesn't take polymorphic types well, we'll do a StringReader.Read() first, and then let the Serializer guess at the proper type
        private static readonly Type[] _deserializables = new[] { typeof(MonitorPlaybackState), typeof(MonitorLiveState), typeof(MonitorState), };

        private string _sourceId;

        /// <summary>
        /// Subclass parameterless constructors reach this one, so a deserialized state holds
        /// LocalId until the SourceId read from XML replaces it.
        /// </summary>
        protected MonitorState()
        {
            _sourceId = LocalId;
        }


        internal MonitorState(string sourceId)
        {
            _sourceId = sourceId;
        }

        public string SourceId
        {

            get { return _sourceId; }
            set { _sourceId = value; }
        }

        /// <summary>
        /// Read-only, so XmlSerializer leaves it out of the XML; the root element's type name
        /// carries the mode instead.
        /// </summary>
        public virtual MonitorMode Mode
        {
            get { return MonitorMode.Unknown; }
        }


        /// <summary>
        /// The serializer is built from GetType(), so the root element is the runtime class name,
        /// such as MonitorLiveState, which GetDeserializerByType later matches on. The XmlWriter is
        /// disposed before ToString so all output reaches the StringWriter.
        /// </summary>
        public virtual string Serialize()
        {
            using (var writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                using (XmlWriter xw = XmlWriter.Create(writer, _xmlWriterSettings))
                {
                    var serializer = new XmlSerializer(GetType());
                    serializer.Serialize(xw, this, _emptyNamespace);
                }
                return writer.ToString();
            }
        }

        public static MonitorState Deserialize(string xmlSerialized)
        {
            // Null, empty or whitespace-only input yields NotAnObject rather than an exception.
            if (String.IsNullOrWhiteSpace(xmlSerialized)) { return NotAnObject; }

            try
            {
                // Peek at the first element, to see what type is serialized
                // Because XmlSerializer doesn't take polymorphic types well, we'll do a StringReader.Read() first, and then let the Serializer guess at the proper type
                using (var reader = new StringReader(xmlSerialized))
                using (var xmlReader = new XmlTextReader(reader) { DtdProcessing = DtdProcessing.Prohibit })
                {
                    // A root name that matches none of the three known types gives no serializer,
                    // and NotAnObject is returned.
                    XmlSerializer serializer = GetDeserializerByType(xmlReader);
                    if (serializer == null)
                    {
                        return NotAnObject;
                    }

                    // The reader is still on the root element checked above, so the serializer
                    // starts reading from there.
                    return (MonitorState)serializer.Deserialize(xmlReader);
                }
            }
            catch (NullReferenceException e)
            {
                // These three exception types are wrapped in MonitorStateException: the
                // InvalidOperationException from GetDeserializerByType, and XmlException for
                // malformed XML or a DTD. Any other exception type propagates unchanged.
                throw new MonitorStateException("Cannot deserialize MonitorState.", e);
            }
            catch (InvalidOperationException e)
            {
                throw new MonitorStateException("Cannot deserialize MonitorState.", e);
            }
            catch (XmlException e)
            {
                throw new MonitorStateException("Cannot deserialize MonitorState.", e);
            }

        }

        private static XmlSerializer GetDeserializerByType(XmlReader xmlSerialized)
        {
            // IsStartElement skips leading whitespace and comments to reach the first element;
            // input whose first content is not an element fails here.
            if (!xmlSerialized.IsStartElement())
            {
                throw new InvalidOperationException("Input stream must be at first element.");
            }

            string rootName = xmlSerialized.LocalName;

            // Matches the simple type name against _deserializables and builds a new XmlSerializer
            // on each call; returns null when nothing matches.
            return _deserializables.Where(i => i.Name == rootName).Select(i => new XmlSerializer(i)).FirstOrDefault();
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            var other = obj as MonitorState;
            if (other == null)
                return false;
            return Equals(other);
        }

        /// <summary>
        /// Mode is virtual, so states of different subclasses with the same SourceId are unequal;
        /// for example, a live state and a playback state from one process differ.
        /// </summary>
        protected bool Equals(MonitorState other)
        {
            return string.Equals(_sourceId, other._sourceId) && Mode == other.Mode;
        }

        public override int GetHashCode()
        {
            // Mode is shifted left by one before the XOR; for example, Live (3) contributes 6.
            return _sourceId.GetHashCode() ^ ((int)Mode << 1);
        }

        public static bool operator ==(MonitorState left, MonitorState right)
        {
            // If both are null, or both are same instance, return true.
            return Object.Equals(left, right);
        }

        public static bool operator !=(MonitorState left, MonitorState right)
        {
            return !Object.Equals(left, right);
        }
    }

    /// <summary>
    /// The live state adds no fields and differs from the base only by reporting Mode as Live.
    /// </summary>
    public class MonitorLiveState : MonitorState
    {
        public MonitorLiveState()
        {
        }

        internal MonitorLiveState(string sourceId)
            : base(sourceId)
        {
        }

        public override MonitorMode Mode
        {
            get { return MonitorMode.Live; }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            var other = obj as MonitorLiveState;
            if (other == null)
                return false;
            // The cast selects the protected field comparison, which avoids calling back into
            // Equals(object).
            return Equals((MonitorState)other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(MonitorLiveState left, MonitorLiveState right)
        {
            // If both are null, or both are same instance, return true.
            return Object.Equals(left, right);
        }

        public static bool operator !=(MonitorLiveState left, MonitorLiveState right)
        {
            return !Object.Equals(left, right);
        }
    }
}
