/*
 * Groups pending configuration-manager update tasks into merged diffgram datasets, so that runs of
 * compatible changes are applied as one update. Tasks are taken in sequence-number order, and each
 * task's diffgram is read into the current dataset. That dataset is yielded once the next task may
 * not join it. For batch updates, the device or hardware id read from each task's XML decides
 * whether the next task can join. The enumeration is lazy, so a dataset is filled only when the
 * caller asks for it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Server.Tasks
{
    internal static class ServerTaskBatchHandler
    {
        public static IEnumerable<ConfigurationDataSet> EnumerateConfigurationChangeTaskBatches(IEnumerable<ServerTaskDto> allServerTasks)
        {
            // This list, including each BatchUpdate entity id, is built on the first MoveNext, so
            // an XML parse error surfaces before any dataset is yielded.
            var diffGramTasks = allServerTasks.Where(t => t.TaskType == ServerTaskTypeDto.TaskConfigurationManagerUpdate).Select(t => new { Task = t, BatchUpdateEntityId = ReadBatchUpdateEntityId(t) }).OrderBy(t => t.Task.SequenceNumber).ToList();

            ConfigurationDataSet ds = new ConfigurationDataSet();
            HashSet<String> batchupdateEntityIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < diffGramTasks.Count(); i++)
            {
                if (ds == null)
                    ds = new ConfigurationDataSet();

                var t = diffGramTasks.ElementAt(i);
                ReadDataSet(ds, t.Task.TaskXml);
                // Despite its name, true means the next task joins the current dataset and nothing
                // is yielded this round. Example: the sequence Add, Add, Delete,
                // BatchUpdate(device A), BatchUpdate(B), BatchUpdate(A) yields {Add, Add},
                // {Delete}, {A, B}, {A}.
                bool mustBeProcessedSeparately = false;
                var nextTask = diffGramTasks.ElementAtOrDefault(i + 1);
                if (nextTask != null)
                {
                    switch (t.Task.TaskDiffGramType)
                    {
                        case ServerTaskDiffGramTypeDto.Add:
                        case ServerTaskDiffGramTypeDto.Delete:
                            if (t.Task.TaskDiffGramType != nextTask.Task.TaskDiffGramType)
                                break;
                            mustBeProcessedSeparately = true;
                            break;
                        case ServerTaskDiffGramTypeDto.BatchUpdate:
                            // Consecutive batch updates share a dataset only while both ids are
                            // known and the next entity is new to the batch; a repeated id or a
                            // null id closes the batch.
                            if (nextTask.Task.TaskDiffGramType == ServerTaskDiffGramTypeDto.BatchUpdate && t.BatchUpdateEntityId != null)
                            {
                                batchupdateEntityIds.Add(t.BatchUpdateEntityId);
                                if (nextTask.BatchUpdateEntityId != null)
                                {
                                    // "BatchUpdate" for the same DeviceId or HardwareId
                                    if (!batchupdateEntityIds.Contains(nextTask.BatchUpdateEntityId))
                                        mustBeProcessedSeparately = true;
                                }
                            }
                            break;
                    }
                }
                if (!mustBeProcessedSeparately)
                {
                    // After yielding, the dataset is dropped and the id set cleared, so the next
                    // task starts a fresh batch. The last task always closes its batch because it
                    // has no successor, and an empty task list yields nothing.
                    yield return ds;
                    ds = null;
                    batchupdateEntityIds.Clear();
                }
            }
        }

        // For "BatchUpdate" tasks, unwrap/read the device/hardware ids of the task data
        private static string ReadBatchUpdateEntityId(ServerTaskDto task)
        {
            if (task.TaskDiffGramType != ServerTaskDiffGramTypeDto.BatchUpdate)
                return null;

            var xmlDocument = XDocument.Parse(task.TaskXml);
            // Expects the root, then one change-type element holding exactly one Devices or
            // Hardware row. First() throws if the root has no child or the id element is missing.
            // Zero or several rows, or another table, give null.
            var changetype = xmlDocument.Root.Elements().First();
            if (changetype.Elements().Count() != 1)
                return null;

            var taskdata = changetype.Elements().First();
            if (string.Equals(taskdata.Name.LocalName, ConfigurationDataSet.ReadOnlyInstance.Devices.TableName, StringComparison.Ordinal))
            {
                var deviceid = taskdata.Elements().First(e => string.Equals(e.Name.LocalName, ConfigurationDataSet.ReadOnlyInstance.Devices.IDDeviceColumn.ColumnName, StringComparison.Ordinal));
                return deviceid.Value;
            }
            else if (string.Equals(taskdata.Name.LocalName, ConfigurationDataSet.ReadOnlyInstance.Hardware.TableName, StringComparison.Ordinal))
            {
                var hardwareid = taskdata.Elements().First(e => string.Equals(e.Name.LocalName, ConfigurationDataSet.ReadOnlyInstance.Hardware.IDHardwareColumn.ColumnName, StringComparison.Ordinal));
                return hardwareid.Value;
            }
            return null;
        }

        private static void ReadDataSet(DataSet dataSet, string dataSetXml)
        {
            // DiffGram mode applies the XML's row changes onto the rows already in the dataset,
            // which is how successive tasks accumulate into one batch.
            using (StringReader stReader = new StringReader(dataSetXml))
            using (XmlReader rdr = System.Xml.XmlReader.Create(stReader))
                dataSet.ReadXml(rdr, XmlReadMode.DiffGram);
        }
    }
}
