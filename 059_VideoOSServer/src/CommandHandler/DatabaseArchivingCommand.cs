using System;
using System.Xml.XPath;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.CommandHandler
{
    /// <remarks>
    /// <para>
    /// &lt;Database.Archiving&gt; task has the following structure:
    /// </para>
    /// <para>
    /// &lt;task type=&quot;Database.Archiving&quot;&gt;
    ///   &lt;idRecorder&gt;ID of recorder&lt;/idRecorder&gt;
    ///   &lt;idStorageSource&gt;ID of source storage object&lt;/idStorageSource&gt;
    ///   &lt;idStorageTarget&gt;ID of target storage object&lt;/idStorageTarget&gt;
    /// &lt;/task&gt;
    /// </para>
    /// </remarks>
    internal sealed class DatabaseArchivingCommand : DatabaseTaskCommandBase
    {
        public const string TaskTypeId = "Database.Archiving";

        /// <summary>
        /// These ids are read from idStorageSource and idStorageTarget, not from the base
        /// idStorage.
        /// </summary>
        public Guid SourceStorageId { get; private set; }
        public Guid TargetStorageId { get; private set; }

        public DatabaseArchivingCommand(string taskXml)
          : base(taskXml)
        {
            // Archiving is retried up to 5 times.
            MaxRetryCount = 5;
        }

        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);

            SourceStorageId = ReadTaskGuidNodeValue(taskNode, "idStorageSource");
            TargetStorageId = ReadTaskGuidNodeValue(taskNode, "idStorageTarget");
        }
    }
}
