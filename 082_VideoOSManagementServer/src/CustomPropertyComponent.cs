#pragma warning disable 1591 

namespace VideoOS.Management.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Data;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    using VideoOS.Utilities.Database;
    using System.IdentityModel.Tokens.Jwt;

	/// <summary>
	/// CustomPropertyComponent implementation.
	/// </summary>
    internal sealed class CustomPropertyComponent : GeminiResourceComponent, ICustomPropertyComponent
	{
        /// <summary>
        /// Gets the custom properties for the specified server group hierarchy.
        /// </summary>
        /// <param name="serverGroupId">The server group id</param>
        /// <returns>All custom properties</returns>
        public CustomProperty[] GetCustomPropertiesByServerGroupHierarchy(string serverGroupId)
        {
            // The whole delegate may run more than once on a retry, so each attempt prepares its
            // own command and builds a fresh output list; nothing outside the delegate is mutated.
            return Connection.ExecuteRetryable(delegate
            {
                PrepareStoredProcedure("get_custom_properties_by_server_group_hierarchy");
                BindGuidType("@serverGroupId", serverGroupId);
                DatabaseDataReader reader = ExecuteReader();
                List<CustomProperty> output = new List<CustomProperty>();

                while (reader.Read())
                {
                    // Rows from this procedure carry an object_id column, so the binder that also
                    // fills ObjectId is used.
                    output.Add(CustomPropertyColumnsWithObjectId.BindWithObjectId(reader));
                }

                // The procedure is expected to return exactly one result set; a second one means
                // the database and this code disagree, so the call fails rather than silently
                // dropping rows.
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return output.ToArray();
            });
        }

        /// <summary>
        /// Gets the custom properties for the specified object.
        /// </summary>
        /// <param name="objectId">The object id</param>
        /// <returns>All custom properties</returns>
        public CustomProperty[] GetCustomProperties(string objectId)
        {
            return Connection.ExecuteRetryable(delegate
            {
                PrepareStoredProcedure("get_custom_properties");
                BindGuidType("@object_id", objectId);
                DatabaseDataReader reader = ExecuteReader();
                List<CustomProperty> output = new List<CustomProperty>();
                
                while (reader.Read())
                {
                    // Rows here belong to the single object passed in, so only name and value are
                    // read and ObjectId is left unset.
                    output.Add(CustomPropertyColumns.Bind(reader));
                }

                if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                return output.ToArray();
            });
        }

        /// <summary>
        /// Gets the custom properties that match the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>All custom properties that match the specified name</returns>
        public CustomProperty[] GetCustomPropertiesByName(string name)
        {
            return Connection.ExecuteRetryable(delegate
            {
                PrepareStoredProcedure("get_custom_properties_by_name");
                // The name is bound through the same name binder used by GetCustomProperty.
                BindNameType("@name", name);
                DatabaseDataReader reader = ExecuteReader();
                List<CustomProperty> output = new List<CustomProperty>();
            
                while (reader.Read())
                {
                    output.Add(CustomPropertyColumnsWithObjectId.BindWithObjectId(reader));
                }

                if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                return output.ToArray();
            });
        }

        /// <summary>
        /// Gets the named custom property.
        /// </summary>
        /// <param name="objectId">The object id</param>
        /// <param name="name">The name</param>
        /// <returns>The custom property</returns>
        public CustomProperty GetCustomProperty(string objectId, string name)
        {
            return Connection.ExecuteRetryable(delegate
            {
                PrepareStoredProcedure("get_custom_property");
                // Object ids are bound as varchar of at most 128 characters, unlike the GUID
                // binding used by the list queries, so non-GUID ids can be looked up here.
                BindString("@object_id", objectId, 128, false, SqlDbType.VarChar);
                BindNameType("@name", name);
                DatabaseDataReader reader = ExecuteReader();
            
                // A missing property is an error here, not a null result; callers that probe for
                // existence must catch CustomPropertyNotFoundException.
                if (!reader.Read())
                    throw new CustomPropertyNotFoundException();

                CustomProperty result = CustomPropertyColumns.Bind(reader);
            
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return result;
            });
        }

        /// <summary>
        /// Updates the specified custom properties.
        /// </summary>
        /// <param name="objectId">The object id</param>
		/// <param name="customPropertyArray">Array with custom properties to put in the database</param>
        public void UpdateCustomProperties(string objectId, CustomProperty[] customPropertyArray)
        {
            Connection.ExecuteRetryable(delegate
            {
                PrepareStoredProcedure("update_custom_properties");
                BindString("@object_id", objectId, 128, false, SqlDbType.VarChar);
                // All properties go to the procedure in one parameter, so the update is a single
                // database call regardless of array length.
                BindCustomProperties("@custom_properties", customPropertyArray);
                ExecuteNonQuery();
            });
		}
		
        /// <summary>
		/// Deletes the specified custom property.
        /// </summary>
        /// <param name="objectId">The object id</param>
        /// <param name="name">The name</param>
        public void DeleteCustomProperties(string objectId, string name)
        {
            Connection.ExecuteRetryable(delegate
            {
                // Despite the plural method name, one named property is deleted per call.
                PrepareStoredProcedure("delete_custom_property");
                BindString("@object_id", objectId, 128, false, SqlDbType.VarChar);
                BindNameType("@name", name);
                ExecuteNonQuery();
            });
		}

        /// <summary>
        /// Private class for binding database columns to custom property data
        /// </summary>
        static class CustomPropertyColumns
        {
            /// <summary>
            /// The value column is read with the flag that permits null, so a stored null value is
            /// passed through, while name must be present.
            /// </summary>
            public static CustomProperty Bind(DatabaseDataReader reader)
            {
                return new CustomProperty
                {
                    Name = Name.GetString(reader),
                    Value = Value.GetString(reader, true)
                };
            }

            static DatabaseColumnBinder Name = new DatabaseColumnBinder("name");
            static DatabaseColumnBinder Value = new DatabaseColumnBinder("value");
        }

        /// <summary>
        /// Helper class for binding database columns to custom property data
        /// </summary>
        static class CustomPropertyColumnsWithObjectId
        {
            public static CustomProperty BindWithObjectId(DatabaseDataReader reader)
            {
                return new CustomProperty
                {
                    Name = Name.GetString(reader),
                    Value = Value.GetString(reader, true),
                    ObjectId = ObjectId.GetString(reader)
                };
            }

            static DatabaseColumnBinder Name = new DatabaseColumnBinder("name");
            static DatabaseColumnBinder Value = new DatabaseColumnBinder("value");
            static DatabaseColumnBinder ObjectId = new DatabaseColumnBinder("object_id");
        }
    }
}
#pragma warning restore 1591 
