/*
 * Base runtime state of a monitor. It is identified by SourceId, which by default names the
 * current client process, and Mode, which each subclass overrides. Serialize writes the object as
 * XML using its runtime type, so the root element is named after that class. Deserialize reads the
 * root element's local name, picks the matching type from _deserializables, and builds that type.
 * Blank input or an unknown root name returns the shared NotAnObject instance, while malformed
 * input throws MonitorStateException. Two states are equal when their SourceId and Mode match.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace VideoOS.RemoteClient.Data.VideoWall
{
    [Serializable]
    [DebuggerDisplay("{Mode} {SourceId}")]
    public class MonitorState
    {
        /// <summary>
        /// The output is indented and has no XML declaration; the resulting text is what Serialize
        /// returns.
        /// </summary>
        private static XmlWriterSettings _xmlWriterSettings = new XmlWriterSettings
                                                              {Encoding = Encoding.UTF8, OmitXmlDeclaration = true, Indent = true};

        /// <summary>
        /// Maps the empty prefix to no namespace, so the serializer leaves out its default xsi and
        /// xsd namespace declarations on the root element.
        /// </summary>
        private static readonly XmlSerializerNamespaces _emptyNamespace =
            new XmlSerializerNamespaces(new[] {new XmlQualifiedName("", "")});

        /// <summary>
        /// Can be used instead of null like a nullable type.
        /// </summary>
        public static MonitorState NotAnObject = new MonitorState();

        /// <summary>The types that can be deserialized, ordered from the most derived type.</summary>
        private static readonly Type[] _deserializables = new[]
                                                          {
                                                              typeof(MonitorPlaybackState),
                                                              typeof(MonitorLiveState),
                                                              typeof(MonitorState)
                                                          };

        /// <summary>
        /// Also written to XML through the public SourceId property, which is what lets a copy keep
        /// the original source.
        /// </summary>
        private string _sourceId;

        /// <summary>
        /// Return a string identifying the current running Client process in the format: MachineName/ProcessId/StartTimeInHHmm.
        /// </summary>
        public static string LocalId
        {
            get
            {
                // Builds the id from the machine name, process id and process start time, using
                // the invariant culture's short time pattern "t" (HH:mm), for example
                // "PC1/4120/14:05". The process is queried again on every call.
                Process process = Process.GetCurrentProcess();
                return String.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2:t}", Environment.MachineName,
                    process.Id, process.StartTime);
            }
        }

        protected MonitorState()
        {
            // Every new state starts stamped with the local process. When a state is read back
            // from XML, the SourceId setter replaces this with the serialized value.
            _sourceId = LocalId;
        }

        internal MonitorState(string sourceId)
        {
            _sourceId = sourceId;
        }

        /// <summary>Gets the Source Id that is initialized at the constructor as LocalId.</summary>
        public string SourceId
        {
            get { return _sourceId; }
            set { _sourceId = value; }
        }

        public virtual MonitorMode Mode
        {
            get { return MonitorMode.Unknown; }
        }

        public virtual String Serialize()
        {
            using (StringWriter sw = new StringWriter(CultureInfo.InvariantCulture))
            {
                using (XmlWriter xw = XmlWriter.Create(sw, _xmlWriterSettings))
                {
                    // Uses the runtime type, so a playback state is written as a
                    // MonitorPlaybackState root element, which GetDeserializerByType then matches
                    // by name. Mode is get-only and is not written; it comes back from the type.
                    XmlSerializer serializer = new XmlSerializer(GetType());
                    serializer.Serialize(xw, this, _emptyNamespace);
                }
                // Read only after the XmlWriter's using block has disposed it, so all buffered
                // output has been flushed into the StringWriter.
                return sw.ToString();
            }
        }

        public static MonitorState Deserialize(string xmlSerialized)
        {
            // Null, empty or whitespace-only input returns the shared NotAnObject sentinel instead
            // of throwing.
            if (String.IsNullOrWhiteSpace(xmlSerialized))
            {
                return NotAnObject;
            }

            try
            {
                using (StringReader sr = new StringReader(xmlSerialized))
                {
                    using (XmlTextReader xmlTextReader = new XmlTextReader(sr))
                    {
                        // DTDs are rejected and no resolver is set, so no external entities or
                        // resources are fetched while reading.
                        xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
                        xmlTextReader.XmlResolver = null;

                        // Also moves the reader onto the root element, which the serializer then
                        // reads from that position.
                        XmlSerializer s = GetDeserializerByType(xmlTextReader);
                        if (s == null)
                        {
                            // A root element whose name is not in _deserializables is treated like
                            // empty input.
                            return NotAnObject;
                        }

                        MonitorState ms = (MonitorState) s.Deserialize(xmlTextReader);
                        return ms;
                    }
                }
            }
            catch (NullReferenceException e)
            {
                // Null-reference, invalid-operation and XML exceptions, including the
                // not-at-a-start-element error from GetDeserializerByType, are wrapped in
                // MonitorStateException with the original as the inner exception. Any other
                // exception type passes through unchanged.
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
            // IsStartElement first skips whitespace, comments and processing instructions, then
            // reports whether the reader is on a start element.
            if (!xmlSerialized.IsStartElement())
            {
                throw new InvalidOperationException("Input stream must be at first element.");
            }

            string rootName = xmlSerialized.LocalName;
            // Matching uses the bare class name, so <MonitorLiveState> selects MonitorLiveState. A
            // new XmlSerializer is built on each call, and when nothing matches the result is
            // null.
            return _deserializables.Where(i => i.Name == rootName).Select(i => new XmlSerializer(i)).FirstOrDefault();
        }

        /// <summary>
        /// Returns true if the instances have the same values.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Same reference is equal at once; a null or non-MonitorState object is not.
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            MonitorState state = obj as MonitorState;
            if (state == null)
            {
                return false;
            }

            // Calls the typed overload below, because it matches a MonitorState argument better
            // than Equals(object).
            return Equals(state);
        }

        /// <summary>
        /// Returns true if the instances have the same values.
        /// </summary>
        protected bool Equals(MonitorState other)
        {
            // The static String.Equals handles null source ids on either side. Because Mode is
            // virtual, a live state and a playback state with the same SourceId are not equal.
            return String.Equals(_sourceId, other._sourceId) && Mode == other.Mode;
        }

        public override int GetHashCode()
        {
            // Mixes the SourceId hash with Mode shifted left one bit, so states that differ only
            // in Mode usually hash apart.
            return _sourceId.GetHashCode() ^ ((int) Mode) << 1;
        }

        public static bool operator ==(MonitorState left, MonitorState right)
        {
            // Calls object.Equals, which returns true for two nulls and otherwise uses the virtual
            // Equals.
            return Equals(left, right);
        }

        public static bool operator !=(MonitorState left, MonitorState right)
        {
            return !Equals(left, right);
        }
    }
}
