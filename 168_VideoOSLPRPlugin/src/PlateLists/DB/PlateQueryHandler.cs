/*
 * Runs the license-plate stored procedures in the LPR schema, using connections supplied by
 * DatabaseManager. The three write methods pack the plate strings into one XML string of Plate
 * elements inside a Plates root. They pass that string as a single parameter together with the
 * list id, so one call handles any number of plates. The count method passes a search filter
 * instead of XML. Each method opens its own connection, checks its state, runs one procedure and
 * returns that procedure's integer output parameter; no state is kept between calls, and
 * SqlException is logged and rethrown as DbHandlerException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Security;
using System.Text;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.PlateLists.DB
{
    /// <summary>
    /// Query handler for the License plates
    /// </summary>
    public static class PlateQueryHandler
    {
        #region Public methods

        /// <summary>
        /// Adds one or more license plates to the database
        /// </summary>
        /// <param name="id"></param>
        /// <param name="plates"></param>
        /// <returns></returns>
        public static int AddLicensePlates(Guid id, string[] plates)
        {
            try
            {
                // The XML is built by plain string appends. For plates {"AB1","CD2"} the result is
                // <Plates><Plate>AB1</Plate><Plate>CD2</Plate></Plates>. An empty array still
                // yields the bare root <Plates></Plates>, and the procedure is still called with
                // it.
                StringBuilder xmlBuilder = new StringBuilder("<Plates>");

                // A null plates array fails here before any connection is opened. That exception
                // is not a SqlException, so it leaves the method without being logged.
                foreach (string plate in plates)
                {
                    xmlBuilder.Append("<Plate>");
                    // Escape turns XML-special characters into entities, so a plate such as A<B
                    // becomes A&lt;B and cannot break the document structure.
                    xmlBuilder.Append(SecurityElement.Escape(plate));
                    xmlBuilder.Append("</Plate>");
                }

                xmlBuilder.Append("</Plates>");

                // The using block closes the connection on every exit path, including the return
                // inside the command block and the exceptions thrown below.
                using (SqlConnection cn = DatabaseManager.GetConnection())
                {
                    cn.Open();

                    // The state is checked only after Open has returned. A DbHandlerException
                    // thrown here is not a SqlException, so the catch below does not log it a
                    // second time.
                    if (cn.State == ConnectionState.Broken || cn.State == ConnectionState.Closed)
                    {
                        EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.AddLicensePlates", String.Format(CultureInfo.InvariantCulture, "Failed to add License plates. Sql connection failed to open"));
                        throw new DbHandlerException("Failed to add License plates. Sql connection failed to open");
                    }
                    using (SqlCommand cmd = new SqlCommand("[LPR].[AddPlates]", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // A size of -1 on the NVarChar parameter makes it nvarchar(max), so the
                        // XML for a large batch of plates is not cut to a fixed length.
                        SqlParameter[] pars =  new []
                                                    {
                                                        new SqlParameter("@listId", SqlDbType.UniqueIdentifier),
                                                        new SqlParameter("@plates", SqlDbType.NVarChar, -1),
                                                        new SqlParameter("@inserted", SqlDbType.Int)
                                                    };
                        pars[0].Value = id;
                        pars[1].Value = xmlBuilder.ToString();
                        // The third parameter is output only; its value is read back from the
                        // procedure after execution instead of being sent to it.
                        pars[2].Direction = ParameterDirection.Output;

                        cmd.Parameters.AddRange(pars);
                        cmd.ExecuteNonQuery();

                        // The cast requires the procedure to have set @inserted to an integer by
                        // the time ExecuteNonQuery returns.
                        return (int)pars[2].Value;
                    }
                }
            }
            catch (SqlException ex)
            {
                // Only SqlException is translated here; the message is logged as an error before a
                // DbHandlerException is thrown to the caller.
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.AddLicensePlates", String.Format(CultureInfo.InvariantCulture, "Failed to add License plates. Exception: {0}", ex.Message));
                throw new DbHandlerException("Failed to add License plates. Sql connection failed to open");
            }
        }

        /// <summary>
        /// Remove one or more license plates from the database
        /// </summary>
        /// <param name="id"></param>
        /// <param name="plates"></param>
        /// <returns></returns>
        public static int DeleteLicensePlates(Guid id, string[] plates)
        {
            try
            {
                // Same XML shape as in AddLicensePlates. Here it lists the plates to remove from
                // the list identified by id.
                StringBuilder xmlBuilder = new StringBuilder("<Plates>");

                foreach (string plate in plates)
                {
                    xmlBuilder.Append("<Plate>");
                    xmlBuilder.Append(SecurityElement.Escape(plate));
                    xmlBuilder.Append("</Plate>");
                }

                xmlBuilder.Append("</Plates>");

                using (SqlConnection cn = DatabaseManager.GetConnection())
                {
                    cn.Open();

                    // Same post-Open state check as in the other methods; the DbHandlerException
                    // thrown here bypasses the SqlException catch.
                    if (cn.State == ConnectionState.Broken || cn.State == ConnectionState.Closed)
                    {
                        EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.DeleteLicensePlates", String.Format(CultureInfo.InvariantCulture, "Failed to delete License plates. Sql connection failed to open"));
                        throw new DbHandlerException("Failed to delete License plates. Sql connection failed to open");
                    }
                    using (SqlCommand cmd = new SqlCommand("[LPR].[DeletePlates]", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        SqlParameter[] pars =  new []
                                                    {
                                                        new SqlParameter("@listId", SqlDbType.UniqueIdentifier),
                                                        new SqlParameter("@plates", SqlDbType.NVarChar, -1),
                                                        new SqlParameter("@deleted", SqlDbType.Int)
                                                    };
                        pars[0].Value = id;
                        pars[1].Value = xmlBuilder.ToString();
                        pars[2].Direction = ParameterDirection.Output;

                        cmd.Parameters.AddRange(pars);
                        // The procedure runs on the open connection. The returned row count is
                        // ignored; the result comes only from the output parameter.
                        cmd.ExecuteNonQuery();

                        // Returns the @deleted output written by the procedure; the cast needs it
                        // to be an integer.
                        return (int)pars[2].Value;
                    }
                }
            }
            catch (SqlException ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.DeleteLicensePlate", String.Format(CultureInfo.InvariantCulture, "Failed to delete License plate list. Exception: {0}", ex.Message));
                // Unlike AddLicensePlates, this path keeps the SqlException as the inner
                // exception, so callers can inspect the original cause.
                throw new DbHandlerException("Failed to delete License plates.", ex);
            }
        }

        /// <summary>
        /// Adds one or more wildcard license plates to the database
        /// </summary>
        /// <param name="listId"></param>
        /// <param name="plates"></param>
        /// <returns></returns>
        public static int AddWildcardLicensePlates(Guid listId, string[] plates)
        {
            try
            {
                // Wildcard plates are encoded exactly like plain plates; only the procedure name
                // differs. Any wildcard characters therefore reach the database unchanged apart
                // from XML escaping.
                StringBuilder xmlBuilder = new StringBuilder("<Plates>");

                foreach (string plate in plates)
                {
                    xmlBuilder.Append("<Plate>");
                    xmlBuilder.Append(SecurityElement.Escape(plate));
                    xmlBuilder.Append("</Plate>");
                }

                xmlBuilder.Append("</Plates>");

                using (SqlConnection cn = DatabaseManager.GetConnection())
                {
                    cn.Open();

                    if (cn.State == ConnectionState.Broken || cn.State == ConnectionState.Closed)
                    {
                        EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.AddWildcardLicensePlates", String.Format(CultureInfo.InvariantCulture, "Failed to add License plates. Sql connection failed to open"));
                        throw new DbHandlerException("Failed to add License plates. Sql connection failed to open");
                    }
                    // The procedure receives the same three parameters as [LPR].[AddPlates]: list
                    // id, plate XML and an output count.
                    using (SqlCommand cmd = new SqlCommand("[LPR].[AddWildcardPlates]", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        SqlParameter[] pars =  new []
                                                    {
                                                        new SqlParameter("@listId", SqlDbType.UniqueIdentifier),
                                                        new SqlParameter("@plates", SqlDbType.NVarChar, -1),
                                                        new SqlParameter("@inserted", SqlDbType.Int)
                                                    };
                        pars[0].Value = listId;
                        pars[1].Value = xmlBuilder.ToString();
                        pars[2].Direction = ParameterDirection.Output;

                        cmd.Parameters.AddRange(pars);
                        cmd.ExecuteNonQuery();

                        return (int)pars[2].Value;
                    }
                }
            }
            catch (SqlException ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.AddWildcardLicensePlates", String.Format(CultureInfo.InvariantCulture, "Failed to add License plates. Exception: {0}", ex.Message));
                throw new DbHandlerException("Failed to add License plates. Sql exception.", ex);
            }
        }

        /// <summary>
        /// Gets the number of license plates in a list that match the search filter
        /// </summary>
        /// <param name="listId"></param>
        /// <param name="searchFilter"></param>
        /// <returns></returns>
        public static int GetLicensePlateCount(Guid listId, string searchFilter)
        {
            try
            {
                // No XML is built here; the filter string goes straight into a parameter.
                using (SqlConnection cn = DatabaseManager.GetConnection())
                {                    
                    cn.Open();

                    if (cn.State == ConnectionState.Broken || cn.State == ConnectionState.Closed)
                    {
                        EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.GetLicensePlateCount", String.Format(CultureInfo.InvariantCulture, "Failed to get License plate count. Sql connection failed to open"));
                        throw new DbHandlerException("Failed to get License plate count. Sql connection failed to open");
                    }

                    using (SqlCommand cmd = new SqlCommand("[LPR].[GetLicensePlateCount]", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // The filter parameter is declared with a size of 50 characters, unlike
                        // the unlimited plate XML parameters in the write methods.
                        SqlParameter[] pars = new[]
                                                    {
                                                        new SqlParameter("@listId", SqlDbType.UniqueIdentifier),
                                                        new SqlParameter("@filter", SqlDbType.NVarChar, 50),
                                                        new SqlParameter("@count", SqlDbType.Int),
                                                    };
                        pars[0].Value = listId;
                        // An empty or null search filter is replaced by null rather than sent as
                        // an empty string. So "" and null behave the same for the caller.
                        pars[1].Value = string.IsNullOrEmpty(searchFilter) ? null : searchFilter;
                        pars[2].Direction = ParameterDirection.Output;

                        cmd.Parameters.AddRange(pars);
                        cmd.ExecuteNonQuery();

                        // Returns the @count output set by the procedure for the given list and
                        // filter.
                        return (int)pars[2].Value;
                    }
                }
            }
            catch (SqlException ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.GetLicensePlateCount", String.Format(CultureInfo.InvariantCulture, "Failed to get License plate count. Exception: {0}", ex.Message));
                throw new DbHandlerException("Failed to get License plate count. Sql exception.", ex);
            }
        }
        #endregion

    }
}
