using System;

using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.Login;
using VideoOS.DatabaseUtility;
using VideoOS.DatabaseUtility.MediaStorage;



namespace VideoOS.Platform.SDK.Export
{
    /// <summary>
    /// The DatabaseSequences class contains the information and methods to retrieved recording and "motion" information.
    /// </summary>
    internal class DatabaseSequences : IDisposable
    {
        /// <summary>
        /// Opens one exported device table lazily and keeps the connection open for timeline and
        /// sequence queries.
        /// </summary>
        private ISystemInfo _systemInfo;

        private IDatabaseMetaData _database;
        private enum State
        {
            Unknown,
            Connected,
            Error,
            Closed
        }
        /// <summary>
        /// Guards _state and _database so that opening, querying and closing never overlap between
        /// threads.
        /// </summary>
        object _connectionLock = new object();
        private State _state;
        private enum Errors
        {
            ConnectionClosed,
            ErrorConnecting
        }

        /// <summary>
        /// Find or create a DatabaseSequences for the given FQID
        /// </summary>
        /// <param name="fqid"></param>
        /// <returns></returns>
        internal static DatabaseSequences FindOrCreate(FQID fqid, ISystemInfo systemInfo)
        {
            // Reuses an existing instance for the same ObjectId, so each device holds one open
            // database per system.
            foreach (IDisposable d in systemInfo.DisposableObjects())
            {
                DatabaseSequences ds = d as DatabaseSequences;
                if (ds != null && ds.FQID.ObjectId == fqid.ObjectId)
                    return ds;
            }
            DatabaseSequences newDS = new DatabaseSequences(fqid, systemInfo);
            // Registering it means the system disposes the connection along with its other
            // disposable objects.
            systemInfo.AddToDisposableObjects(newDS);
            return newDS;
        }

        #region Media types and activity types and storage

        internal Guid Media = new Guid("7ea9b53b-749e-420b-891b-43b238f6144e");
        internal Guid Recording = new Guid("8b742df9-5ba1-49df-ace1-66e54f5dc295");
        internal Guid Motion = new Guid("908d3e34-3510-4372-9e3f-20c53b92490a");
        internal Guid Signature = new Guid("f3f39289-0372-410d-8936-802b1e627567");

        #endregion

        /// <summary>
        /// Create a DatabaseSequences for the given FQID
        /// </summary>
        /// <param name="fqid"></param>
        public DatabaseSequences(FQID fqid, ISystemInfo systemInfo)
        {
            _systemInfo = systemInfo;
            FQID = fqid;
        }

        /// <summary>
        /// The FQID this DatabaseSequences is associated with.
        /// </summary>
        public FQID FQID { get; }

        /// <summary>
        /// Get information about the time that a certain media type is recorded.
        /// </summary>
        /// <param name="mediaType">The media type being queried.</param>
        /// <param name="activityType">The type of activity.</param>
        /// <param name="beginTime">Begin time, given in UTC time.</param>
        /// <param name="resolution">The time resolution for which to divide the result, so big timespans doesn't get returned as a whole. This will be the chunk size of what is returned.</param>
        /// <param name="count">Maximum number of entries to retrieve.</param>
        /// <returns>An array of TimelineResponses.</returns>
        public TimelineResponse[] GetTimeLineInformation(
            MediaType mediaType,
            TimeLineInformationType activityType,
            DateTime beginTime,
            TimeSpan resolution,
            int count)
        {
            lock (_connectionLock)
            {
                try
                {
                    // Closed is final here; every other state that is not Connected triggers
                    // another open attempt on the next call.
                    if (_state == State.Closed)
                        throw new DRARIVELException(Errors.ConnectionClosed.ToString());
                    if (_state != State.Connected)
                    {
                        InternalOpenConnection();
                    }
                    if (_state != State.Connected)
                        throw new DRARIVELException(Errors.ErrorConnecting.ToString());


                    TimelineResponse[] result = 
                        _database.GetTimeLineInformation(mediaType, activityType, beginTime, resolution, count );
                    return result;
                }
                catch (Exception)
                {
                    EnvironmentManager.Instance.Log(true, "DatabaseSequences", string.Format("Error in GetTimeLineInformation. MediaType {0}, ActivityType {1}, BeginTime {2}, Resolution {3}, Count {4}",
                        mediaType.ToString(),
                        activityType.ToString(),
                        beginTime.ToString("yyyy-MM-ddTHH:mm:ss.fffffff", System.Globalization.CultureInfo.InvariantCulture),
                        resolution.ToString(),
                        count.ToString(System.Globalization.CultureInfo.InvariantCulture)));

                    // On any failure the connection is dropped and marked Error so the next call
                    // opens it again.
                    _state = State.Error;
                    InternalCloseConnection();
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns a list of SequencesResponse records.
        /// </summary>
        /// <returns>A list of SequencesResponse records.</returns>
        public SequencesResponse[] SequencesGetAroundWithSpan(
            SequenceType sequenceType,
            DateTime centerTime,
            TimeSpan maxTimeBefore, int maxCountBefore,
            TimeSpan maxTimeAfter, int maxCountAfter)
        {
            lock (_connectionLock)
            {
                try
                {
                    if (_state == State.Closed)
                        throw new DRARIVELException(Errors.ConnectionClosed.ToString());
                    if (_state != State.Connected)
                    {
                        InternalOpenConnection();
                    }
                    if (_state != State.Connected)
                        throw new DRARIVELException(Errors.ErrorConnecting.ToString());

                    SequencesResponse[] result = 
                        _database.SequencesGetAroundWithSpan(sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);

                    return result;
                }
                catch (Exception)
                {
                    EnvironmentManager.Instance.Log(true, "DatabaseSequences", string.Format("Error in SequencesGetAroundWithSpan. SequenceType {0}, CenterTime {1}, MaxTimeBefore {2}, MaxCountBefore {3}, MaxTimeAfter {4}, MaxCountAfter {5}",
                        sequenceType.ToString(),
                        centerTime.ToString("yyyy-MM-ddTHH:mm:ss.fffffff", System.Globalization.CultureInfo.InvariantCulture),
                        maxTimeBefore.ToString(),
                        maxCountBefore.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        maxTimeAfter.ToString(),
                        maxCountAfter.ToString(System.Globalization.CultureInfo.InvariantCulture)));

                    _state = State.Error;
                    InternalCloseConnection();
                    throw;
                }
            }
        }

        private void InternalOpenConnection()
        {
            // Releases any earlier database before a new one is created, so no two databases stay
            // open at once.
            InternalCloseConnection();

            if (_systemInfo.IsConnected)
            {
                if (FQID.ServerId.ServerType == "PQZ")
                {
                    // Opening the PQZ as a "server" directly results in the below exception.
                    throw new NotSupportedDRARIVELException("Attempting to open unsupported export format.");
                }
                else
                {
                    IDeviceInFile deviceInFile = _systemInfo.GetDevice(FQID) as IDeviceInFile;
                    // Falls back to the server hostname as the bank location when the device does
                    // not give its own database path.
                    string basePath = FQID.ServerId.ServerHostname;
                    if (deviceInFile != null && !String.IsNullOrEmpty(deviceInFile.DatabasePath))
                    {
                        basePath = deviceInFile.DatabasePath;
                    }
                    using (BankInfo bank = new BankInfo(basePath))
                    {
                        // Tries the device guid, then its ObjectIdString, then the literal "{0}"
                        // table name.
                        TableInfo table = FindTable(bank, FQID.ObjectId.ToString());
                        if (table == null)
                            table = FindTable(bank, FQID.ObjectIdString);
                        if (table == null)
                        {
                            table = FindTable(bank, "{0}");
                            if (table != null)
                            {
                                // Changes the shared FQID so later lookups use the "{0}" name that
                                // matched.
                                FQID.ObjectIdString = "{0}";
                            }
                        }
                        // Available above: what bank (table.Path) -> storage location, and what tables are available (table.Name)
                        if ( table != null )
                        {
                            string password = string.Empty;
                            if ( bank.Encrypted )
                            {
                                // An encrypted bank is opened with the password from the cached
                                // login settings; without cached settings the password stays
                                // empty.
                                LoginSettings ls = LoginSettingsCache.GetLoginSettings( FQID );
                                if ( ls != null )
                                    password = ls.NetworkCredential.Password;
                            }
                            _database = new MediaStorageDatabase( new TableInfo[] { table }, true, password);
                        }
                    }

                    if (_database != null)
                    {
                        bool open = _database.Open();
                        // A failed Open leaves _database set but marks the state Error, so the
                        // next call closes it and retries.
                        _state = open ? State.Connected : State.Error;
                    }
                    else
                        _state = State.Error;

                    return;
                }
            }
            else
            {
                _state = State.Error;
            }
        }

        /// <summary>
        /// Closes the DatabaseSequences instance.
        /// </summary>
        public void Dispose()
        {
            InternalCloseConnection();
        }

        private void InternalCloseConnection()
        {
            if (_database != null && _database.IsOpen())
                _database.Close();

            _database = null;
        }

        private static TableInfo FindTable(BankInfo bank, string tableName)
        {
            // Searches live tables and their archive tables, but always returns the live table for
            // the matching device.
            foreach (TableInfo mainTable in bank.ArchiveMap.Keys)
            {
                if (mainTable.Name == tableName)
                {
                    // if live table has the required object table name, return that result directly.
                    return mainTable;
                }
                else
                {
                    foreach (TableInfo archiveTable in bank.ArchiveMap[mainTable])
                    {
                        if (archiveTable.Name == tableName)
                        {
                            // If any archive table has the required object table name, return the *live* table for that device.
                            return mainTable;
                        }
                    }
                }
            }
            return null;
        }
    }
}
