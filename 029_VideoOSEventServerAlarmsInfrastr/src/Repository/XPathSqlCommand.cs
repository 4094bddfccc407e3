using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Microsoft.Extensions.Logging;

using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Common.Infrastructure.Repository.Exceptions;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository
{
/// <summary>
/// This object builds up a valid SQL command and can execute the command.
/// </summary>
public class XPathSqlCommand : IDisposable
{
    private readonly ILogger _logger;

    private enum CommandStatus
    {
        Initializing,
        Initialized,
        ResetToDbNull,
        SetValuesInProgress,
        InsertCommandExecuted
    }

    /// <summary>
    /// These builders belong to each instance, so every command keeps its own column and value lists.
    /// </summary>
    private readonly StringBuilder _columns = new StringBuilder();
    private readonly StringBuilder _values = new StringBuilder();
    private readonly StringBuilder _identity = new StringBuilder();

    private string _parentIdName = string.Empty;
    private string _identityParameter = string.Empty;
    private readonly DatabaseCommand _sqlInsertCommand = new DatabaseCommand();
    private readonly DatabaseCommand _sqlPostCommand = new DatabaseCommand();
    private readonly Dictionary<string, DatabaseParameter> _sqlInsertParameters = new Dictionary<string, DatabaseParameter>(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, DatabaseParameter> _sqlPostParameters = new Dictionary<string, DatabaseParameter>(StringComparer.OrdinalIgnoreCase);
    private CommandStatus _commandStatus;
    private bool _postCommandVerified;
    private bool _postCommandIsPrepared;
    private readonly bool _ignoreMissingDatabaseObjects;

    // To get the column lists and values right, the first item will not be prefixed with a comma.
    // This makes it simpler to append sql statements and additional database parameters.
    private bool _isPastFirstColumn;

    /// <param name="logger">Logger instance for diagnostic messages.</param>
    public XPathSqlCommand(ILogger logger)
    {
        _logger = logger;

        _ignoreMissingDatabaseObjects = true; // Backwards compatibility: don't throw exception on unknown columns etc.
        // The builders start empty for this instance.
        _columns.Length = 0;
        _values.Length = 0;
        _identity.Length = 0;
        _isPastFirstColumn = false;
    }

    /// <summary>
    /// This is the name of the stored procedure that will be called that is responsible for updating the event state and keeping a history of the state changes.
    /// </summary>
    public string PostCommandName
    {
        get { return _sqlPostCommand.CommandText; }
        set { _sqlPostCommand.CommandText = value; }
    }

    /// <summary>
    /// Returns true if the insert command has been executed and the identity value has been read from the database.
    /// </summary>
    public bool IsIdentityValid => (_commandStatus == CommandStatus.InsertCommandExecuted) && !String.IsNullOrEmpty(_identityParameter);

    /// <summary>
    /// Controls the SetValue() method behavior on subsequent SetValue() requests.
    /// </summary>
    public bool NodeContentAsText { get; set; }

    /// <summary>
    /// The identity is an auto generated value by the database.
    /// </summary>
    public int Identity
    {
        get
        {
            var returnValue = 0;
            if (IsIdentityValid)
            {
                // The output parameter holds the value written by SCOPE_IDENTITY() during the
                // insert; the cast expects a boxed int.
                returnValue = (int)_sqlInsertParameters[_identityParameter].Value;
            }
            return returnValue;
        }
    }

    /// <summary>
    /// Returns the current fully qualified table name like '[myDatabase].[myOwner].[myTable]'.
    /// </summary>
    public string FullyQualifiedTableName
    {
        get
        {
            // Takes the bracketed table name from the finished insert text, e.g. "INSERT INTO
            // [db].[dbo].[Alarm] (" gives "[db].[dbo].[Alarm]". It returns empty before
            // SetCommandText has run or when the name is not bracketed.
            var match = Regex.Match(_sqlInsertCommand.CommandText, @"INSERT INTO (\[.*\].\[(.*)\]) ", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            if (match.Success)
            {
                return match.Groups[1].ToString();
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Gets the SQL delete command text for the parent identity value. Used for cascading deletes.
    /// </summary>
    public string DeleteCommandText
    {
        get
        {
            if (IsIdentityValid)
            {
                var identityValue = (int)_sqlInsertParameters[_identityParameter].Value;
                // Drops the leading '@' so the parameter name becomes the column name, e.g. "@ID"
                // gives "ID".
                var idColumnName = _identityParameter.Substring(1);
                return "DELETE FROM " + FullyQualifiedTableName + " where " + idColumnName + "=" + identityValue.ToString(CultureInfo.InvariantCulture);
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Executes the post execute command.
    /// </summary>
    /// <param name="connection">An open database connection.</param>
    /// <param name="acExternalEventId">The AC external ID for the event to update (nullable).</param>
    /// <param name="acSystemId">The AC system to use to get the right alarm instance id.</param>
    /// <param name="acEventTypeId">The AC event type to use to get the right alarm instance id.</param>
    /// <param name="acSourceId">The AC source to use to get the right alarm instance id.</param>
    public UpdatedAlarmLine ExecutePostCommand(DatabaseConnection connection, string acExternalEventId, Guid? acSystemId, Guid? acEventTypeId, Guid? acSourceId)
    {
        _sqlPostCommand.Connection = connection;
        UpdatedAlarmLine updatedAlarmLine = null;

        // Until the insert has run with an identity column, there is no root id to pass, so
        // nothing is executed and null is returned.
        if (IsIdentityValid)
        {
            // Is the post sql statement prepared?
            if (_postCommandIsPrepared)
            {
                try
                {
                    // The prepared parameters are reused, so each one is overwritten on every
                    // call, including reset to DBNull, to keep values from the previous alarm from
                    // carrying over.
                    _sqlPostParameters["@RootNode_ID"].Value = (int)_sqlInsertParameters[_identityParameter].Value;

                    if (acExternalEventId == null)
                        _sqlPostParameters["@ACExternalEventId"].Value = DBNull.Value;
                    else
                        _sqlPostParameters["@ACExternalEventId"].Value = acExternalEventId;

                    if (acSystemId.HasValue)
                        _sqlPostParameters["@ACSystemId"].Value = acSystemId.Value;
                    else
                        _sqlPostParameters["@ACSystemId"].Value = DBNull.Value;

                    if (acEventTypeId.HasValue)
                        _sqlPostParameters["@ACEventTypeId"].Value = acEventTypeId.Value;
                    else
                        _sqlPostParameters["@ACEventTypeId"].Value = DBNull.Value;

                    if (acSourceId.HasValue)
                        _sqlPostParameters["@ACSourceId"].Value = acSourceId.Value;
                    else
                        _sqlPostParameters["@ACSourceId"].Value = DBNull.Value;

                    var reader = _sqlPostCommand.ExecuteReader();

                    using (reader)
                    {
                        // If the procedure returns several rows, only the last one read is kept;
                        // no rows leaves the result null.
                        while (reader.Read())
                        {
                            var alarmLine = AlarmHandlerHelper.ReadAlarmLine(reader);
                            updatedAlarmLine = new UpdatedAlarmLine(alarmLine, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including a missing parameter key, is wrapped with the same
                    // message.
                    throw new Exception("Error executing post SQL command.", ex);
                }
            }
            else
            {
                // Create a prepared statement based on the user supplied one
                if (!_postCommandVerified)
                {
                    // With no procedure name, the command is only marked verified, so later calls
                    // do nothing and return null.
                    if (!string.IsNullOrEmpty(_sqlPostCommand.CommandText))
                    {
                        try
                        {
                            _sqlPostCommand.CommandType = CommandType.StoredProcedure;
                            DatabaseParameter dbParam = null;

                            // Add input parameters for post stored procedure with default values
                            dbParam = new DatabaseParameter("@RootNode_ID", SqlDbType.Int)
                            {
                                Direction = ParameterDirection.Input,
                                Value = (int)_sqlInsertParameters[_identityParameter].Value
                            };
                            _sqlPostParameters.Add(dbParam.ParameterName, dbParam);
                            _sqlPostCommand.AddParameter(dbParam);

                            // The 110 is the declared maximum length of the external event id
                            // parameter; longer values will not fit it.
                            dbParam = new DatabaseParameter("@ACExternalEventId", SqlDbType.NVarChar, 110)
                            {
                                Direction = ParameterDirection.Input
                            };
                            _sqlPostParameters.Add(dbParam.ParameterName, dbParam);
                            _sqlPostCommand.AddParameter(dbParam);
                            if (acExternalEventId == null)
                                _sqlPostParameters["@ACExternalEventId"].Value = DBNull.Value;
                            else
                                _sqlPostParameters["@ACExternalEventId"].Value = acExternalEventId;

                            dbParam = new DatabaseParameter("@ACSystemId", SqlDbType.UniqueIdentifier)
                            {
                                Direction = ParameterDirection.Input
                            };
                            _sqlPostParameters.Add(dbParam.ParameterName, dbParam);
                            _sqlPostCommand.AddParameter(dbParam);
                            if (acSystemId.HasValue)
                                _sqlPostParameters["@ACSystemId"].Value = acSystemId.Value;
                            else
                                _sqlPostParameters["@ACSystemId"].Value = DBNull.Value;

                            dbParam = new DatabaseParameter("@ACEventTypeId", SqlDbType.UniqueIdentifier)
                            {
                                Direction = ParameterDirection.Input
                            };
                            _sqlPostParameters.Add(dbParam.ParameterName, dbParam);
                            _sqlPostCommand.AddParameter(dbParam);
                            if (acEventTypeId.HasValue)
                                _sqlPostParameters["@ACEventTypeId"].Value = acEventTypeId.Value;
                            else
                                _sqlPostParameters["@ACEventTypeId"].Value = DBNull.Value;

                            dbParam = new DatabaseParameter("@ACSourceId", SqlDbType.UniqueIdentifier)
                            {
                                Direction = ParameterDirection.Input
                            };
                            _sqlPostParameters.Add(dbParam.ParameterName, dbParam);
                            _sqlPostCommand.AddParameter(dbParam);
                            if (acSourceId.HasValue)
                                _sqlPostParameters["@ACSourceId"].Value = acSourceId.Value;
                            else
                                _sqlPostParameters["@ACSourceId"].Value = DBNull.Value;

                            // Prepare runs only after every parameter has been added, because the
                            // prepared statement fixes the parameter set.
                            _sqlPostCommand.Prepare();
                            _postCommandIsPrepared = true;

                            var reader = _sqlPostCommand.ExecuteReader();

                            using (reader)
                            {
                                while (reader.Read())
                                {
                                    var alarmLine = AlarmHandlerHelper.ReadAlarmLine(reader);
                                    updatedAlarmLine = new UpdatedAlarmLine(alarmLine, false);
                                }
                             }
                        }
                        catch (DatabaseException ex)
                        {
                            throw new Exception("Error executing post SQL command.", ex);
                        }
                    }

                    _postCommandVerified = true;
                }
            }
        }

        return updatedAlarmLine;
    }

    /// <summary>
    /// Utility method that is used to initialize the parameters of a command.
    /// </summary>
    public void SetDbNullValues()
    {
        // Every insert parameter, including the parent id and the identity output, is reset, so
        // columns not set for the next row are inserted as NULL.
        foreach (var dbParameter in _sqlInsertParameters.Values)
        {
            dbParameter.Value = DBNull.Value;
        }

        _commandStatus = CommandStatus.ResetToDbNull;
    }

    /// <summary>
    /// Set the parameters of the command according to the current value.
    /// If a parameter is not defined in the table layout, it will be ignored.
    /// </summary>
    /// <param name="columnName">Must be a valid column in the table layout.</param>
    /// <param name="innerText">Text to be converted to the table layout SqlDbType.</param>
    /// <remarks>The table layout don't have to contain all system defined paramaeters.</remarks>
    public bool SetValue(string columnName, string innerText)
    {
        var parameterName = "@" + columnName;
        // Lookup ignores case because the dictionary uses OrdinalIgnoreCase.
        if (!_sqlInsertParameters.TryGetValue(parameterName, out var dbParameter))
        {
            // An empty value for an unknown column is treated as handled and returns true, so
            // callers see no difference from a real column.
            if (String.IsNullOrEmpty(innerText))
            {
                return true;
            }

            // This is always true in the constructor, so unknown columns return false and the
            // exception below is never reached.
            if (_ignoreMissingDatabaseObjects)
            {
                // The column was not part of the server table layout, continue processing...
                return false;
            }

            throw new Exception(
                "Error in call to XPathSqlCommand::SetValue()" +
                "\r\nTable name is     : " + FullyQualifiedTableName +
                "\r\nColumn name is    : " + columnName +
                "\r\nText to convert is: " + innerText +
                "\r\nError is          : The column does not exist in the table layout. ");
        }

        _commandStatus = CommandStatus.SetValuesInProgress;
        try
        {
            switch (dbParameter.SqlDbType)
            {
                case SqlDbType.NVarChar:
                {
                    dbParameter.Value = innerText;
                    break;
                }
                case SqlDbType.VarChar:
                {
                    dbParameter.Value = innerText;
                    break;
                }
                case SqlDbType.DateTime:
                {
                    // Text is parsed with invariant culture and then converted to UTC. A value
                    // without a zone is taken as local time, e.g. "2020-01-01 12:00" at UTC+1 is
                    // stored as 11:00.
                    dbParameter.Value = Convert.ToDateTime(innerText, CultureInfo.InvariantCulture).ToUniversalTime();
                    break;
                }
                case SqlDbType.Date:
                {
                    dbParameter.Value = Convert.ToDateTime(innerText, CultureInfo.InvariantCulture);
                    break;
                }
                case SqlDbType.TinyInt:
                {
                    // TinyInt columns also accept boolean text; anything else must parse as a byte
                    // in 0..255, or the conversion throws.
                    if (innerText.Equals("true", StringComparison.OrdinalIgnoreCase))
                    {
                        dbParameter.Value = 1;
                    }
                    else if (innerText.Equals("false", StringComparison.OrdinalIgnoreCase))
                    {
                        dbParameter.Value = 0;
                    }
                    else
                    {
                        dbParameter.Value = Convert.ToByte(innerText, CultureInfo.InvariantCulture);
                    }
                    break;
                }
                case SqlDbType.SmallInt:
                {
                    dbParameter.Value = Convert.ToInt16(innerText, CultureInfo.InvariantCulture);
                    break;
                }
                case SqlDbType.Int:
                {
                    dbParameter.Value = Convert.ToInt32(innerText, CultureInfo.InvariantCulture);
                    break;
                }
                case SqlDbType.BigInt:
                {
                    dbParameter.Value = Convert.ToInt64(innerText, CultureInfo.InvariantCulture);
                    break;
                }
                case SqlDbType.Money:
                {
                    dbParameter.Value = Convert.ToDecimal(innerText, CultureInfo.InvariantCulture);
                    break;
                }
                case SqlDbType.VarBinary:
                {
                    try
                    {
                        // Assume an encoded binary char stream and try to decode the byte array.
                        dbParameter.Value = Convert.FromBase64String(innerText);
                    }
                    catch (FormatException)
                    {
                        // Decoding the byte array failed, just store the char value.
                        var encoding = new UTF8Encoding();
                        dbParameter.Value = encoding.GetBytes(innerText);
                    }
                    break;
                }
                case SqlDbType.Float:
                {
                    dbParameter.Value = Convert.ToDouble(innerText, CultureInfo.InvariantCulture);
                    break;
                }
                case SqlDbType.Real:
                {
                    dbParameter.Value = Convert.ToSingle(innerText, CultureInfo.InvariantCulture);
                    break;
                }
                case SqlDbType.Xml:
                {
                    dbParameter.Value = innerText;
                    break;
                }
                default:
                    // Unlisted types such as Bit, UniqueIdentifier or Decimal land here and are
                    // reported through the catch below with the type name.
                    throw new Exception("Unsupported SqlDbType: ");
            }
        }
        catch (Exception ex)
        {
            // The original exception is passed on only as its message text, not as an inner
            // exception.
            throw new Exception(
                "Error in call to XPathSqlCommand::SetValue()" +
                $"\r\nTable name is     : {FullyQualifiedTableName}" +
                $"\r\nColumn name is    : {columnName}" +
                $"\r\nSqlDbType is      : {dbParameter.SqlDbType}" +
                $"\r\nText to convert is: {innerText}" +
                $"\r\nError is          :\r\n{ex.Message}");
        }

        return true;
    }

    /// <summary>
    /// Sets the parent ID.
    /// </summary>
    /// <param name="parentID">The parent ID value.</param>
    public void SetParentID(int parentID)
    {
        if (!string.IsNullOrEmpty(_parentIdName))
        {
            _sqlInsertParameters[_parentIdName].Value = parentID;
        }

        _commandStatus = CommandStatus.SetValuesInProgress;
    }

    public void AddParentIdParameter(string columnName)
    {
        // The parent id must be the first column because it is appended without a leading comma.
        if (_isPastFirstColumn)
        {
            throw new Exception("Parent ID column must be the first one added.");
        }

        var name = "@" + columnName;
        var parameter = new DatabaseParameter(name, SqlDbType.Int)
        {
            SourceColumn = columnName,
            Direction = ParameterDirection.Input
        };
        _sqlInsertCommand.AddParameter(parameter);
        _sqlInsertParameters.Add(name, parameter);
        _columns.Append(columnName);
        _values.Append(name);
        _isPastFirstColumn = true;
        _parentIdName = name;
    }

    /// <summary>
    /// Add a new parameter to the command.
    /// </summary>
    /// <param name="columnName">The column name - a valid column name in the table layout.</param>
    /// <param name="sqlDbType">The database type of the parameter.</param>
    /// <param name="size">The maximum size of string type parameters.</param>
    /// <remarks>The table layout may contain parameters that is not part of our system.</remarks>
    public void AddParameter(string columnName, SqlDbType sqlDbType, int size)
    {
        var parameterName = "@" + columnName;
        var parameter = new DatabaseParameter(parameterName, sqlDbType, size)
        {
            SourceColumn = columnName,
            Direction = ParameterDirection.Input
        };
        _sqlInsertCommand.AddParameter(parameter);
        // Adding the same column twice throws from the dictionary after the parameter was already
        // added to the command.
        _sqlInsertParameters.Add(parameterName, parameter);

        if (_isPastFirstColumn)
        {
            _columns.Append(',');
            _values.Append(',');
        }
        _columns.Append(columnName);
        _values.Append(parameterName);
        _isPastFirstColumn = true;
    }

    /// <summary>
    /// Extend the command with a request to return the inserted rows unique identity.
    /// </summary>
    /// <param name="columnName">The supplied identity column name</param>
    public void AddIdentityOutputParameter(string columnName)
    {
        var parameterName = "@" + columnName;
        var parameter = new DatabaseParameter(parameterName, SqlDbType.Int)
        {
            SourceColumn = columnName,
            Direction = ParameterDirection.Output
        };
        _sqlInsertCommand.AddParameter(parameter);
        _sqlInsertParameters.Add(parameterName, parameter);
        // Produces e.g. " SET @ID = SCOPE_IDENTITY()" after the VALUES list, so the new row id
        // comes back in the output parameter in the same batch.
        _identity.Append(" SET ");
        _identity.Append(parameterName);
        _identity.Append(" = SCOPE_IDENTITY()");
        _identityParameter = parameterName;
    }

    /// <summary>
    /// Finishes the Insert command and makes it ready to be executed.
    /// </summary>
    /// <param name="fullyQualifiedTableName">The name must contain all parts e.g. '[myDB].[myOwner].[myTable]'</param>
    public void SetCommandText(string fullyQualifiedTableName)
    {
        // Calls to AddParentIdParameter, AddParameter and AddIdentityOutputParameter must all come
        // before this, since the builders are read only here. Example: columns
        // "Parent_ID,Name" give "INSERT INTO [t] (Parent_ID,Name ) VALUES (@Parent_ID,@Name) SET
        // @ID = SCOPE_IDENTITY()".
        var commandText = new StringBuilder(128);
        commandText.Append("INSERT INTO ");
        commandText.Append(fullyQualifiedTableName);
        commandText.Append(" (");
        commandText.Append(_columns);
        commandText.Append(" ) VALUES (");
        commandText.Append(_values);
        commandText.Append(')');
        commandText.Append(_identity);
        _sqlInsertCommand.CommandText = commandText.ToString();
        _commandStatus = CommandStatus.Initialized;
    }

    /// <summary>
    /// If no unique row identity was requested a zero is returned.
    /// </summary>
    /// <param name="sqlConnection">An open database connection.</param>
    public int ExecuteInsertCommand(DatabaseConnection sqlConnection)
    {
        _sqlInsertCommand.Connection = sqlConnection;
        var tryExecute = true;
        var executeCount = 0;

        try
        {
            // Prepare the SQL insert command to speed up row by row database inserting.
            _sqlInsertCommand.Prepare();
            while (tryExecute)
            {
                tryExecute = false;
                executeCount++;
                try
                {
                    // Execute native, non-query SQL statement.
                    _sqlInsertCommand.ExecuteNonQuery();
                }
                catch (DatabaseException ex)
                {
                    // 1205 is the deadlock number. The insert is tried at most three times, and
                    // only deadlocks are retried here.
                    if (ex.Number == 1205 && executeCount < 3)
                    {
                        // Try again...
                        tryExecute = true;
                        continue;
                    }

                    if (executeCount >= 3 && ex.Number == 1205)
                    {
                        // Dead locked OK - we've tried 3 times...
                        _logger.LogError("Sql Deadlocked exception retried 3 times without success.");
                        // After the third deadlock, RetryException hands the retry to the caller.
                        throw new RetryException(RetryType.Reparse);
                    }

                    // 8179 and 233 both raise ReinitializeException, so the caller rebuilds the
                    // command instead of reusing this prepared one.
                    if (ex.Number == 8179)
                    {
                        // The prepared sql statement was removed at night because of time out.
                        _logger.LogDebug("Sql prepare statement not found - reinitialize sql statement and retry");
                        throw new ReinitializeException();
                    }

                    if (ex.Number == 233)
                    {
                        _logger.LogDebug("Sql server is not responding  - reinitialize sql statement and retry");
                        throw new ReinitializeException();
                    }

                    // Rethrow
                    throw;
                }
            }
        }
        catch (ReinitializeException)
        {
            // Rethrow to allow outside retry...
            throw;
        }
        catch (RetryException)
        {
            // Rethrow to allow outside retry...
            throw;
        }
        catch (Exception ex)
        {
            var cmdTxt = _sqlInsertCommand.CommandText;
            // Longer names are replaced first so "@ID" does not overwrite part of "@ID_Parent".
            // The rebuilt text is for the error message only. DBNull values print as empty text,
            // not "null".
            foreach (var p in _sqlInsertCommand.Parameters.OrderByDescending(p => p.ParameterName.Length))
            {
                string replaceValue;
                if (p.Value is string)
                {
                    replaceValue = string.Format("'{0}'", p.Value);
                }
                else if (p.Value == null)
                {
                    replaceValue = "null";
                }
                else
                {
                    replaceValue = p.Value.ToString();
                }

                cmdTxt = cmdTxt.Replace(p.ParameterName, replaceValue);
            }
            throw new Exception("Error executing SQL command: '" + cmdTxt + "'.", ex);
        }

        // The status becomes InsertCommandExecuted only on success, which is what IsIdentityValid
        // and the post command depend on.
        _commandStatus = CommandStatus.InsertCommandExecuted;
        var returnValue = 0;
        if (!string.IsNullOrEmpty(_identityParameter))
        {
            returnValue = (int)_sqlInsertParameters[_identityParameter].Value;
        }

        return returnValue;
    }

    public void Dispose()
    {
        _sqlInsertCommand?.Dispose();
        _sqlPostCommand?.Dispose();
        GC.SuppressFinalize(this);
    }
}
}
