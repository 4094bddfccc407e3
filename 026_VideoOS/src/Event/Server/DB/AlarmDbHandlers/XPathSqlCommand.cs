/*
 * Builds one parameterized INSERT for a table, runs it for row after row of values, and can follow
 * each insert with a stored procedure that reads back the updated alarm line. Setup runs in a
 * fixed order: AddParentIdParameter first when the table has a parent column, then AddParameter
 * for each column and AddIdentityOutputParameter for the key, then SetCommandText. SetCommandText
 * turns the accumulated column, value and identity text into the INSERT statement. A row is then
 * filled with SetDbNullValues, SetParentID and SetValue, which converts text to each parameter's
 * type, and written with ExecuteInsertCommand, which retries deadlocks and returns the new
 * identity. A private CommandStatus records how far the current row has got, and only after a
 * successful insert do Identity, DeleteCommandText and ExecutePostCommand act on the new key.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using VideoOS.Event.Server.Alarm.FetchSession;
using VideoOS.Event.Server.Utils.Loggers;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Owns two SqlCommands, one for the insert and one for the post procedure. They are reused
    /// across rows, with only parameter values changing, on whatever connection each Execute call
    /// passes in.
    /// </summary>
    public class XPathSqlCommand
    {
        #region Private fields
        /// <summary>
        /// Set to true by the only constructor. With it set, SetValue returns false for an unknown
        /// column that has non-empty text.
        /// </summary>
        private readonly bool _ignoreMissingDatabaseObjects;
        /// <summary>
        /// Starts as Initializing and is moved forward by SetCommandText, SetDbNullValues,
        /// SetParentID, SetValue and a successful insert.
        /// </summary>
        private CommandStatus _commandStatus;
        /// <summary>
        /// True once AddParentIdParameter has run. SetParentID writes Parameters[0] only when this
        /// is set.
        /// </summary>
        private bool _hasParentID;
        private string _identityParameter = String.Empty;
        /// <summary>
        /// These builders and the flag belong to each instance, so every command keeps its own
        /// column lists.
        /// </summary>
        private StringBuilder _columns = new StringBuilder();
        private StringBuilder _values = new StringBuilder();
        private StringBuilder _identity = new StringBuilder();
        /// <summary>
        /// Becomes true after the first column is added. AddParameter then prefixes a comma, and
        /// AddParentIdParameter refuses to run.
        /// </summary>
        private bool _isPastFirstColumn = false;
        private SqlCommand sqlInsertCommand = new SqlCommand();
        private SqlCommand sqlPostCommand = new SqlCommand();
        private bool _nodeContentAsText;
        /// <summary>
        /// Set after the first post-command attempt that completes, including when no procedure
        /// name was given.
        /// </summary>
        private bool _postCommandVerified;
        /// <summary>
        /// Set once the five post parameters exist and Prepare has run. Later calls only update
        /// parameter values.
        /// </summary>
        private bool _postCommandIsPrepared;
        #endregion Private fields

        #region Public methods
        /// <summary>
        /// Initializes a new instance of the XPathSqlCommand class
        /// </summary>
        public XPathSqlCommand()
        {
            _ignoreMissingDatabaseObjects = true;
            _columns.Length = 0;
            _values.Length = 0;
            _identity.Length = 0;
            _isPastFirstColumn = false;
        }

        /// <summary>
        /// Name of a stored procedure that needs to be executed after executing query.
        /// </summary>
        public string PostCommandName
        {
            // Set this before the first ExecutePostCommand that follows a successful insert. That
            // call checks the name once and, if it is empty, marks the post command verified so it
            // never runs later.
            get { return sqlPostCommand.CommandText; }
            set { sqlPostCommand.CommandText = value; }
        }

        public bool IsIdentityValid
        {
            get
            {
                // True only between a successful ExecuteInsertCommand and the next
                // SetDbNullValues, SetParentID or matching SetValue, since each of those moves the
                // status away from InsertCommandExecuted. An identity parameter must also exist.
                if (_commandStatus == CommandStatus.InsertCommandExecuted
                    && !String.IsNullOrEmpty(_identityParameter))
                    return true;
                else
                    return false;
            }
        }

        public bool NodeContentAsText
        {
            get { return _nodeContentAsText; }
            set { _nodeContentAsText = value; }
        }

        public int Identity
        {
            get
            {
                int identity = 0;
                // Reads the output value that SCOPE_IDENTITY() left in the insert command. Returns
                // 0 whenever IsIdentityValid is false.
                if (IsIdentityValid)
                    identity = (int)sqlInsertCommand.Parameters[_identityParameter].Value;

                return identity;
            }
        }

        public string FullyQualifiedTableName
        {
            get
            {
                // Recovers the table name from the built command text. For "INSERT INTO
                // [Central].[Alarm] (a ) VALUES (@a)", group 1 is "[Central].[Alarm]". A table
                // name without brackets yields an empty string.
                Match match = Regex.Match(sqlInsertCommand.CommandText, "INSERT INTO (\\[.*\\].\\[(.*)\\]) ", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                if (match.Success)
                    return match.Groups[1].ToString();
                else
                    return String.Empty;
            }
        }

        public string DeleteCommandText
        {
            get
            {
                // Example: with identity parameter "@ID" holding 42 after an insert into
                // [Central].[Alarm], the text is "DELETE FROM [Central].[Alarm] where ID=42".
                // Before an insert, or after a reset, it is empty.
                if (IsIdentityValid)
                {
                    int rootNodeID = (int)sqlInsertCommand.Parameters[_identityParameter].Value;
                    string identityColumnName = _identityParameter.Substring(1);
                    return "DELETE FROM " + FullyQualifiedTableName + " where " + identityColumnName + "=" + rootNodeID.ToString(CultureInfo.InvariantCulture);
                }
                else
                    return String.Empty;
            }
        }

        /// <summary>
        /// Executes post command by opening a datareader (i.e. it does not use ExecuteNonQuery ). Returns UpdatedAlarmLine object with updated values from the database.
        /// </summary>
        /// <param name="acExternalEventId"></param>
        /// <param name="acSystemId"></param>
        /// <param name="acEventTypeId"></param>
        /// <param name="acSourceId"></param>
        /// <param name="connection"></param>
        /// <returns>Returns UpdatedAlarmLine object with updated values from the database.</returns>
        public UpdatedAlarmLine ExecutePostCommand(SqlConnection connection, string acExternalEventId, Guid? acSystemId, Guid? acEventTypeId, Guid? acSourceId)
        {
            // Returns null when no insert has succeeded since the last reset, when no post
            // procedure name was set, or when the procedure returns no rows. With several rows,
            // the last row read wins.
            sqlPostCommand.Connection = connection;
            UpdatedAlarmLine updatedAlarmLine = null;

            if (IsIdentityValid)
            {
                if (_postCommandIsPrepared)
                {
                    try
                    {
                        // Later rows reuse the prepared command. @RootNode_ID takes the identity
                        // of the row just inserted, and each null argument becomes DBNull.Value so
                        // the procedure receives SQL NULL.
                        sqlPostCommand.Parameters["@RootNode_ID"].Value = (int)sqlInsertCommand.Parameters[_identityParameter].Value;
                        if (acExternalEventId == null)
                        {
                            sqlPostCommand.Parameters["@ACExternalEventId"].Value = DBNull.Value;
                        }
                        else
                        {
                            sqlPostCommand.Parameters["@ACExternalEventId"].Value = acExternalEventId;
                        }
                        if (acSystemId != null)
                        {
                            sqlPostCommand.Parameters["@ACSystemId"].Value = (Guid)acSystemId;
                        }
                        else
                        {
                            sqlPostCommand.Parameters["@ACSystemId"].Value = DBNull.Value;
                        }
                        if (acEventTypeId != null)
                        {
                            sqlPostCommand.Parameters["@ACEventTypeId"].Value = (Guid)acEventTypeId;
                        }
                        else
                        {
                            sqlPostCommand.Parameters["@ACEventTypeId"].Value = DBNull.Value;
                        }
                        if (acSourceId != null)
                        {
                            sqlPostCommand.Parameters["@ACSourceId"].Value = (Guid)acSourceId;
                        }
                        else
                        {
                            sqlPostCommand.Parameters["@ACSourceId"].Value = DBNull.Value;
                        }
                        using (SqlDataReader reader = sqlPostCommand.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                updatedAlarmLine = new UpdatedAlarmLine(AlarmHandlerHelper.ReadAlarmLine(reader), false);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure on this path, not only a SqlException, is wrapped with the
                        // original as inner exception.
                        throw new Exception("Error executing post SQL command.", e);
                    }
                }
                else if (!_postCommandVerified)
                {
                    // First call after an insert: builds the five input parameters, prepares the
                    // procedure and runs it. With an empty name nothing is built or run.
                    if (!String.IsNullOrEmpty(sqlPostCommand.CommandText))
                    {
                        try
                        {
                            sqlPostCommand.CommandType = CommandType.StoredProcedure;

                            sqlPostCommand.Parameters.Add("@RootNode_ID", SqlDbType.Int);
                            sqlPostCommand.Parameters["@RootNode_ID"].Direction = ParameterDirection.Input;
                            sqlPostCommand.Parameters["@RootNode_ID"].Value = (int)sqlInsertCommand.Parameters[_identityParameter].Value;

                            // The external event id is limited to 110 characters. The other three
                            // AC ids are sent as uniqueidentifier.
                            sqlPostCommand.Parameters.Add("@ACExternalEventId", SqlDbType.NVarChar, 110);
                            sqlPostCommand.Parameters["@ACExternalEventId"].Direction = ParameterDirection.Input;
                            if (acExternalEventId == null)
                            {
                                sqlPostCommand.Parameters["@ACExternalEventId"].Value = DBNull.Value;
                            }
                            else
                            {
                                sqlPostCommand.Parameters["@ACExternalEventId"].Value = acExternalEventId;
                            }

                            sqlPostCommand.Parameters.Add("@ACSystemId", SqlDbType.UniqueIdentifier);
                            sqlPostCommand.Parameters["@ACSystemId"].Direction = ParameterDirection.Input;
                            if (acSystemId != null)
                            {
                                sqlPostCommand.Parameters["@ACSystemId"].Value = (Guid)acSystemId;
                            }
                            else
                            {
                                sqlPostCommand.Parameters["@ACSystemId"].Value = DBNull.Value;
                            }

                            sqlPostCommand.Parameters.Add("@ACEventTypeId", SqlDbType.UniqueIdentifier);
                            sqlPostCommand.Parameters["@ACEventTypeId"].Direction = ParameterDirection.Input;
                            if (acEventTypeId != null)
                            {
                                sqlPostCommand.Parameters["@ACEventTypeId"].Value = (Guid)acEventTypeId;
                            }
                            else
                            {
                                sqlPostCommand.Parameters["@ACEventTypeId"].Value = DBNull.Value;
                            }

                            sqlPostCommand.Parameters.Add("@ACSourceId", SqlDbType.UniqueIdentifier);
                            sqlPostCommand.Parameters["@ACSourceId"].Direction = ParameterDirection.Input;
                            if (acSourceId != null)
                            {
                                sqlPostCommand.Parameters["@ACSourceId"].Value = (Guid)acSourceId;
                            }
                            else
                            {
                                sqlPostCommand.Parameters["@ACSourceId"].Value = DBNull.Value;
                            }

                            // The prepared flag is set before execution, so every later call takes
                            // the value-only branch above.
                            sqlPostCommand.Prepare();
                            _postCommandIsPrepared = true;
                            using (SqlDataReader reader = sqlPostCommand.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    updatedAlarmLine = new UpdatedAlarmLine(AlarmHandlerHelper.ReadAlarmLine(reader), false);
                                }
                            }
                        }
                        catch (SqlException ex)
                        {
                            throw new Exception("Error executing post SQL command.", ex);
                        }
                    }
                    // Reached after a completed first run or when there is no name. Either way
                    // this setup branch is not entered again.
                    _postCommandVerified = true;
                }
            }
            return updatedAlarmLine;
        }

        /// <summary>
        /// Resets all command values to Db Null
        /// </summary>
        public void SetDbNullValues()
        {
            // Every parameter, the identity output included, is cleared, so any column the next
            // row leaves unset is inserted as NULL instead of keeping the previous row's value.
            foreach (SqlParameter parameter in sqlInsertCommand.Parameters)
                parameter.Value = DBNull.Value;

            // Leaving InsertCommandExecuted makes IsIdentityValid false, so Identity and
            // DeleteCommandText stop reporting the previous row.
            _commandStatus = CommandStatus.ResetToDbNull;
        }

        /// <summary>
        /// Sets a given parameter (column) value
        /// </summary>
        /// <param name="columnName">Name of the column (field) for which the value is to be set</param>
        /// <param name="innerText">The values as a string</param>
        /// <returns>Returns false if the column name is missing</returns>
        public bool SetValue(string columnName, string innerText)
        {
            bool retVal = true;
            // Parameters are looked up as "@" plus the lower-cased column name, so a column "Name"
            // is sought as "@name".
            string parameterName = "@" + columnName.ToLowerInvariant();
            int index = sqlInsertCommand.Parameters.IndexOf(parameterName);
            // For an unknown column, empty text returns true because there is nothing to store,
            // while "abc" returns false, given the flag set in the constructor.
            if (index < 0) // Parameter not found
            {
                if (string.IsNullOrEmpty(innerText))
                    return true;

                if (_ignoreMissingDatabaseObjects)
                {
                    return false;
                }
                else
                    throw new Exception("Error in call to XPathSqlCommand::SetValue()\r\nTable name is     : " + FullyQualifiedTableName + "\r\nColumn name is    : " + columnName + "\r\nText to convert is: " + innerText + "\r\nError is          : The column does not exist in the table layout. ");
            }
            _commandStatus = CommandStatus.SetValuesInProgress;
            SqlDbType sqlDbType = SqlDbType.NVarChar;

            try
            {
                // The conversion follows the SqlDbType the parameter was added with, not the
                // content of the text.
                sqlDbType = sqlInsertCommand.Parameters[parameterName].SqlDbType;
                switch (sqlDbType)
                {
                    case SqlDbType.NVarChar:
                        sqlInsertCommand.Parameters[parameterName].Value = innerText;
                        break;

                    case SqlDbType.VarChar:
                        sqlInsertCommand.Parameters[parameterName].Value = innerText;
                        break;

                    case SqlDbType.DateTime: // Translate to UTC
                        // Text is parsed with the invariant culture and then converted to UTC.
                        // Text without an offset parses as unspecified kind, which ToUniversalTime
                        // treats as local time.
                        sqlInsertCommand.Parameters[parameterName].Value = System.Convert.ToDateTime(innerText, CultureInfo.InvariantCulture).ToUniversalTime();
                        break;

                    case SqlDbType.Date:
                        // Date values are stored as parsed, with no UTC conversion.
                        sqlInsertCommand.Parameters[parameterName].Value = System.Convert.ToDateTime(innerText, CultureInfo.InvariantCulture);
                        break;

                    case SqlDbType.TinyInt:
                        // "True" or "FALSE" map to 1 or 0 whatever their case. "7" becomes byte 7,
                        // while "300" overflows a byte and ends up in the catch below.
                        if (innerText.ToLower(CultureInfo.InvariantCulture) == "true")
                        {
                            sqlInsertCommand.Parameters[parameterName].Value = 1;
                        }
                        else if (innerText.ToLower(CultureInfo.InvariantCulture) == "false")
                        {
                            sqlInsertCommand.Parameters[parameterName].Value = 0;
                        }
                        else
                        {
                            sqlInsertCommand.Parameters[parameterName].Value = System.Convert.ToByte(innerText, CultureInfo.InvariantCulture);
                        }
                        break;

                    case SqlDbType.SmallInt:
                        sqlInsertCommand.Parameters[parameterName].Value = System.Convert.ToInt16(innerText, CultureInfo.InvariantCulture);
                        break;

                    case SqlDbType.Int:
                        sqlInsertCommand.Parameters[parameterName].Value = System.Convert.ToInt32(innerText, CultureInfo.InvariantCulture);
                        break;

                    case SqlDbType.BigInt:
                        sqlInsertCommand.Parameters[parameterName].Value = System.Convert.ToInt64(innerText, CultureInfo.InvariantCulture);
                        break;

                    case SqlDbType.Money:
                        sqlInsertCommand.Parameters[parameterName].Value = System.Convert.ToDecimal(innerText, CultureInfo.InvariantCulture);
                        break;

                    case SqlDbType.VarBinary:
                        try
                        {
                            // Valid base64 is decoded. Otherwise the raw text is stored as UTF-8:
                            // "hello" is five characters, not a multiple of four, so
                            // FormatException leads to its five UTF-8 bytes.
                            sqlInsertCommand.Parameters[parameterName].Value = System.Convert.FromBase64String(innerText);
                        }
                        catch (FormatException)
                        {
                            UTF8Encoding encoding = new UTF8Encoding();
                            sqlInsertCommand.Parameters[parameterName].Value = encoding.GetBytes(innerText);
                        }
                        break;

                    case SqlDbType.Float:
                        sqlInsertCommand.Parameters[parameterName].Value = System.Convert.ToDouble(innerText, CultureInfo.InvariantCulture);
                        break;

                    case SqlDbType.Real:
                        sqlInsertCommand.Parameters[parameterName].Value = System.Convert.ToSingle(innerText, CultureInfo.InvariantCulture);
                        break;

                    case SqlDbType.Xml:
                        sqlInsertCommand.Parameters[parameterName].Value = innerText;
                        break;

                    default:
                        // Raised inside the try, so an unsupported type is reported through the
                        // same wrapped message as a failed conversion.
                        throw new Exception("Unsupported SqlDbType: ");
                }
            }
            catch (Exception e)
            {
                // Every conversion failure, such as a FormatException or OverflowException, is
                // rethrown with the table, column, type and text in the message for diagnosis.
                throw new Exception("Error in call to XPathSqlCommand::SetValue()\r\nTable name is     : " + FullyQualifiedTableName + "\r\nColumn name is    : " + columnName
                    + "\r\nSqlDbType is      : " + sqlInsertCommand.Parameters[parameterName].SqlDbType.ToString()
                    + "\r\nText to convert is: " + innerText + "\r\nError is          :\r\n" + e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Sets the value of the column that identifies the root node, this column must be the first in the parameter list.
        /// Bootstraps the state machine in the XPathSqlCommand class.
        /// </summary>
        public void SetParentID(int parentID)
        {
            // Also starts a new row's state even when the table has no parent column, in which
            // case no value is written.
            if (_hasParentID)
                sqlInsertCommand.Parameters[0].Value = parentID;
            _commandStatus = CommandStatus.SetValuesInProgress;
        }

        /// <summary>
        /// Adds a parent id parameter to the command
        /// </summary>
        /// <param name="columnName">Column name in the database</param>
        public void AddParentIdParameter(string columnName)
        {
            // SetParentID writes Parameters[0], so this must be the first parameter added.
            // AddIdentityOutputParameter does not set the guard, so this call must come before it
            // as well.
            if (_isPastFirstColumn)
                throw new Exception("Parent ID column must be the first one added.");

            string sqlName = "@" + columnName;
            sqlInsertCommand.Parameters.Add(sqlName, SqlDbType.Int);
            sqlInsertCommand.Parameters[sqlName].SourceColumn = columnName;
            sqlInsertCommand.Parameters[sqlName].Direction = ParameterDirection.Input;
            _columns.Append(columnName);
            _values.Append(sqlName);
            _isPastFirstColumn = true;
            _hasParentID = true;
        }

        /// <summary>
        /// Adds a given parameter
        /// </summary>
        /// <param name="columnName">Column name in the database</param>
        /// <param name="sqlDbType">type of the Sql database value, derived to the column</param>
        /// <param name="size">size of the Sql database value, columna</param>
        public void AddParameter(string columnName, SqlDbType sqlDbType, int size)
        {
            // Example: after parent column "Parent_ID", AddParameter("Name", ...) extends the
            // lists to "Parent_ID,Name" and "@Parent_ID,@Name". The overload used also sets
            // SourceColumn to the column name.
            string sqlName = "@" + columnName;
            sqlInsertCommand.Parameters.Add(sqlName, sqlDbType, size, columnName);
            sqlInsertCommand.Parameters[sqlName].Direction = ParameterDirection.Input;
            if (_isPastFirstColumn)
            {
                _columns.Append(",");
                _values.Append(",");
            }
            _columns.Append(columnName);
            _values.Append(sqlName);
            _isPastFirstColumn = true;
        }

        public void AddIdentityOutputParameter(string columnName)
        {
            // Adds no column to the INSERT lists. Instead it appends " SET @ID = SCOPE_IDENTITY()"
            // for column "ID", so the same batch copies the new row's identity into this output
            // parameter.
            string sqlName = "@" + columnName;
            sqlInsertCommand.Parameters.Add(sqlName, SqlDbType.Int);
            sqlInsertCommand.Parameters[sqlName].SourceColumn = columnName;
            sqlInsertCommand.Parameters[sqlName].Direction = ParameterDirection.Output;
            _identity.Append(" SET ");
            _identity.Append(sqlName);
            _identity.Append(" = SCOPE_IDENTITY()");
            _identityParameter = sqlName;
        }

        public void SetCommandText(string fullyQualifiedTableName)
        {
            StringBuilder commandText = new StringBuilder(128);
            commandText.Append("INSERT INTO ");
            commandText.Append(fullyQualifiedTableName);
            commandText.Append(" (");
            commandText.Append(_columns.ToString());
            commandText.Append(" ) VALUES (");
            commandText.Append(_values.ToString());
            commandText.Append(")");
            commandText.Append(_identity.ToString());
            sqlInsertCommand.CommandText = commandText.ToString();
            _commandStatus = CommandStatus.Initialized;
        }

        /// <summary>
        /// Runs the insert on the given connection and returns the new identity, or 0 when no
        /// identity parameter exists. Deadlocks are retried in place; other known SQL errors are
        /// turned into ReinitializeException or RetryException for the caller.
        /// </summary>
        public int ExecuteInsertCommand(SqlConnection sqlConnection)
        {
            sqlInsertCommand.Connection = sqlConnection;
            bool once = false;
            int retryCount = 0;
            try
            {
                // Prepare is called on every insert, before the retry loop, using the connection
                // just assigned.
                sqlInsertCommand.Prepare();
                while (!once)
                {
                    once = true;
                    retryCount++;
                    try
                    {
                        sqlInsertCommand.ExecuteNonQuery();
                    }
                    catch (SqlException e)
                    {
                        // Trace: deadlock 1205 on attempt 1 (retryCount 1) and attempt 2
                        // (retryCount 2) loops again. A third 1205 (retryCount 3) throws
                        // RetryException, so the insert runs at most three times.
                        if ((e.Number == 1205) && (retryCount < 3))
                        {
                            //'1205': Your transaction (process ID #??) was deadlocked with another process and has been chosen as the deadlock victim. Rerun your transaction.
                            once = false;
                        }
                        else
                        {
                            if (retryCount >= 3 && e.Number == 1205)
                            {
                                Log.Error("XPathSqlCommand", "Sql Deadlocked exception retryed 3 times without success.");
                                throw new RetryException(RetryType.Instant);
                            }
                            else if (e.Number == 8179)
                            {
                                Log.Debug("XPathSqlCommand", "Sql prepare statement not found - reinitialize sql statement and retry");
                                throw new ReinitializeException();
                            }
                            else if (e.Number == 233)
                            {
                                Log.Debug("XPathSqlCommand", "Sql server is not responding  - reinitialize sql statement and retry");
                                throw new ReinitializeException();
                            }
                            // Any other SQL error is rethrown and then reported by the outer catch
                            // with the expanded command text.
                            throw;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Retry and reinitialize signals pass through unchanged so callers can act on
                // their type.
                if (e is ReinitializeException || e is RetryException)
                    throw;
                string commnadStr = sqlInsertCommand.CommandText;
                // Longest names are replaced first so a short name cannot overwrite the start of a
                // longer one. For example, "@id" is not allowed to turn "@idx" into "'5'x".
                var sortedParameters = sqlInsertCommand.Parameters.Cast<SqlParameter>().OrderByDescending(p => p.ParameterName.Length);
                foreach (var parameter in sortedParameters)
                {
                    string paramStr;
                    if (parameter.Value is string)
                        paramStr = "'" + parameter.Value.ToString() + "'";
                    else if (parameter.Value == null)
                        paramStr = "null";
                    else
                        paramStr = parameter.Value.ToString();
                    commnadStr = commnadStr.Replace(parameter.ParameterName, paramStr);
                }
                throw new Exception("Error executing SQL command: '" + commnadStr + "'.", e);
            }
            // Status changes only after a successful execution, so a failed insert leaves
            // IsIdentityValid false.
            _commandStatus = CommandStatus.InsertCommandExecuted;
            int identity = 0;

            if (!String.IsNullOrEmpty(_identityParameter))
                identity = (int)sqlInsertCommand.Parameters[_identityParameter].Value;

            return identity;
        }

        #endregion Public methods

        #region Enumerations and constants
        /// <summary>
        /// Initializing is the field's default until SetCommandText runs. InsertCommandExecuted is
        /// the only value tested, in IsIdentityValid.
        /// </summary>
        private enum CommandStatus
        {
            Initializing,
            Initialized,
            ResetToDbNull,
            SetValuesInProgress,
            InsertCommandExecuted
        }
        #endregion Enumerations and constants
    }
}
