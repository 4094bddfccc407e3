/*
 * Reads an empty-device task: the device's guid and name, plus the ids of its tracks. ReadTrackIds
 * parses the optional tracksXml element as a separate XML document. It collects the text of each
 * /tracks/track element as a Guid and stops with InvalidTaskXmlException at the first value that
 * is not a guid.
 */
namespace VideoOS.Recorder
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.XPath;

    using VideoOS.Common.Integration.Command;

    internal sealed class DatabaseEmptyDeviceCommand : DatabaseTaskCommandBase
    {
        public Guid DeviceId { get; private set; }

        public string DeviceName { get; private set; }

        /// <summary>
        /// Backed by a List&lt;Guid&gt; that keeps document order and duplicates, and is empty when
        /// there are no tracks.
        /// </summary>
        public IEnumerable<Guid> TrackIds { get; private set; }

        public DatabaseEmptyDeviceCommand(string taskXml)
            : base(taskXml)
        {
        }

        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);
            this.DeviceId = ReadTaskGuidNodeValue(taskNode, "idDevice");
            this.DeviceName = ReadTaskStringNodeValue(taskNode, "deviceName");
            this.TrackIds = ReadTrackIds(taskNode);
        }

        private List<Guid> ReadTrackIds(XPathNavigator taskNode)
        {
            List<Guid> result = new List<Guid>();

            // The element is optional. When it is absent, the method returns an empty list instead
            // of failing.
            XPathNavigator tracksNode = taskNode.SelectSingleNode("tracksXml");
            if (tracksNode != null)
            {
                // The value is not trimmed before parsing, unlike the archiveStorages text in the
                // delete-storage task.
                string tracksXml = tracksNode.Value;
                using (StringReader sr = new StringReader(tracksXml))
                {
                    XPathDocument document = new XPathDocument(sr);
                    XPathNavigator navigator = document.CreateNavigator();
                    // The path is absolute. If the inner root is not named tracks, nothing
                    // matches, and the result is an empty list without an error.
                    XPathNodeIterator tracks = navigator.Select("/tracks/track");
                    foreach (XPathNavigator track in tracks)
                    {
                        // Value is the element's full text content, so a track written as <track>
                        // abc </track> is checked as " abc ".
                        if (!track.Value.IsGuid())
                        {
                            throw new InvalidTaskXmlException("The task xml contains an 'track' that does not contain a guid. Xml: " + this.TaskXml);
                        }

                        Guid trackId = new Guid(track.Value);
                        result.Add(trackId);
                    }
                }
            }
            return result;
        }
    }
}
