using System;
using System.Collections.Generic;
using System.Data;

using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Contains SQL methods for BasicOwnerInfo
    /// </summary>
    internal sealed class BasicOwnerInfoComponent : GeminiResourceComponent, IBasicOwnerInfoComponent
    {
        /// <summary>
        /// Object keeps column order from query responses to dataset.
        /// It is assumed that callers passes columns in this particular order
        /// and calling methods later can rely on this
        /// </summary>
        static class BasicOwnerInfoColumns
        {
            /// <summary>
            /// These are lowercase column names, and order is a reserved word in SQL, so the
            /// procedure has to quote it.
            /// </summary>
            static DatabaseColumnBinder Id = new DatabaseColumnBinder("id");
            static DatabaseColumnBinder Name = new DatabaseColumnBinder("name");
            static DatabaseColumnBinder Property = new DatabaseColumnBinder("property");
            static DatabaseColumnBinder Order = new DatabaseColumnBinder("order");

            public static BasicOwnerInfo Bind(DatabaseDataReader reader)
            {
                // Order is read as a string, so sorting by it is textual: "10" sorts before "2".
                return new BasicOwnerInfo()
                {
                    Id = Id.GetString(reader),
                    Name = Name.GetString(reader),
                    Property = Property.GetString(reader),
                    Order = Order.GetString(reader)
                };
            }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="BasicOwnerInfoComponent" />.
        /// </summary>
        public BasicOwnerInfoComponent()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="BasicOwnerInfoComponent" /> with specific <see cref="ISqlConnectionManager"/>.
        /// </summary>
        /// <param name="sqlConnectinManager"><see cref="ISqlConnectionManager" /> instance.</param>
        internal BasicOwnerInfoComponent(ISqlConnectionManager sqlConnectinManager)
            : base(sqlConnectinManager)
        {
        }

        /// <summary>
        /// Query all BasicOwnerInfo
        /// </summary>
        /// <returns>A <see cref="BasicOwnerInfo"/> array.</returns>
        public BasicOwnerInfo[] QueryBasicOwnerInfo()
        {
            // The procedure is prepared inside the retried block, so each attempt starts with a
            // clean command.
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_basic_infos");
                    DatabaseDataReader reader = ExecuteReader();

                    // Read BasicOwnerInfo Infos
                    List<BasicOwnerInfo> list = new List<BasicOwnerInfo>();
                    while (reader.Read())
                    {
                        list.Add(BasicOwnerInfoColumns.Bind(reader));
                    }
                    // Extra result sets mean the procedure does not match this reader, so it fails
                    // instead of ignoring them.
                    if (reader.NextResult())
                    {
                        // extra result sets may exist if the stored proc is not written correctly
                        throw new DatabaseConfigExtraRowsException();
                    }

                    //now create array from result;
                    return (list.ToArray());
                }
            );
        }

        /// <summary>
        /// Query a BasicOwnerInfo by id.
        /// </summary>
        /// <returns>A <see cref="BasicOwnerInfo"/>.</returns>
        public BasicOwnerInfo QueryBasicOwnerInfoById(string id)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_basic_info_by_id");
                BindGuidType("@id", id);

                DatabaseDataReader reader = ExecuteReader();
                // Only the first row is bound; any more rows in the first set go unchecked.
                if (reader.Read())
                {
                    BasicOwnerInfo res = BasicOwnerInfoColumns.Bind(reader);

                    if (reader.NextResult())
                    {
                        // extra result sets may exist if the stored proc is not written correctly
                        throw new DatabaseConfigExtraRowsException();
                    }

                    return res;
                }
                
                //not found exception
                throw new BasicOwnerInfoNotExistException();
            }
            );
        }

        /// <summary>
        /// Query BasicOwnerInfo by ids.
        /// </summary>
        /// <param name="ids">BasicOwnerInfo ids.</param>
        /// <returns>A list of <see cref="BasicOwnerInfo"/>.</returns>
        public BasicOwnerInfo[] QueryBasicOwnerInfosByIds(string[] ids)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_basic_info_by_ids");
                // Ids that match nothing are dropped without error, so the result may be shorter
                // than the input.
                BindIdTable("@ids", ids);

                DatabaseDataReader reader = ExecuteReader();

                // Read BasicOwnerInfo Infos
                List<BasicOwnerInfo> list = new List<BasicOwnerInfo>();
                while (reader.Read())
                {
                    list.Add(BasicOwnerInfoColumns.Bind(reader));
                }
                if (reader.NextResult())
                {
                    // extra result sets may exist if the stored proc is not written correctly
                    throw new DatabaseConfigExtraRowsException();
                }

                //now create array from result;
                return (list.ToArray());

            }
            );
        }

        /// <summary>
        /// Query all BasicOwnerInfo ids.
        /// </summary>
        /// <returns>BasicOwnerInfo ids.</returns>
        public string[] QueryBasicOwnerInfoIds()
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_basic_info_ids");
                    DatabaseDataReader reader = ExecuteReader();

                    // Read BasicOwnerInfo Infos
                    List<string> list = new List<string>();

                    // The column name must match the lowercase id that the Bind binders use.
                    DatabaseColumnBinder idColumnBinder = new DatabaseColumnBinder("id");
                    
                    while (reader.Read())
                    {
                        var id = idColumnBinder.GetString(reader);
                        list.Add(id);
                    }
                    if (reader.NextResult())
                    {
                        // extra result sets may exist if the stored proc is not written correctly
                        throw new DatabaseConfigExtraRowsException();
                    }

                    //now create array from result;
                    return (list.ToArray());
                }
            );
        }

        /// <summary>
        /// Create a new base owner info.
        /// </summary>
        /// <param name="id">Base owner info id.</param>
        /// <param name="name">Base owner info name.</param>
        /// <param name="property">Base owner info property.</param>
        /// <param name="order">Base owner info order.</param>
        public void CreateBasicOwnerInfo(string id, string name, string property, string order)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("create_basic_info");
                    BindGuidType("@id", id);
                    // Name and property are limited to 256 characters and order to 50; the final
                    // flag is passed as true for all three.
                    BindString("@name", name, 256, true, SqlDbType.NVarChar);
                    BindString("@property", property, 256, true, SqlDbType.NVarChar);
                    // Order is bound as nvarchar text and not as a number, which matches how it is
                    // read back.
                    BindString("@order", order, 50, true, SqlDbType.NVarChar);

                    ExecuteNonQuery();
                }
            );
        }

        /// <summary>
        /// Update a new base owner info.
        /// </summary>
        /// <param name="id">Base owner info id.</param>
        /// <param name="name">Base owner info name.</param>
        /// <param name="property">Base owner info property.</param>
        /// <param name="order">Base owner info order.</param>
        public void UpdateBasicOwnerInfo(string id, string name, string property, string order, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("update_basic_info");
                    // The same size limits as in create apply, plus the session id for the update.
                    BindGuidType("@id", id);
                    BindString("@name", name, 256, true, SqlDbType.NVarChar);
                    BindString("@property", property, 256, true, SqlDbType.NVarChar);
                    BindString("@order", order, 50, true, SqlDbType.NVarChar);
                    BindGuidType("@session_id", sessionId.ToString());

                    ExecuteNonQuery();
                }
            );
        }

        /// <summary>
        /// Delete a base owner info.
        /// </summary>
        /// <param name="id">Owner info id to delete.</param>
        public void DeleteBasicOwnerInfo(string id, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("delete_basic_info");
                    BindGuidType("@id", id);
                    // The session id goes to the procedure together with the id being deleted.
                    BindGuidType("@session_id", sessionId.ToString());

                    ExecuteNonQuery();
                }
            );
        }
    }
}
