using System.Xml.XPath;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.CommandHandler
{
    /// <remarks>
    /// <para>
    /// &lt;Database.Repairing2&gt; task has the following structure:
    /// </para>
    /// <para>
    /// &lt;task type=&quot;Database.Repairing2&quot;&gt;
    ///   &lt;idRecorder&gt;ID of recorder&lt;/idRecorder&gt;
    ///   &lt;idStorage&gt;ID of storage for repair&lt;/idStorage&gt;
    /// &lt;/task&gt;
    /// </para>
    /// </remarks>
    internal sealed class DatabaseRepairingCommand : DatabaseTaskCommandBase
    {
        public const string TaskTypeId = "Database.Repairing2";

        public DatabaseRepairingCommand(string taskXml)
          : base(taskXml)
        {
            // Repair is retried up to 5 times; it uses only the base idRecorder and idStorage.
            MaxRetryCount = 5;
        }

        protected override void Initialize(XPathNavigator taskNode)
        {
            // Adds no fields beyond those of the base class.
            base.Initialize(taskNode);
        }
    }
}
