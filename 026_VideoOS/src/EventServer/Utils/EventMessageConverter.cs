using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Utils
{
    /// <summary>
    /// Static class for converting between internal and external representation of EventMessage GUIDs
    /// </summary>
    public static class EventMessageConverter
    {
        /// <summary>
        /// Keys are exact and case-sensitive, and the audio ids have no string here, so they always
        /// convert to Guid.Empty.
        /// </summary>
        static Dictionary<string, Guid> _builtInEventStrings = new Dictionary<string, Guid>()
        {
            { "Disabled", EventMessageIds.Disabled },
            { "Enabled", EventMessageIds.Enabled },

            { "Not Responding", EventMessageIds.NotResponding },
            { "Responding", EventMessageIds.Responding },

            { "Motion Detected", EventMessageIds.MotionDetected },
            { "Motion Stopped", EventMessageIds.MotionEnd },

            { "External Event", EventMessageIds.ExternalEvent },

            { "Output Activated", EventMessageIds.OutputActivated },
            { "Output Deactivated", EventMessageIds.OutputDeactivated },

            { "Running Out of Disk Space", EventMessageIds.RunningOutOfDiskSpace },
            { "Archive Failure", EventMessageIds.ArchiveFailure },

            { "Server Not Responding", EventMessageIds.ServerNotResponding },
            { "Server Responding", EventMessageIds.ServerResponding },

            { "Database being repaired", EventMessageIds.DatabaseBeingRepaired },

            { "Archive Failure: Disk Unavailable", EventMessageIds.ArchiveFailureDiskUnavailable },
            { "Archive Disk Available", EventMessageIds.ArchiveDiskAvailable },

            { "Settings Changed", EventMessageIds.SettingsChanged },
            { "Settings Changed Error", EventMessageIds.SettingsChangedError },

            { "Input Activated", EventMessageIds.InputActivated },
            { "Input Deactivated", EventMessageIds.InputDeactivated },

            { "Recording Storage Failure: Disk Unavailable", EventMessageIds.DatabaseDiskUnavailable },
            { "Recording Storage Disk Available", EventMessageIds.DatabaseDiskAvailable },

            { "Scheduled password change started", EventMessageIds.ScheduledPasswordChangeStarted },
            { "Scheduled password change completed successfully", EventMessageIds.ScheduledPasswordChangeCompletedSuccessfully },
            { "Scheduled password change completed with errors", EventMessageIds.ScheduledPasswordChangeCompletedWithErrors },
        };
        /// <summary>
        /// Convert from external string value for predefined EventMessageIds to its corresponding GUID
        /// </summary>
        /// <param name="triggeringEvent">String or GUID</param>
        /// <returns>The corresponding GUID if the input string is a known EventMessageId string. If no match then Guid.Empty is returned.</returns>
        public static Guid ConvertToMessageId(string triggeringEvent)
        {
            Guid messageId;
            // A null triggeringEvent makes TryGetValue throw ArgumentNullException.
            if (_builtInEventStrings.TryGetValue(triggeringEvent, out messageId ))
            {
                return messageId;
            }
            return Guid.Empty;
        }
    }

    /// <summary>
    /// Static class that contains the Guids used internally for events.
    /// This should not be used by plugins and is for internal use only.
    /// There are places where strings (the external representation) are used. Grep for EventMessageConverter to find out.
    /// </summary>
    public static class EventMessageIds
    {
#pragma warning disable 1591
        public static readonly Guid Disabled = new Guid("2F593DC6-FFA3-4DCB-8269-E5DAEB1D8AE3");
        public static readonly Guid Enabled = new Guid("0A51EF93-444C-492E-B4E3-6D6995E1AFD2");
        public static readonly Guid NotResponding = new Guid("43D059EC-3DB2-4ABC-8E5C-D7530793BF89");
        public static readonly Guid Responding = new Guid("AE192B19-C59C-4DE2-AFEC-E9B36E63BE08");
        public static readonly Guid MotionDetected = new Guid("0245BAFD-91F3-4845-AF29-8FC3461FA037");
        public static readonly Guid MotionEnd = new Guid("78E13AD7-623B-47F4-BACF-809F3E2E79FF");
        public static readonly Guid OutputActivated = new Guid("1E7AC881-0873-444B-94FF-8C6AAF5AFA12");
        public static readonly Guid OutputDeactivated = new Guid("9A8FF1B1-1CF0-4BB8-8AD2-16FE11761406");
        public static readonly Guid RunningOutOfDiskSpace = new Guid("ECD869C0-E1D4-4309-918A-5B94634920D9");
        public static readonly Guid ArchiveFailure = new Guid("4CB9B2DE-1AE1-47D7-A247-3DD471AB08F2");
        public static readonly Guid ServerNotResponding = new Guid("DD636680-CE65-4116-9973-F071B32FDF4A");
        public static readonly Guid ServerResponding = new Guid("3064D048-644A-49E1-B227-18E921251848");
        public static readonly Guid DatabaseBeingRepaired = new Guid("68990027-C402-4013-8ED3-80B8F0E381D4");
        public static readonly Guid ArchiveFailureDiskUnavailable = new Guid("6CFC58B8-42B0-43F3-BF7D-CC1CFC3C8ADB");
        public static readonly Guid ArchiveDiskAvailable = new Guid("A28FEAB8-A81F-465D-AD64-93D7CD6DEBF2");
        public static readonly Guid SettingsChanged = new Guid("64FE6B86-3259-4A20-8CD2-0A6B6EB92B29");
        public static readonly Guid SettingsChangedError = new Guid("4525F50A-7A3D-4EFF-AFFA-2A61E90303B8");
        public static readonly Guid AudioRising = new Guid("101585E1-4EF9-4CAE-81FA-4B647EFE4AB4");
        public static readonly Guid AudioPassing = new Guid("E40754BE-E229-4B02-8F95-DF095E6CA991");
        public static readonly Guid AudioFalling = new Guid("EA78DDA3-4270-4F9E-A154-C09CA38795CD");
        public static readonly Guid InputActivated = new Guid("7DF3BB96-4442-4D7F-98F8-D253314C0EC4");
        public static readonly Guid InputDeactivated = new Guid("95B356D8-E89B-4AFC-87A7-64DCD310D2EF");
        public static readonly Guid ExternalEvent = new Guid("0FCB1955-0E80-4FD4-A78A-DB47EE89700C");
        public static readonly Guid DatabaseDiskUnavailable = new Guid("E46FCA8A-9C27-4D64-ADD3-7F7563B85835");
        public static readonly Guid DatabaseDiskAvailable = new Guid("C318BB3B-5098-447E-A74C-DDC90A46F897");
		public static readonly Guid ScheduledPasswordChangeStarted = new Guid("B08BFF9D-A4A4-4760-8C99-B3DA8C8B6A1B");
		public static readonly Guid ScheduledPasswordChangeCompletedSuccessfully = new Guid("C83A58A9-3272-4E30-BC6D-5A8393FB1DCE");
		public static readonly Guid ScheduledPasswordChangeCompletedWithErrors = new Guid("F0C89E43-4757-423A-A9E9-2426F228A2E5");
#pragma warning restore 1591
    }

    /// <summary>
    /// Summary description for DBConnectionManager.
    /// </summary>
    public class DBConnectionManager
    {
        //Manages DB connections in a centralized way.

        public static readonly string FormatConnectionString = "Data Source={0};initial catalog='{1}';user id='{2}';password='{3}'";
        public static readonly string FormatConnectionStringTrusted = "Data Source={0};initial catalog='{1}';Trusted_Connection=Yes";

        /// <summary>
        /// An empty value means not loaded yet, so the getter reads the registry on every call
        /// until a non-empty value is stored.
        /// </summary>
        private static string _connectionString = string.Empty;
        private static string _connectionStringAsync = string.Empty;
        /// <summary>
        /// Gets the connection string
        /// </summary>
        /// <value>The connection string.</value>
        public static string ConnectionString
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_connectionString))
                {
                    // load and decrypt from node immeditaly - time consuming 
                    try
                    {
                        // A failure leaves the value empty, so the next call tries again instead
                        // of keeping the error.
                        _connectionString = LoadAndDecryptConnectionString();
                    }
                    catch
                    {
                        _connectionString = string.Empty;
                    }
                }
                return _connectionString;
            }
        }

        /// <summary>
        /// Gets the connection string for the Async type queries.
        /// <para>If the connection string is empty the configurationmanager is queried for a connection string, if a connectionstring is retrieved an AsynchronousProcessing attribute is added and overwritten into the ConnectionStringAsync.</para>
        /// </summary>
        /// <value>The connection string.</value>        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static string ConnectionStringAsync
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_connectionStringAsync))
                {
                    try
                    {
                        System.Data.SqlClient.SqlConnectionStringBuilder scsb = new System.Data.SqlClient.SqlConnectionStringBuilder(LoadAndDecryptConnectionString());
                        // The same registry value with AsynchronousProcessing=true added; it is
                        // cached apart from the plain string.
                        scsb.AsynchronousProcessing = true;
                        _connectionStringAsync = scsb.ConnectionString;
                    }
                    catch
                    {
                        _connectionStringAsync = string.Empty;
                    }
                }
                return _connectionStringAsync;
            }
        }


        /// <summary>
        /// Gets a value indicating whether the DB is initialized and ready for adding/reading data.
        /// </summary>
        /// <value><c>true</c> if db not initialized; otherwise, <c>false</c>.</value>
        public static bool DbNotInitialized { get; set; }

        /// <summary>
        /// Gets a connection to the connectionstring taken from the property ConnectionString.
        /// </summary>
        /// <returns></returns>
        public static System.Data.SqlClient.SqlConnection GetConnection()
        {
            return GetConnection(false);
        }

        /// <summary>
        /// Opens a connection to the connectionstring taken from the property ConnectionString.
        /// </summary>
        /// <returns></returns>
        public static System.Data.SqlClient.SqlConnection OpenConnection()
        {
            return GetConnection(true);
        }

        /// <summary>
        /// Opens a connection to the connection string for async node structure purposes
        /// </summary>
        /// <returns></returns>
        public static System.Data.SqlClient.SqlConnection OpenConnectionAsync()
        {
            return GetConnectionAsync(true);
        }

        /// <summary>
        /// Opens and returns TRUE/FALSE for success.
        /// </summary>
        /// <param name="con">The connection.</param>
        /// <returns>True = connection open, False = NOT open</returns>
        public static bool OpenConnection(System.Data.SqlClient.SqlConnection con)
        {
            bool flag = false;
            // While DbNotInitialized is set, connections are never opened and callers get a closed
            // connection.
            if (DbNotInitialized)
                return false;   // Db not initialized

            try
            {
                if (con != null)
                {
                    if (con.State != System.Data.ConnectionState.Open)
                        con.Open();
                    // The state is checked again after Open so that only a really open connection
                    // returns true.
                    if (con.State == System.Data.ConnectionState.Open)
                        flag = true;
                }
            }
            catch (Exception)
            {
                // not sure if we should log exception here - most of these problems are due to
                // not being initialized (=0) or waiting for it to be initialized (-7)
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Closes the connection passed into the method.
        /// </summary>
        /// <param name="con">The connection.</param>
        public static void CloseConnection(System.Data.SqlClient.SqlConnection con)
        {
            if (con != null)
            {
                if (con.State == System.Data.ConnectionState.Open)
                    con.Close();
            }
        }

        /// <summary>
        /// Reads the connection string from the registry. Returns an empty string if it is not present.
        /// </summary>
        public static string LoadAndDecryptConnectionString()
        {

            IRegistryTools rt = new RegistryTools();
            string cs;
            cs = rt.ReadRegistryValue(VideoOS.EventServer.Shared.ProductConstants.ConnectionStringKey);
            if (cs == null)
                return string.Empty;
            return cs;
        }

#region Private_methods

        private static System.Data.SqlClient.SqlConnection GetConnection(bool bToOpen)
        {
            // A new connection each call; the caller owns and disposes it, and it may come back
            // unopened when opening failed.
            System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection(ConnectionString);
            if (bToOpen == true)
                OpenConnection(con);
            return con;
        }

        private static System.Data.SqlClient.SqlConnection GetConnectionAsync(bool bToOpen)
        {
            System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection(ConnectionStringAsync);
            if (bToOpen == true)
                OpenConnection(con);
            return con;
        }
#endregion Private_methods

    }
}
