/*
 * Carries the archive named in an unmount task. After the base initialization runs, Initialize
 * reads idArchive as a guid, then archiveName, archivePath and archiveFolder as strings.
 */
namespace VideoOS.Recorder
{
    using System;
    using System.Xml.XPath;

    internal sealed class DatabaseUnmountArchiveCommand : DatabaseTaskCommandBase
    {
        public Guid ArchiveId { get; private set; }

        public string ArchiveName { get; private set; }

        public string ArchivePath { get; private set; }

        public string ArchiveFolder { get; private set; }

        public DatabaseUnmountArchiveCommand(string taskXml)
            : base(taskXml)
        {
        }

        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);

            this.ArchiveId = ReadTaskGuidNodeValue(taskNode, "idArchive");
            this.ArchiveName = ReadTaskStringNodeValue(taskNode, "archiveName");
            this.ArchivePath = ReadTaskStringNodeValue(taskNode, "archivePath");
            this.ArchiveFolder = ReadTaskStringNodeValue(taskNode, "archiveFolder");
        }
    }
}
