/*
 * Data access for server tasks. Each public method runs one stored procedure through
 * ExecuteRetryable and either turns the rows into RawServerTask objects or returns a scalar. Task
 * data is encrypted on the way in and decrypted on the way out with the injected symmetric
 * encryption. XML payloads go through XmlEncryptionHelper, while status details are handled
 * directly. The nested TaskColumns binder holds the column names read by the three query methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

using VideoOS.Common.Crypto;
using VideoOS.Common.Integration.Configuration;
using static VideoOS.Server.TaskHandling;
using VideoOS.Utilities.Database;

namespace VideoOS.Server
{
    internal sealed class TaskComponent : VmoResourceComponent, ITaskComponent
    {
        /// <summary>
        /// The write methods and TaskColumns.Bind share this one instance, so data is encrypted and
        /// decrypted the same way.
        /// </summary>
        private ISymmetricEncryption _symmetricEncryption;

        public TaskComponent(ISymmetricEncryption symmetricEncryption)
        {
            _symmetricEncryption = symmetricEncryption;
        }

        public RawServerTask[] GetPendingTasks(Guid serviceId, long sequenceNumber)
        {
            // Preparing and binding happen inside the delegate, so each run of it by
            // ExecuteRetryable builds its own command and task list.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_pending_tasks_for_target");
                BindGuidType("@target_id", serviceId);
                BindLong("@sequence_number", sequenceNumber);
                BindBoolean("@delete_old", true);

                DatabaseDataReader reader = ExecuteReader();

                List<RawServerTask> tasks = new List<RawServerTask>();
                while (reader.Read())
                {
                    tasks.Add(TaskColumns.Bind(reader, _symmetricEncryption));
                }

                // Only one result set is expected. Any further one throws
                // DatabaseConfigExtraRowsException rather than being skipped.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                // When there are no rows, the result is an empty array, not null.
                return tasks.ToArray();
            });
        }

        public RawServerTask[] GetTasksByType(Guid serviceId, string type)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_task_by_target_and_type");
                BindGuidType("@target_id", serviceId);
                BindString("@type", type, 50, false, SqlDbType.VarChar);

                DatabaseDataReader reader = ExecuteReader();

                List<RawServerTask> tasks = new List<RawServerTask>();
                while (reader.Read())
                {
                    tasks.Add(TaskColumns.Bind(reader, _symmetricEncryption));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return tasks.ToArray();
            });
        }

        public RawServerTask[] GetTasksWithPendingStop(Guid serviceId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_stopping_tasks_for_target");
                BindGuidType("@target_id", serviceId);

                DatabaseDataReader reader = ExecuteReader();

                List<RawServerTask> tasks = new List<RawServerTask>();
                while (reader.Read())
                {
                    tasks.Add(TaskColumns.Bind(reader, _symmetricEncryption));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return tasks.ToArray();
            });
        }

        public long CreateTask(string type, Guid serviceId, string data_a, int percentComplete, DateTime startTime)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("create_task");
                BindString("@type", type, 50, false, SqlDbType.VarChar);
                BindGuidType("@target", serviceId);
                // The helper receives the task type and a callback. The callback ignores the salt
                // and encrypts each value it is handed to a Base64 string.
                BindXml("@data_a", XmlEncryptionHelper.EncryptXml(
                    type,
                    data_a,
                    (string value, byte[] salt) => _symmetricEncryption.EncryptToBase64String(value)
                ), false);
                BindInt("@percent_completed", percentComplete);
                BindDateTime("@start_time", startTime);

                // The procedure's scalar is returned as a long using invariant culture;
                // Convert.ToInt64 turns a null result into 0.
                var value = Convert.ToInt64(ExecuteScalar(), NumberFormatInfo.InvariantInfo);
                return value;
            });
        }

        public void RemoveTask(long taskId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_task");
                BindLong("@pkid", taskId);
                ExecuteNonQuery();
            });
        }

        public string UpdateTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_task");
                BindLong("@pkid", taskId);
                BindInt("@percent_completed", percentComplete);
                // Details are stored encrypted. On read, Bind falls back to the raw text if the
                // stored value cannot be decoded.
                BindStringMax("@status_details", _symmetricEncryption.EncryptToBase64String(details), true);
                BindInt("@task_status", status);
                // DateTime.MinValue marks a missing end time and is written as NULL.
                if (endTime == DateTime.MinValue)
                {
                    BindNullValue("@end_time", SqlDbType.DateTime);
                }
                else
                {
                    BindDateTime("@end_time", endTime);
                }

                return (string)ExecuteScalar();
            });
        }

        public string StopTask(long taskId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("stop_task");
                BindLong("@pkid", taskId);

                return (string)ExecuteScalar();
            });
        }

        public void RemoveTasksByDeviceIds(Guid[] deviceIds)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("delete_task_by_deviceids");
                    // The Guids are passed as strings in an id table. A null array makes the List
                    // constructor throw ArgumentNullException before any command executes.
                    BindIdTable("@IDDevices", new List<Guid>(deviceIds).ConvertAll(x => x.ToString()).ToArray());
                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Column names shared by the three query procedures; each procedure's rows must contain
        /// all of them.
        /// </summary>
        private static class TaskColumns
        {
            private static DatabaseColumnBinder TaskId = new DatabaseColumnBinder("pkid");
            private static DatabaseColumnBinder Type = new DatabaseColumnBinder("type");
            private static DatabaseColumnBinder DataA = new DatabaseColumnBinder("data_a");
            private static DatabaseColumnBinder DataB = new DatabaseColumnBinder("data_b");
            private static DatabaseColumnBinder StartTime = new DatabaseColumnBinder("start_time");
            private static DatabaseColumnBinder StatusDetails = new DatabaseColumnBinder("status_details");
            private static DatabaseColumnBinder TaskStatus = new DatabaseColumnBinder("task_status");

            public static RawServerTask Bind(DatabaseDataReader reader, ISymmetricEncryption symmetricEncryption)
            {
                string type = TaskColumns.Type.GetString(reader);

                // SequenceNumber is filled from the pkid column, the same value other methods take
                // as taskId. Both payload columns are decrypted through the helper with a callback
                // that ignores the salt.
                var result = new RawServerTask
                {
                    SequenceNumber = TaskColumns.TaskId.GetInt64(reader),
                    Type = type,
                    DataA = XmlEncryptionHelper.DecryptXml(
                        type,
                        TaskColumns.DataA.GetString(reader),
                        (string value, byte[] salt) => symmetricEncryption.DecryptFromBase64String(value)
                    ),
                    DataB = XmlEncryptionHelper.DecryptXml(
                        type,
                        TaskColumns.DataB.GetString(reader, true),
                        (string value, byte[] salt) => symmetricEncryption.DecryptFromBase64String(value)
                    ),
                    StartTime = TaskColumns.StartTime.GetDateTime(reader),
                    TaskStatus = TaskColumns.TaskStatus.GetInt32(reader)
                };
                // If decryption throws FormatException, the stored text is used unchanged, so rows
                // holding plain text still load. Other exceptions propagate.
                try
                {
                    result.StatusDetails = symmetricEncryption.DecryptFromBase64String(TaskColumns.StatusDetails.GetString(reader));
                }
                catch (FormatException)
                {
                    result.StatusDetails = StatusDetails.GetString(reader);
                }

                return result;
            }
        }
    }
}
