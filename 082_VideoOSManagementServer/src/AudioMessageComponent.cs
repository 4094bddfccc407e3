using System;
using System.Collections.Generic;
using System.Text;

using System.Data;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Contains SQL methods for AudioMessageComponent.
    /// </summary>
    /// <typeparam name="T">The audio message item type.</typeparam>
    internal sealed class AudioMessageComponent<T> : GeminiResourceComponent, IAudioMessageComponent<T> where T : IAudioMessageItem, new()
    {
        /// <summary>
        /// Object keeps column order from query responses to database.
        /// It is assumed that callers pass columns in this particular order and calling methods
        /// later can rely on this.
        /// </summary>
        private static class AudioMessageColumns
        {
            /// <summary>
            /// The binders use these exact column names, so a renamed column in the stored
            /// procedure result breaks Bind for every query that uses it.
            /// </summary>
            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("ID");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder OriginalFileName = new DatabaseColumnBinder("OriginalFileName");

            /// <summary>
            /// Binds the outcome of the querying methods, which return intances of <see cref="T"/>s, to objects.
            /// </summary>
            /// <param name="reader">The <see cref="DatabaseDataReader"/> as outcome of the querying methods.</param>
            /// <returns>The audio message item instance.</returns>
            public static T Bind(DatabaseDataReader reader)
            {
                // T must have a parameterless constructor, which the new() constraint on the class
                // guarantees.
                var item = new T();
                item.Id = Id.GetString(reader);
                item.Name = Name.GetString(reader);
                item.Description = Description.GetString(reader);
                // LastModified is read as a DateTime, so the procedure must return it as a date
                // type and not as text.
                item.LastModified = LastModified.GetDateTime(reader);
                item.OriginalFileName = OriginalFileName.GetString(reader);
                return item;
            }
        }

        /// <summary>
        /// Create an audio message.
        /// </summary>
        /// <param name="id">The audio message id.</param>
        /// <param name="name">The audio message name.</param>
        /// <param name="description">The audio message description.</param>
        /// <param name="originalFileName">The original audio file name.</param>
        /// <param name="content">The audio message content.</param>
        /// <param name="maxMessageCount">The maximum audio message count.</param>
        public void CreateAudioMessage(string id, string name, string description, string originalFileName, byte[] content, int maxMessageCount)
        {
            // The whole body runs again on retry, so the statement is prepared and every parameter
            // bound afresh each time.
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("create_audio_message");
                BindGuidType("@Id", id);
                BindNameType("@Name", name);
                BindDescription("@Description", description);
                BindLongNameType("@OriginalFileName", originalFileName);
                // The content goes up as varbinary(max), so the whole array is sent in one call
                // with no chunking.
                BindVarBinaryMax("@Content", content);
                // The message count limit is passed to the procedure, so the check against it
                // happens in the database and not here.
                BindInt("@MaxMessageCount", maxMessageCount);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Query all audio message ids.
        /// </summary>
        /// <returns>An array of ids.</returns>
        public string[] QueryAudioMessageIds()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_audio_message_ids");

                // The reader comes from ExecuteReader on the shared command, and this method never
                // closes it itself.
                DatabaseDataReader reader = ExecuteReader();
                List<string> idList = new List<string>();

                // The binder is made locally because AudioMessageColumns keeps its binders
                // private.
                DatabaseColumnBinder IdColumnBinder = new DatabaseColumnBinder("ID");

                while (reader.Read())
                {
                    idList.Add(IdColumnBinder.GetString(reader));
                }

                // Only a second result set is rejected; any number of rows in the first set is
                // accepted, including none.
                if (reader.NextResult())
                {
                    // extra result sets may exist if the stored proc is not written correctly.
                    throw new DatabaseConfigExtraRowsException();
                }

                // When the table is empty this returns an empty array, never null.
                return idList.ToArray();
            });

        }

        /// <summary>
        /// Query all audio messages.
        /// </summary>
        /// <returns>An array of audio messages.</returns>
        public T[] QueryAudioMessages()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_audio_messages");

                // This read is retried as a whole, so a failure partway through restarts with a
                // fresh list.
                DatabaseDataReader reader = ExecuteReader();
                List<T> list = new List<T>();

                while (reader.Read())
                {
                    list.Add(AudioMessageColumns.Bind(reader));
                }

                if (reader.NextResult())
                {
                    // extra result sets may exist if the stored proc is not written correctly.
                    throw new DatabaseConfigExtraRowsException();
                }

                return list.ToArray();
            });
        }

        /// <summary>
        /// Query the audio message by its id.
        /// </summary>
        /// <param name="id">The audio message id.</param>
        /// <returns>The found audio message instance.</returns>
        public T QueryAudioMessageById(string id)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_audio_message_by_id");
                BindGuidType("@Id", id);

                DatabaseDataReader reader = ExecuteReader();
                // An id with no row throws the object-not-found exception instead of returning
                // default(T).
                if (!reader.Read())
                {
                    // exception not found.
                    throw VmoExceptionFactory.VMO60316_ObjectNotFoundException();
                }

                // Only the first row is bound; further rows in the same result set are ignored
                // without any error.
                T item = AudioMessageColumns.Bind(reader);

                if (reader.NextResult())
                {
                    // extra result sets may exist if the stored proc is not written correctly.
                    throw new DatabaseConfigExtraRowsException();
                }

                return item;
            });
        }

        /// <summary>
        /// Query audio message content by its id.
        /// </summary>
        /// <param name="id">The audio message id.</param>
        /// <returns>The found audio message content. The content in array format.</returns>
        public byte[] QueryAudioMessageContentById(string id)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_audio_message_content_by_id");
                BindGuidType("@Id", id);

                DatabaseDataReader reader = ExecuteReader();
                // Missing content is reported with the same not-found exception as a missing
                // message.
                if (!reader.Read())
                {
                    // exception not found.
                    throw VmoExceptionFactory.VMO60316_ObjectNotFoundException();
                }

                // The second argument is false here, unlike the compressor config data which
                // passes true.
                byte[] content = new DatabaseColumnBinder("Content").GetBinary(reader, false);

                if (reader.NextResult())
                {
                    // extra result sets may exist if the stored proc is not written correctly.
                    throw new DatabaseConfigExtraRowsException();
                }

                return content;
            });
        }

        /// <summary>
        /// Query audio messages by ids.
        /// </summary>
        /// <param name="ids">The audio message ids.</param>
        /// <returns>The found audio message instances.</returns>
        public T[] QueryAudioMessagesByIds(string[] ids)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_audio_messages_by_ids");
                // The ids go in as a table parameter, so ids with no match are just left out and
                // the result can be shorter than the input.
                BindIdTable("@ids", ids);

                DatabaseDataReader reader = ExecuteReader();
                List<T> list = new List<T>();

                while (reader.Read())
                {
                    list.Add(AudioMessageColumns.Bind(reader));
                }

                if (reader.NextResult())
                {
                    // extra result sets may exist if the stored proc is not written correctly.
                    throw new DatabaseConfigExtraRowsException();
                }

                return list.ToArray();
            });
        }

        /// <summary>
        /// Update an audio message, excluding the audio message content.
        /// </summary>
        /// <param name="id">The audio message id.</param>
        /// <param name="name">The audio message name.</param>
        /// <param name="description">The audio message description.</param>
        public void UpdateAudioMessage(string id, string name, string description)
        {
            Connection.ExecuteRetryable(() =>
            {
                // Only name and description are sent, so the stored content and original file name
                // stay as they are.
                PrepareStoredProcedure("update_audio_message");
                BindGuidType("@Id", id);
                BindNameType("@Name", name);
                BindDescription("@Description", description);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Update the audio message content.
        /// </summary>
        /// <param name="id">The audio message id.</param>
        /// <param name="originalFileName">The original audio file name.</param>
        /// <param name="content">The audio message content.</param>
        public void UpdateAudioMessageContent(string id, string originalFileName, byte[] content, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_audio_message_content");
                BindGuidType("@Id", id);
                BindLongNameType("@OriginalFileName", originalFileName);
                BindVarBinaryMax("@Content", content);
                // The session id is bound as its string form because BindGuidType takes a string.
                BindGuidType("@session_id", sessionId.ToString());

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Delete an audio message.
        /// </summary>
        /// <param name="id">The audio message id.</param>
        public void DeleteAudioMessage(string id, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_audio_message");
                BindGuidType("@Id", id);
                // Delete carries the session id, while create does not pass one.
                BindGuidType("@session_id", sessionId.ToString());

                ExecuteNonQuery();
            });
        }

    }
}
