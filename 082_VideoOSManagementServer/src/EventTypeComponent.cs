/*
 * Reads event type definitions through two stored procedures: one looks up by id, the other
 * filters by generator types and an optional generator id. EventTypeColumns turns each row into an
 * EventTypeInfo. Both reads run inside Connection.ExecuteRetryable and reject a second result set
 * with DatabaseConfigExtraRowsException.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Server.BusinessObjects.EventTypes;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal class EventTypeComponent : GeminiResourceComponent, IEventTypeComponent
    {
        /// <summary>
        /// Returns null when no row exists instead of throwing, so callers must test the result.
        /// </summary>
        public EventTypeInfo GetEventType(Guid eventTypeId)
        {
            return Connection.ExecuteRetryable<EventTypeInfo>(
                () =>
                {
                    PrepareStoredProcedure("admin_query_eventtype_by_id");
                    BindUniqueIdentifier("@idEventType", eventTypeId);

                    var reader = ExecuteReader();
                    if (!reader.Read())
                        return null;

                    var eventType = EventTypeColumns.Bind(reader);

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return eventType;
                });
        }

        /// <summary>
        /// Generator types are passed as an id table. The result is a list in the order the
        /// procedure returns it, and it is empty when nothing matches.
        /// </summary>
        public IEnumerable<EventTypeInfo> GetEventTypes(string[] generatorTypes, string idGenerator)
        {
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("admin_query_eventtypes");
                    BindIdTable("@GeneratorTypes", generatorTypes);
                    // A null or empty idGenerator binds a null GUID. Any other text goes through
                    // the Guid constructor, so malformed text throws FormatException before the
                    // procedure runs.
                    if (string.IsNullOrEmpty(idGenerator))
                        BindUniqueIdentifier("@idGenerator", (Guid?)null);
                    else
                        BindUniqueIdentifier("@idGenerator", new Guid(idGenerator));

                    var reader = ExecuteReader();
                    var eventTypes = new List<EventTypeInfo>();
                    while (reader.Read())
                    {
                        eventTypes.Add(EventTypeColumns.Bind(reader));
                    }

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return eventTypes;
                });
        }

        private static class EventTypeColumns
        {
            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("IDEventType");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Definition = new DatabaseColumnBinder("Definition");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder GeneratorType = new DatabaseColumnBinder("GeneratorType");
            private static DatabaseColumnBinder IDGenerator = new DatabaseColumnBinder("IDGenerator");
            private static DatabaseColumnBinder BuiltIn = new DatabaseColumnBinder("Builtin");
            private static DatabaseColumnBinder GeneratorSubType = new DatabaseColumnBinder("GeneratorSubType");

            /// <summary>
            /// Id is parsed strictly, so a malformed IDEventType throws FormatException.
            /// IDGenerator is optional: a blank or whitespace value leaves the property unset.
            /// </summary>
            public static EventTypeInfo Bind(DatabaseDataReader reader)
            {
                var eventType = new EventTypeInfo
                {
                    IDEventType = new Guid(Id.GetString(reader)),
                    Name = Name.GetString(reader),
                    Definition = Definition.GetString(reader),
                    LastModified = LastModified.GetDateTime(reader),
                    GeneratorType = GeneratorType.GetString(reader),
                    BuiltIn = BuiltIn.GetBoolean(reader),
                    GeneratorSubType = GeneratorSubType.GetString(reader),
                };

                var generator = IDGenerator.GetString(reader);
                if (!string.IsNullOrWhiteSpace(generator))
                {
                    // Text that does not parse as a GUID is swallowed, so IDGenerator keeps
                    // whatever value EventTypeInfo gives it by default rather than failing the
                    // whole row.
                    try
                    {
                        eventType.IDGenerator = new Guid(generator);
                    }
                    catch (FormatException)
                    {
                    }
                }

                return eventType;
            }
        }
    }
}
