/*
 * Merges configuration-change server tasks, in sequence-number order, into one shared
 * ConfigurationDataSet by reading each task's DiffGram XML into it. The data set is sent to the
 * task processor and replaced whenever the next task cannot join the current batch. Neighbouring
 * Unchanged or Changed tasks join when their diffgram types match. Added tasks join only while
 * each one carries a device or hardware id not yet seen in the current batch. The finally block
 * disposes a data set that was never sent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Tasks;

namespace VideoOS.Server.Tasks
{
    /// <summary>
    /// Executes a batch of server tasks.
    /// </summary>
    internal class ServerTaskBatchProcessor
    {
        /// <summary>
        /// Creates a new ServerTaskBatchProcessor.
        /// </summary>
        /// <param name="taskProcessor">The task processor.</param>
        /// <exception cref="System.ArgumentNullException">taskProcessor</exception>
        public ServerTaskBatchProcessor(ITaskProcessor taskProcessor)
        {
            // Rejecting null here means the UpdateConfiguration calls later in this class never
            // run on a null processor.
            if (taskProcessor == null)
            {
                throw new ArgumentNullException("taskProcessor");
            }

            this.TaskProcessor = taskProcessor;
        }

        /// <summary>
        /// Gets the current task processor.
        /// </summary>
        public ITaskProcessor TaskProcessor { get; private set; }

        /// <summary>
        /// Processes the tasks.
        /// </summary>
        /// <param name="allServerTasks">The server tasks to process.</param>
        public void ProcessConfigurationChangeTasks(IEnumerable<ServerTaskDto> allServerTasks)
        {
            // The batch id is read once per task before sorting, and ToList fixes the result, so
            // each task's XML is parsed a single time. Malformed XML in any Added task throws
            // here, before any batch is sent.
            var configUpdateTasks = allServerTasks
                .Where(t => (t.TaskType == ServerTaskTypeDto.ConfigurationChange))
                .Select(t => new { Task = t, BatchUpdateEntityId = ReadBatchUpdateEntityId(t) })
                .OrderBy(t => t.Task.SequenceNumber)
                .ToList();

            var configDataSet = new ConfigurationDataSet();
            try
            {
                // Ids are compared case-insensitively, so "ABC" and "abc" count as the same entity
                // within one batch.
                var processedBatchUpdateEntityIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                for (int configUpdateTasksIndex = 0; configUpdateTasksIndex < configUpdateTasks.Count(); configUpdateTasksIndex++)
                {
                    // After a flush the data set is null, so the next task starts a fresh batch
                    // here.
                    if (ReferenceEquals(configDataSet, null)) { configDataSet = new ConfigurationDataSet(); }
                    var configUpdateTask = configUpdateTasks.ElementAt(configUpdateTasksIndex);
                    ReadDataSet(configDataSet, configUpdateTask.Task.TaskXml);
                    var isBatchable = false;
                    // At the last index there is no next task, so isBatchable stays false and the
                    // final batch is always sent.
                    var nextConfigUpdateTask = configUpdateTasks.ElementAtOrDefault(configUpdateTasksIndex + 1);
                    if (!ReferenceEquals(nextConfigUpdateTask, null))
                    {
                        switch (configUpdateTask.Task.TaskDiffGramType)
                        {
                            case ServerTaskDiffGramTypeDto.Unchanged:
                            case ServerTaskDiffGramTypeDto.Changed:
                                // For example, the types Changed, Changed, Unchanged produce one
                                // batch of the two Changed tasks and a second batch holding only
                                // the Unchanged task.
                                isBatchable = (configUpdateTask.Task.TaskDiffGramType == nextConfigUpdateTask.Task.TaskDiffGramType);
                                break;
                            // Traced example: Added tasks with ids A, B, A. A is recorded and B is
                            // unseen, so they merge. Then B is recorded and A is already in the
                            // set, so the batch flushes and the final A goes alone. Any missing id
                            // ends the batch, and any diffgram type not listed here always
                            // flushes.
                            case ServerTaskDiffGramTypeDto.Added:
                                if (nextConfigUpdateTask.Task.TaskDiffGramType == ServerTaskDiffGramTypeDto.Added)
                                {
                                    if (!ReferenceEquals(configUpdateTask.BatchUpdateEntityId, null))
                                    {
                                        processedBatchUpdateEntityIds.Add(configUpdateTask.BatchUpdateEntityId);
                                        if (!ReferenceEquals(nextConfigUpdateTask.BatchUpdateEntityId, null))
                                        {
                                            isBatchable = !processedBatchUpdateEntityIds.Contains(nextConfigUpdateTask.BatchUpdateEntityId);
                                        }
                                    } 
                                }
                                break;
                        }
                    }
                    
                    if (!isBatchable)
                    {
                        // Clearing the set keeps ids from the sent batch from blocking tasks in
                        // the next batch.
                        processedBatchUpdateEntityIds.Clear();
                        TaskProcessor.UpdateConfiguration(configDataSet);
                        configDataSet.Dispose();
                        // Setting the field to null stops the finally block from disposing it
                        // again and triggers a new data set at the top of the loop.
                        configDataSet = null;
                    }
                }
            }
            finally
            {
                // This only happens when an exception left a batch unsent, or when there were no
                // tasks, so the data set was never used.
                if (!ReferenceEquals(configDataSet, null))
                {
                    configDataSet.Dispose();
                }
            }
        }

        private static String ReadBatchUpdateEntityId(ServerTaskDto task)
        {
            if (task.TaskDiffGramType != ServerTaskDiffGramTypeDto.Added)
            {
                return null;
            }

            //Expected xml:
            //<diffgr:diffgram xmlns:msdata="urn:schemas-microsoft-com:xml-msdata" xmlns:diffgr="urn:schemas-microsoft-com:xml-diffgram-v1">
            //  <Device diffgr:id="Device1" msdata:rowOrder="0" diffgr:hasChanges="inserted">
            //    <ID>3cc3ab33-21ed-4b55-8916-5e52db896174</ID>
            //    <EnableProperty diffgr:hasChanges="inserted">
            //      <Enabled>true</Enabled>
            //    </EnableProperty>
            //  </Device>
            //</diffgr:diffgram>

            var diffGrammDoc = XDocument.Parse(task.TaskXml);
            // Uses the root's first child element, and First throws if the root has none. That
            // element must contain exactly one child, whose name is then matched against the table
            // names.
            var rowOpperationElement = diffGrammDoc.Root.Elements().First();
            if (rowOpperationElement.Elements().Count() != 1)
            {
                return null;
            }
            var tableNameOrDataSetElement = rowOpperationElement.Elements().First();

            // The names are compared ordinally, so case matters, against the table names of the
            // shared read-only data set.
            if (string.Equals(tableNameOrDataSetElement.Name.LocalName, ConfigurationDataSet.ReadOnlyInstance.Devices.TableName, StringComparison.Ordinal))
            {
                // First throws if the row has no ID element. The element's text is returned as the
                // id.
                var idElement = tableNameOrDataSetElement.Elements().First(e => string.Equals(e.Name.LocalName, ConfigurationDataSet.ReadOnlyInstance.Devices.IDDeviceColumn.ColumnName, StringComparison.Ordinal));
                return idElement.Value;
            }
            else if (string.Equals(tableNameOrDataSetElement.Name.LocalName, ConfigurationDataSet.ReadOnlyInstance.Hardware.TableName, StringComparison.Ordinal))
            {
                var idElement = tableNameOrDataSetElement.Elements().First(e => string.Equals(e.Name.LocalName, ConfigurationDataSet.ReadOnlyInstance.Hardware.IDHardwareColumn.ColumnName, StringComparison.Ordinal));
                return idElement.Value;
            }

            // Rows of any other table get no id, so these Added tasks never merge with the next
            // task.
            return null;
        }

        private static void ReadDataSet(DataSet dataSet, String dataSetXml)
        {
            using (var readerText = new StringReader(dataSetXml))
            using (var dataReader = XmlReader.Create(readerText))
            {
                // DiffGram mode applies the row changes to the existing data set, so repeated
                // calls build up one batch.
                dataSet.ReadXml(dataReader, XmlReadMode.DiffGram);
            }
        }

    }
}
