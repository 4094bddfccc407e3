/*
 * Reads a move-archive task: the archive's guid and name, source and target paths and folders, and
 * source and target bank ids. All values come from direct child elements of the task node, in
 * pairs named with Source and Target suffixes. The constructor sets the inherited retry limit to
 * -1 for every instance of this command.
 */
namespace VideoOS.Recorder
{
    using System;
    using System.Xml.XPath;

    internal sealed class DatabaseMoveArchiveCommand : DatabaseTaskCommandBase
    {
        public Guid ArchiveId { get; private set; }

        public string ArchiveName { get; private set; }

        public string SourcePath { get; private set; }

        public string TargetPath { get; private set; }

        public string SourceFolder { get; private set; }

        public string TargetFolder { get; private set; }

        public Guid SourceBankId { get; private set; }

        /// <summary>
        /// Stays a string even though SourceBankId is a Guid. The target value is therefore not
        /// checked as a guid when it is read here.
        /// </summary>
        public string TargetBankId { get; private set; }

        public DatabaseMoveArchiveCommand(string taskXml)
            : base(taskXml)
        {
            // Set in the constructor, so the value does not depend on the contents of the task
            // XML.
            this.MaxRetryCount = -1;
        }

        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);

            this.ArchiveId = ReadTaskGuidNodeValue(taskNode, "idArchive");
            this.ArchiveName = ReadTaskStringNodeValue(taskNode, "archiveName");
            this.SourcePath = ReadTaskStringNodeValue(taskNode, "pathSource");
            this.TargetPath = ReadTaskStringNodeValue(taskNode, "pathTarget");

            this.SourceFolder = ReadTaskStringNodeValue(taskNode, "folderSource");
            this.TargetFolder = ReadTaskStringNodeValue(taskNode, "folderTarget");

            this.SourceBankId = ReadTaskGuidNodeValue(taskNode, "bankIdSource");
            // ReadTaskStringNodeValue is used for the target bank, whereas ReadTaskGuidNodeValue
            // is used for the source bank just above.
            this.TargetBankId = ReadTaskStringNodeValue(taskNode, "bankIdTarget");
        }
    }
}
