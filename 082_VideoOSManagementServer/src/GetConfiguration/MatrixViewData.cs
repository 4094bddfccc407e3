/*
 * Loads matrix configuration records from the database. QueryMatrixViews opens a
 * MatrixViewDataComponent on the request's connection string and runs query_matrix_views.
 * MatrixViewDataColumns then turns each row into a MatrixViewData that carries the address, port,
 * password and matrix type. The using block disposes the component after the array is returned.
 */
using System;
using System.Data.SqlClient;
using VideoOS.Management.Common;
using System.Collections.Generic;
using IdentityAccessor = VideoOS.Management.Server.IdentityAccessor;
using VideoOS.Management.Server.GetConfiguration.Security;
using VideoOS.Management.Server.Security;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Management.Server.GetConfiguration
{
    /// <summary>
    /// Matrix view
    /// </summary>
    internal sealed class MatrixViewData
    {
        public String Id { get; private set; }
        public String Name { get; private set; }
        public String Description { get; private set; }
        public String Address { get; private set; }
        public Int32 Port { get; private set; }
        public String Password { get; private set; }
        public DateTime LastModified { get; private set; }
        /// <summary>
        /// The type is stored as a byte column and cast to the MatrixType enum when bound.
        /// </summary>
        public VideoOS.Common.Integration.Configuration.MatrixType Type { get; private set; }

        #region Query methods

        /// <summary>
        /// Each call opens its own component and reads the procedure afresh; no results are kept
        /// between calls.
        /// </summary>
        internal static MatrixViewData[] QueryMatrixViews(IGeminiRequestContext requestContext)
        {
            using (MatrixViewDataComponent component = new MatrixViewDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryMatrixViews();
            }
        }

        #endregion

        #region Workflow access methods

        private sealed class MatrixViewDataComponent : VmoResourceComponent
        {
            internal MatrixViewDataComponent(string connectionString)
                : base(connectionString)
            {
            }

            /// <summary>
            /// All rows of the one expected result set become elements, in reader order. An empty
            /// result gives an empty array, and an additional result set throws
            /// DatabaseConfigExtraRowsException.
            /// </summary>
            internal MatrixViewData[] QueryMatrixViews()
            {
                this.PrepareStoredProcedure("query_matrix_views");

                SqlDataReader reader = this.ExecuteReader();

                List<MatrixViewData> list = new List<MatrixViewData>();
                while (reader.Read())
                {
                    list.Add(MatrixViewDataColumns.Bind(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return list.ToArray();
            }

            #region Generic Data Bind Methods

            private static class MatrixViewDataColumns
            {
                private static SqlColumnBinder ID = new SqlColumnBinder("IDMatrix");
                private static SqlColumnBinder Name = new SqlColumnBinder("Name");
                private static SqlColumnBinder Description = new SqlColumnBinder("Description");
                private static SqlColumnBinder Address = new SqlColumnBinder("Address");
                private static SqlColumnBinder Port = new SqlColumnBinder("Port");
                private static SqlColumnBinder Password = new SqlColumnBinder("Password");
                private static SqlColumnBinder Type = new SqlColumnBinder("Type");
                private static SqlColumnBinder LastUpdated = new SqlColumnBinder("LastUpdated");

                internal static MatrixViewData Bind(SqlDataReader reader)
                {
                    // Description and Password are read with the extra true argument, unlike the
                    // other string columns. Port must come from an int column.
                    MatrixViewData item = new MatrixViewData
                    {
                        Id = ID.GetString(reader),
                        Name = Name.GetString(reader),
                        Description = Description.GetString(reader, true),
                        Address = Address.GetString(reader),
                        Port = Port.GetInt32(reader),
                        Password = Password.GetString(reader, true),
                    };
                    // The byte is cast straight to MatrixType. C# enum casts do not check the
                    // value, so a byte with no matching member still produces a MatrixType without
                    // error.
                    Byte byteValue = Type.GetByte(reader);
                    item.Type = (MatrixType)byteValue;
                    // LastModified is filled from the column LastUpdated, not from a LastModified
                    // column as in the other configuration queries.
                    item.LastModified = LastUpdated.GetDateTime(reader);

                    return item;
                }
            }
            #endregion
        }

        #endregion
    }
}
