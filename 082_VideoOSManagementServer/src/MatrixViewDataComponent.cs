/*
 * Reads, creates, updates and deletes matrix records through stored procedures, turning result
 * rows into MatrixViewData objects. Each public method hands a lambda to
 * Connection.ExecuteRetryable, and inside it follows the same order: prepare the named procedure,
 * bind its parameters, then execute. Read methods map rows through the nested
 * MatrixViewDataColumns, so each read procedure here must return the seven columns that class
 * names. A second result set from a read is treated as an error.
 */
using System.Collections.Generic;
using System.Data;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal sealed class MatrixViewDataComponent : GeminiResourceComponent, IMatrixViewDataComponent
    {
        /// <summary>
        /// Query matrixviews
        /// </summary>
        public IEnumerable<MatrixViewData> QueryMatrixViews()
        {
            // The procedure is prepared inside the lambda, so if ExecuteRetryable runs the lambda
            // more than once, each run starts again from PrepareStoredProcedure instead of reusing
            // earlier state.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_matrix_views");
                var reader = ExecuteReader();
                var result = new List<MatrixViewData>();

                while (reader.Read())
                {
                    result.Add(MatrixViewDataColumns.Bind(reader));
                }

                // Only one result set is expected; if the procedure returns another,
                // DatabaseConfigExtraRowsException is thrown instead of returning the list.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result;
            });
        }

        /// <summary>
        /// Query matrixview by id
        /// </summary>
        public MatrixViewData QueryMatrix(string id)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_matrix_by_id");
                // The id is bound with BindUniqueIdentifier here, while update, create and delete
                // bind the same parameter with BindGuidType.
                BindUniqueIdentifier("@IDMatrix", id);
                var reader = ExecuteReader();
                // No row means the matrix was not found, and null is returned instead of an
                // exception, so callers must check for null.
                if (!reader.Read())
                {
                    return null;
                }

                // Only the first row is bound; NextResult below moves past any further rows of
                // this set without reading them and throws only on a second result set.
                var result = MatrixViewDataColumns.Bind(reader);

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result;
            });
        }

        /// <summary>
        /// Update the given matrix in the database.
        /// </summary>
        public void UpdateMatrix(MatrixViewData matrix)
        {
            Connection.ExecuteRetryable(() =>
            {

                PrepareStoredProcedure("update_matrix");
                BindGuidType("@IDMatrix", matrix.Id);
                BindNameType("@name", matrix.Name);
                BindDescription("@description", matrix.Description);
                // The address is bound with a length of 256 and SqlDbType.Text, exactly as
                // CreateMatrix binds it, so both methods send the same parameter set.
                BindString("@address", matrix.Address, 256, false, SqlDbType.Text);
                BindInt("@port", matrix.Port);
                BindPasswordType("@password", matrix.Password);
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Create the given matrix in the database.
        /// </summary>
        public void CreateMatrix(MatrixViewData matrix)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("create_matrix");
                BindGuidType("@IDMatrix", matrix.Id);
                BindNameType("@name", matrix.Name);
                BindDescription("@description", matrix.Description);
                BindString("@address", matrix.Address, 256, false, SqlDbType.Text);
                BindInt("@port", matrix.Port);
                BindPasswordType("@password", matrix.Password);
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Delete the specified matrix, if it exists
        /// </summary>
        public void DeleteMatrix(string id)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_matrix");
                // This method reads no result, so a delete that matched a row and one that matched
                // nothing look the same to the caller.
                BindGuidType("@IDMatrix", id);
                ExecuteNonQuery();
            });
        }


        /// <summary>
        /// This class defines the columns that will be selected from the database 
        /// and the logic used to convert them into C# types.
        /// </summary>
        private static class MatrixViewDataColumns
        {
            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("IDMatrix");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder Address = new DatabaseColumnBinder("Address");
            private static DatabaseColumnBinder Port = new DatabaseColumnBinder("Port");
            private static DatabaseColumnBinder Password = new DatabaseColumnBinder("Password");
            private static DatabaseColumnBinder LastUpdated = new DatabaseColumnBinder("LastUpdated");

            /// <summary>
            /// Description and Password pass true as a second argument to GetString, unlike Name
            /// and Address; the LastUpdated column fills the LastModified property.
            /// </summary>
            internal static MatrixViewData Bind(DatabaseDataReader reader)
            {
                return new MatrixViewData
                {
                    Id = ID.GetString(reader),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader, true),
                    Address = Address.GetString(reader),
                    Port = Port.GetInt32(reader),
                    Password = Password.GetString(reader, true),  
                    LastModified = LastUpdated.GetDateTime(reader),
                };
            }
        }
    }

}
