/*
 * Base class for server task commands built from task XML, plus a factory that parses the XML and
 * returns the matching concrete command. CreateCommandFromXml reads the root "task" element and
 * switches on its "type" attribute. It constructs the subclass from the raw XML, sets TaskType and
 * Permanent, then calls Initialize with the task node so the subclass can read its own parameters.
 * Subclasses override Initialize, call the base first, then read their fields. TaskType has a
 * private setter and is assigned only in this factory.
 */
using System;
using System.IO;
using System.Xml.XPath;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.CommandHandler;
namespace VideoOS.Server
{
    /// <summary>
    /// Command class for tasks.
    /// </summary>
    public abstract class SystemTaskCommandBase : TaskCommandBase
    {
        /// <summary>
        /// Type of task.
        /// </summary>
        public TaskType TaskType { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="taskXml">Contains an xml representation of the task to execute</param>
        protected SystemTaskCommandBase(string taskXml) : base(taskXml)
        {
        }

        /// <summary>
        /// Initializes the derived object with data from XML
        /// </summary>
        /// <param name="taskNode">The parent node that holds the contents, as an XPathNavigator</param>
        protected override void Initialize(XPathNavigator taskNode)
        {
            // Kept as an override so each subclass's base.Initialize call passes through to
            // TaskCommandBase before the subclass reads its own nodes.
            base.Initialize(taskNode);
        }

        /// <summary>
        /// Factory method that creates the correct TaskCommand class, based on the task XML given.
        /// </summary>
        /// <param name="taskXml">A TaskManager task in XML representation</param>
        /// <returns>A TaskCommand derived class instance</returns>
        public static SystemTaskCommandBase CreateCommandFromXml(string taskXml)
        {
            // Null is rejected before parsing; malformed XML is not caught here, so the parser's
            // exception reaches the caller.
            if (taskXml == null)
            {
                throw new ArgumentNullException("taskXml");
            }

            SystemTaskCommandBase cmd;

            // Parse taskXml as stream
            using (StringReader stringReader = new StringReader(taskXml))
            {
                // XPathDocument loads the whole reader into a read-only tree, and the navigator
                // and task node are used only inside this using block.
                XPathDocument xmlDoc = new XPathDocument(stringReader);
                XPathNavigator navigator = xmlDoc.CreateNavigator();

                // Select task node
                XPathNavigator taskNode = navigator.SelectSingleNode("task");
                // Only a root element named exactly "task" is accepted; any other root, or a
                // "task" element nested deeper, yields InvalidTaskXmlException.
                if (taskNode == null)
                {
                    throw new InvalidTaskXmlException("The task xml contains no 'task' node.");
                }

                // Construct a command based on the task type given in the TaskXml argument
                string taskType = taskNode.GetAttribute("type", string.Empty);

                // Hardcoded types in site since tasks are handled in RS and will be eliminated. (When possible.)
                switch (taskType)
                {
                    // Every case follows the same order: construct from the full XML, set TaskType
                    // and Permanent, then Initialize. Initialize therefore runs with both already
                    // set. For "System.AddHardware", Initialize also builds the call context from
                    // the "callcontext" child.
                    case "System.AddHardware":
                        // Retry limits come from constructors, not from this factory;
                        // AddHardwareTaskCommand's constructor sets MaxRetryCount to 1.
                        cmd = new AddHardwareTaskCommand(taskXml);
                        cmd.TaskType = TaskType.AddHardware;
                        // Every case in this switch marks the command permanent.
                        cmd.Permanent = true;
                        cmd.Initialize(taskNode);
                        break;
                    case "System.MoveHardware":
                        cmd = new MoveHardwareTaskCommand(taskXml);
                        cmd.TaskType = TaskType.MoveHardware;
                        cmd.Permanent = true;
                        cmd.Initialize(taskNode);
                        break;
                    case "System.ChangeHardwarePassword":
                        cmd = new ChangeHardwarePasswordTaskCommand(taskXml);
                        cmd.TaskType = TaskType.ChangeHardwarePassword;
                        cmd.Permanent = true;
                        cmd.Initialize(taskNode);
                        break;
                    case "System.ActivateLicense":
                        cmd = new ActivateLicenseTaskCommand(taskXml);
                        cmd.TaskType = TaskType.ActivateLicense;
                        cmd.Permanent = true;
                        cmd.Initialize(taskNode);
                        break;
                    case "System.HardwareScan":
                        cmd = new HardwareScanTaskCommand(taskXml);
                        cmd.TaskType = TaskType.HardwareScan;
                        cmd.Permanent = true;
                        cmd.Initialize(taskNode);
                        break;
                    case "System.HardwareScanExpress":
                        cmd = new HardwareScanExpressTaskCommand(taskXml);
                        cmd.TaskType = TaskType.HardwareScanExpress;
                        cmd.Permanent = true;
                        cmd.Initialize(taskNode);
                        break;
                    case "System.DeleteHardware":
                        cmd = new DeleteHardwareTaskCommand(taskXml);
                        cmd.TaskType = TaskType.DeleteHardware;
                        cmd.Permanent = true;
                        cmd.Initialize(taskNode);
                        break;
                    case "System.UpdateHardware":
                        cmd = new UpdateHardwareTaskCommand(taskXml);
                        cmd.TaskType = TaskType.UpdateHardware;
                        cmd.Permanent = true;
                        cmd.Initialize(taskNode);
                        break;
                    case "System.ReplaceHardware":
                        cmd = new ReplaceHardwareTaskCommand(taskXml);
                        cmd.TaskType = TaskType.ReplaceHardware;
                        cmd.Permanent = true;
                        cmd.Initialize(taskNode);
                        break;
                    case "System.FirmwareUpgrade":
                        cmd = new FirmwareUpgradeTaskCommand(taskXml);
                        cmd.TaskType = TaskType.FirmwareUpgrade;
                        cmd.Permanent = true;
                        cmd.Initialize(taskNode);
                        break;
                    // The add and delete admin types share one class; only the TaskType set here
                    // tells them apart.
                    case "System.AddIdpAdmin":
                        cmd = new ChangeIdpAdminTaskCommand(taskXml);
                        cmd.TaskType = TaskType.AddIdPAdmin;
                        cmd.Permanent = true;
                        cmd.Initialize(taskNode);
                        break;
                    case "System.DeleteIdpAdmin":
                        cmd = new ChangeIdpAdminTaskCommand(taskXml);
                        cmd.TaskType = TaskType.DeleteIdPAdmin;
                        cmd.Permanent = true;
                        cmd.Initialize(taskNode);
                        break;
                    case "System.DeleteIdpUser":
                        cmd = new DeleteIdpUserTaskCommand(taskXml);
                        cmd.TaskType = TaskType.DeleteIdPUser;
                        cmd.Permanent = true;
                        cmd.Initialize(taskNode);
                        break;
                    case "System.GetDevicePresets":
                        cmd = new GetDevicePresetsTaskCommand(taskXml);
                        cmd.TaskType = TaskType.GetDevicePresets;
                        cmd.Permanent = true;
                        cmd.Initialize(taskNode);
                        break;
                    case "System.DeleteRecorder":
                        cmd = new DeleteRecorderTaskCommand(taskXml);
                        cmd.TaskType = TaskType.DeleteRecorder;
                        cmd.Permanent = true;
                        cmd.Initialize(taskNode);
                        break;
                    default:
                        // Matching is exact and case-sensitive; a missing type attribute reads as
                        // an empty string and also lands here, giving a message that ends in
                        // "Type: ".
                        throw new NotSupportedException("The task type is not supported. Type: " + taskType);
                }
            }

            // cmd is always assigned by this point, since every case either sets it or throws.
            return cmd;
        }
    }
}
