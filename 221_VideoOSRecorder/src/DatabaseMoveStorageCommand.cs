/*
 * Reads a move-storage task: the storage name, source and target paths, and source and target bank
 * ids. The constructor sets the inherited retry limit to -1 for every instance.
 */
namespace VideoOS.Recorder
{
    using System;
    using System.Xml.XPath;

    internal sealed class DatabaseMoveStorageCommand : DatabaseTaskCommandBase
    {
        public string StorageName { get; private set; }

        public string SourcePath { get; private set; }

        public string TargetPath { get; private set; }

        public Guid SourceBankId { get; private set; }

        /// <summary>
        /// Like the archive move, the target bank id is kept as a string, while the source bank id
        /// is a Guid.
        /// </summary>
        public string TargetBankId { get; private set; }

        public DatabaseMoveStorageCommand(string taskXml)
            : base(taskXml)
        {
            this.MaxRetryCount = -1;
        }

        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);
            this.StorageName = ReadTaskStringNodeValue(taskNode, "storageName");
            this.SourcePath = ReadTaskStringNodeValue(taskNode, "pathSource");
            this.TargetPath = ReadTaskStringNodeValue(taskNode, "pathTarget");
            this.SourceBankId = ReadTaskGuidNodeValue(taskNode, "bankIdSource");
            // This value is read as plain text, so it is not validated as a guid at this point.
            this.TargetBankId = ReadTaskStringNodeValue(taskNode, "bankIdTarget");
        }
    }
}
