/*
 * Reads a delete-storage task: the storage's name and path, plus the list of archive storages
 * attached to it. The archiveStorages element holds a second XML document as its text. Initialize
 * parses that document separately and turns each archiveStorage element into a
 * DatabaseArchiveInfo. Any missing element or bad attribute throws InvalidTaskXmlException, which
 * quotes the whole task XML rather than the inner document.
 */
namespace VideoOS.Recorder
{
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Xml.XPath;

    using VideoOS.Common.Integration.Command;

    internal sealed class DatabaseDeleteStorageCommand : DatabaseTaskCommandBase
    {
        public string StorageName { get; private set; }

        public string StoragePath { get; private set; }

        /// <summary>
        /// Starts empty and receives one entry per archiveStorage element, in document order.
        /// Duplicate ids are not filtered out, and an inner document with no archiveStorage
        /// elements leaves the collection empty without raising an error.
        /// </summary>
        public Collection<DatabaseArchiveInfo> ArchiveStorages { get; private set; }

        public DatabaseDeleteStorageCommand(string taskXml)
            : base(taskXml)
        {
            this.ArchiveStorages = new Collection<DatabaseArchiveInfo>();
        }

        protected override void Initialize(XPathNavigator taskNode)
        {
            // Rejects a null navigator before any base or field reading happens.
            if (taskNode == null)
            {
                throw new ArgumentNullException("taskNode");
            }

            base.Initialize(taskNode);
            this.StorageName = ReadTaskStringNodeValue(taskNode, "storageName");
            this.StoragePath = ReadTaskStringNodeValue(taskNode, "storagePath");

            // Unlike the optional tracksXml of the empty-device task, this element is required
            // even when no archives are attached.
            XPathNavigator archiveStoragesNode = taskNode.SelectSingleNode("archiveStorages");
            if (archiveStoragesNode == null)
            {
                throw new InvalidTaskXmlException("The task xml contains no 'archiveStorages' node. Xml: " + this.TaskXml);
            }

            // The element's text is escaped XML. Trimming removes leading whitespace, which would
            // otherwise make XPathDocument reject a document that begins with an XML declaration.
            // Malformed inner XML throws XmlException from the XPathDocument constructor.
            string archiveStorages = archiveStoragesNode.Value.Trim();
            using (StringReader sr = new StringReader(archiveStorages))
            {
                XPathDocument document = new XPathDocument(sr);
                XPathNavigator navigator = document.CreateNavigator();

                // The inner document's root must itself be named archiveStorages, so the name
                // appears twice: once as the outer element and once as the inner root.
                XPathNavigator tnode = navigator.SelectSingleNode("archiveStorages");
                if (tnode == null)
                {
                    throw new InvalidTaskXmlException("The archive storages xml contains no 'archiveStorages' node. Xml: " + this.TaskXml);
                }

                XPathNodeIterator tracks = tnode.Select("archiveStorage");
                while (tracks.MoveNext())
                {
                    XPathNavigator node = tracks.Current;

                    // XPathNavigator.GetAttribute returns an empty string for a missing attribute.
                    // A missing id therefore fails the IsGuid check, and missing name, path or
                    // folder values fail the IsNullOrEmpty checks that follow.
                    string id = node.GetAttribute("id", string.Empty);
                    if (!id.IsGuid())
                    {
                        throw new InvalidTaskXmlException("The 'id' attribute of the archiveStorage node could not be parsed as a guid. Xml: " + this.TaskXml);
                    }

                    string name = node.GetAttribute("name", string.Empty);
                    if (string.IsNullOrEmpty(name))
                    {
                        throw new InvalidTaskXmlException("The name attribute of the archiveStorage node is missing or is empty. Xml: " + this.TaskXml);
                    }

                    string path = node.GetAttribute("path", string.Empty);
                    if (string.IsNullOrEmpty(path))
                    {
                        throw new InvalidTaskXmlException("The path attribute of the archiveStorage node is missing or is empty. Xml: " + this.TaskXml);
                    }

                    string folder = node.GetAttribute("folder", string.Empty);
                    if (string.IsNullOrEmpty(folder))
                    {
                        throw new InvalidTaskXmlException("The folder attribute of the archiveStorage node is missing or is empty. Xml: " + this.TaskXml);
                    }

                    // The id text has already passed IsGuid, so the Guid constructor here is
                    // expected to succeed.
                    this.ArchiveStorages.Add(new DatabaseArchiveInfo(new Guid(id), name, path, folder));
                }
            }
        }
    }
}
