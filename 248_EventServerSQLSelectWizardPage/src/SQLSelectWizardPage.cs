/*
 * Wizard page that lets the user pick a SQL Server instance and a database on it, then hands the
 * resulting connection string to the installer. On construction it seeds that string from the
 * registry. On activation it enumerates servers on a thread-pool thread, fills the server list on
 * the UI thread, and then does the same for the chosen server's databases. Each background query
 * carries a Guid that must still equal the matching current id field when its results or errors
 * arrive, so stale results are dropped and clearing the ids cancels them. Selections and the
 * connection string are exchanged between threads under _lock, and existing values are parsed back
 * out of the string by regex.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using VideoOS.Installer.UI.ErrorHandling;
using VideoOS.Installer.UI.Framework;

using EventServerDbUpdate;

namespace EventServerSQLSelectWizardPage
{
	public class SQLSelectWizardPage : WizardPageBase
	{
		/// <summary>
		/// Number of ODBC browse passes GetDatabaseServers makes; the results of all passes are
		/// merged, and only an exception on the last pass propagates.
		/// </summary>
		private const int DATABASE_ENGINE_QUERY_COUNT = 2;
		/// <summary>
		/// Server-only connection string used to list databases; {0} is the server name.
		/// </summary>
		private const string ConnectionStringSourceOnlyFormat = @"Data Source={0};Integrated Security=SSPI;encrypt=true;trustServerCertificate=true";
		/// <summary>
		/// Full connection string: {0} is the server and {1} the catalog, placed inside single
		/// quotes that ExtractDatabase strips again.
		/// </summary>
		private const string ConnectionStringFormat = @"Data Source={0};Initial Catalog='{1}';Integrated Security=SSPI;encrypt=true;trustServerCertificate=true";

		private string[] _availableDatabaseServers;
		private string[] _availableDatabases;
		/// <summary>
		/// Token of the current server enumeration; results or errors tagged with another Guid are
		/// ignored, and Guid.Empty cancels any pending one.
		/// </summary>
		private Guid _databaseServersQueryId;
		private Guid _databasesQueryId;
		/// <summary>
		/// Guards the connection string, the last selections and the result arrays, which
		/// background threads and the UI thread both touch.
		/// </summary>
		private object _lock = new object();
		private bool _isInitialized;
		private string _connectionString;
		private string _lastSelectedDatabaseServer;
		private string _lastSelectedDatabase;
		/// <summary>
		/// Set by the error pages; while it is true, activating the page starts no new query until
		/// OnBeforeContinue clears it.
		/// </summary>
		private bool _inError;
		/// <summary>
		/// True while code changes combo box contents, so the change handlers ignore the events
		/// this raises.
		/// </summary>
		private bool _guiChanging;

		#region Scaffolding

		public SQLSelectWizardPage()
		{
			InitializeComponent();
			// Loads any registered connection string so that its server and catalog can be
			// preselected once the lists arrive.
			FindExistingConnectionString();
		}

		private void WizardPage_PageActivated(object sender, PageEventArgs e)
        {
            // Show Next button.
            Wizard.NextButton.Show();
            // Move Back button 2 px to the left.
            if (Wizard.BackButton.Location == Wizard.NextButton.Location)
                Wizard.BackButton.Location = new System.Drawing.Point(Wizard.BackButton.Location.X-Wizard.BackButton.Width-2, Wizard.BackButton.Location.Y);

            if(!_inError)
            {
	            // On first activation, or when servers were never listed, servers are enumerated,
	            // and their fill then starts the database query if any servers are found. If
	            // servers are known but databases are not, only the database query is rerun.
	            if (!_isInitialized || null == _availableDatabaseServers)
	            {
		            // Raised around the text change so the server TextChanged handler does not
		            // treat the placeholder text as a user choice.
		            _guiChanging = true;
		            try
		            {
		            	comboBoxServerName.Text = EventServerSQLSelectWizardPage.Resources.EventServerSQLSelectWizardPage.PrepareSQLServers;
				        comboBoxDatabaseName.Items.Clear();
		            }
		            finally
		            {
			            _guiChanging = false;
		            }
			        comboBoxServerName.Enabled = false;
			        comboBoxDatabaseName.Enabled = false;

	        		// A fresh id makes any earlier in-flight enumeration stale.
	        		_databaseServersQueryId = Guid.NewGuid();

	                // Locate available database servers in another thread.
	                System.Threading.ThreadPool.QueueUserWorkItem(QueryDatabaseServers, _databaseServersQueryId.ToString());
		        }
	            else if (_isInitialized && null == _availableDatabases)
	            {
		        	StartQueryDatabases();
				}
            }

            // Next is reevaluated right away; without a complete selection it stays disabled until
            // a fill finishes.
            SetControlsState();

	        _isInitialized = true;
            LoadResources();
        }

		private void SetControlsState()
		{
			string currentConnectionString;
			string databaseServer;
			string database;
			lock(_lock)
			{
				currentConnectionString = _connectionString;
				databaseServer = _lastSelectedDatabaseServer;
				database = _lastSelectedDatabase;
			}
			// Next is enabled only when server, database and connection string are all non-blank;
			// for example, after a server is typed and before a database is chosen it stays off.
			if (
				!string.IsNullOrWhiteSpace(databaseServer) && 
				!string.IsNullOrWhiteSpace(database) && 
				!string.IsNullOrWhiteSpace(currentConnectionString))
			{
				Wizard.NextEnabled = true;
			}
			else
			{
				Wizard.NextEnabled = false;
			}
		}

		private void FindExistingConnectionString()
		{
			// Check for an existing connectionstring
			try
			{
			    // The 32-bit registry view is checked first, then the 64-bit view below. The first
			    // string value found wins, and read errors just fall through to the next view.
			    using (var localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
			    {
                    using (var key = localKey.OpenSubKey("SOFTWARE\\Calbevia\\MeltaLio Event Server"))
                    {
    					if (null != key)
    					{
    						var registeredConnectionString = key.GetValue(@"ConnectionString", null) as string;
    						if (null != registeredConnectionString)
    						{
	    						lock(_lock)
	    						{
		    						_connectionString = registeredConnectionString;
		    					}
    							return;
    						}
    					}
    				}
    			}
    		}
    		catch(Exception)
    		{
			}

			// Check for an existing connectionstring
			try
			{
			    using (var localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
			    {
                    using (var key = localKey.OpenSubKey("SOFTWARE\\Calbevia\\MeltaLio Event Server"))
                    {
    					if (null != key)
    					{
    						var registeredConnectionString = key.GetValue(@"ConnectionString", null) as string;
    						if (null != registeredConnectionString)
    						{
	    						lock(_lock)
    							{
		    						_connectionString = registeredConnectionString;
		    					}
    							return;
    						}
    					}
    				}
    			}
    		}
    		catch(Exception)
    		{
			}

			// Neither view held a string value, so nothing is preselected later.
			lock(_lock)
			{
				_connectionString = null;
			}
		}

        private void QueryDatabaseServers(object stateInfo)
        {
			// The state is the query Guid as a string, as queued in WizardPage_PageActivated.
			Guid queryId = new Guid(stateInfo as string);
            try
            {
	            // The set removes exact duplicates only; case variants are handled below.
	            HashSet<string> availableDatabaseServers = new HashSet<string>(GetDatabaseServers());

				// Let the connection string override name to avoid entries
				bool shouldFill = false;
				{
					string connectionStringServer = ExtractDatabaseServer();
					if (!string.IsNullOrWhiteSpace(connectionStringServer))
					{
						// Case-insensitive lookup. If enumeration returned "sql1" and the
						// connection string names "SQL1", nothing is added and the list keeps one
						// entry; a server from the string that was not listed is added so it can
						// still be preselected.
						if (null == availableDatabaseServers.FirstOrDefault(x => x.ToUpperInvariant().Equals(connectionStringServer.ToUpperInvariant())))
						{
			        		availableDatabaseServers.Add(connectionStringServer);
			        	}
			        }
			    }

				// Results are stored only if no newer enumeration or cancel has replaced the id
				// since this work item was queued.
				if (queryId.Equals(_databaseServersQueryId))
				{
		            lock(_lock)
			        {
		                _availableDatabaseServers = availableDatabaseServers.OrderBy(x => x).ToArray();
		            }
		            shouldFill = true;
				}
				
				if (shouldFill)
				{
					// Marshals to the UI thread, where the id is checked again.
					FillAvailableDatabaseServers(queryId);
				}
			}
			catch (Exception e)
			{
				// Any failure, including an enumeration failure on its last retry, goes to the
				// error page, which ignores it if the id is stale.
				ShowDatabaseServersErrorPage(e, queryId);
			}
        }

		public void QueryDatabases(object stateInfo)
		{
			Guid queryId = new Guid(stateInfo as string);
			try
			{
				// Connect to database engine
				string databaseServerName = ExtractDatabaseServer();
				if (databaseServerName != null)
				{
					try
					{
					    // Connects without a catalog, because the catalog is what the user picks
					    // from the listed databases.
					    string MasterConnectionString = string.Format(ConnectionStringSourceOnlyFormat, databaseServerName);
						using (SqlConnection connection = new SqlConnection(MasterConnectionString))
						{
			                // Connect and check for available databases
			                connection.Open();
			                // The ADO.NET Databases schema collection returns one row per
			                // database, read below through its database_name column.
			                DataTable Databases = connection.GetSchema("Databases");
			                connection.Close();

					        // Verify available databases & extract to list
						    List<string> availableDatabases = new List<string>();
					        foreach (DataRow row in Databases.Rows)
					            availableDatabases.Add(row["database_name"].ToString());
					        availableDatabases.Sort();

							bool shouldFill = false;
							if (queryId.Equals(_databasesQueryId))
							{
					            lock(_lock)
						        {
					                _availableDatabases = availableDatabases.ToArray();
					            }
					            shouldFill = true;
							}
							
							if (shouldFill)
							{
								FillAvailableDatabases(queryId);
							}
				        }
					}
					catch (SqlException e)
					{
						// SQL errors from opening the connection or reading the schema land here;
						// other failures reach the outer handler, and both show the same error
						// page.
						ShowDatabasesErrorPage(e, queryId);
					}
				}
    		}
			catch (Exception e)
			{
		        ShowDatabasesErrorPage(e, queryId);
			}
		}

		/// <summary>
		/// Must run on the UI thread because it edits the database combo box. It shows a
		/// placeholder, disables the box, issues a new id and queues QueryDatabases.
		/// </summary>
		private void StartQueryDatabases()
		{
			_guiChanging = true;
			try
			{
				comboBoxDatabaseName.Items.Clear();
	            comboBoxDatabaseName.Items.Add(EventServerSQLSelectWizardPage.Resources.EventServerSQLSelectWizardPage.QueryingDatabases);
	            comboBoxDatabaseName.SelectedIndex = 0;
	        }
	       	finally
	        {
	        	_guiChanging = false;
	        }
	        comboBoxDatabaseName.Enabled = false;

			// Replacing the id makes any older database query stale, so after quick server changes
			// only the latest results are kept.
			_databasesQueryId = Guid.NewGuid();

            // Locate available databases in another thread.
            System.Threading.ThreadPool.QueueUserWorkItem(QueryDatabases, _databasesQueryId.ToString());
		}

        /// <summary>
        /// The value may be null if no registry value was found and no selection has been made yet.
        /// </summary>
        public override Dictionary<string, string> CollectParameters()
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            lock(_lock)
	        {
            	parameters.Add(@"SQL_CONNECTION_STRING", _connectionString);
            }
            return parameters;
        }

        public override void ReloadResources(System.Globalization.CultureInfo culture)
        {
			base.ReloadResources(culture);
            LoadResources();
        }
        #endregion

        #region Core functionality

        /// <summary>
        /// Enumerates servers through ODBC browse-connect with the SQL Server driver and merges all
        /// passes into one set. A pass that finds nothing adds nothing, so an empty array means no
        /// server was reported.
        /// </summary>
        private string[] GetDatabaseServers()
		{
			HashSet<string> availableDatabaseServers = new HashSet<string>();
    		for (int retries=0; retries<DATABASE_ENGINE_QUERY_COUNT; retries++)
    		{
		        // Source: http://www.codeproject.com/Articles/9211/Enumerating-Microsoft-SQL-Servers
		        // ODBC handles
		        IntPtr henv = IntPtr.Zero;
		        IntPtr hconn = IntPtr.Zero;

		        // The return string
		        string retval = string.Empty;
		        StringBuilder inConnectionStr = new StringBuilder("DRIVER=SQL SERVER");
		        StringBuilder OutConnectionStr = new StringBuilder(1024);
		        // Input string length
		        short inLen = (short)inConnectionStr.Length;
		        // Out string length
		        short outLen = 0;

		        try
		        {
		            // Allocate an environment handle
		            if (NativeMethods.SQLAllocHandle(1, henv, out henv) == 0 &&
		            // Set the ODBC version environment attribute
		                NativeMethods.SQLSetEnvAttr(henv, 200, (IntPtr)3, 0) == 0 &&
		            // Allocate a connection handle
		                NativeMethods.SQLAllocHandle(2, henv, out hconn) == 0 &&
		            // Call SAL Browse Connect
		                NativeMethods.SQLBrowseConnect(hconn, inConnectionStr, inLen, OutConnectionStr, 1024, out outLen) == 99)
		            {
		                // Check out string length
		                if (1024 < outLen)
		                {
		                    // Resize OutConnectionStr, reexecute
		                    OutConnectionStr.Capacity = outLen;
		                    if (NativeMethods.SQLBrowseConnect(hconn, inConnectionStr, inLen, OutConnectionStr, outLen, out outLen) != 99)
		                    {
		                        throw new Exception(EventServerSQLSelectWizardPage.Resources.EventServerSQLSelectWizardPage.UnableToAquireServers);
		                    }
		                }
		                retval = OutConnectionStr.ToString();
		                // Extract list of servers from the string
		                int i = retval.IndexOf("{") + 1;
		                int j = retval.IndexOf("}") - i;
		                if (i > 0 && j > 0)
		                    retval = retval.Substring(i, j);
		                else
		                    retval = string.Empty; // No servers available
		            }
		        }
		        catch (Exception)
		        {
		        	// Earlier failures are swallowed so the next pass can retry, and only the last
		        	// pass rethrows. With two passes, a failure on pass 1 followed by a success on
		        	// pass 2 still returns servers.
		        	if ((retries+1) == DATABASE_ENGINE_QUERY_COUNT)
		        		throw;
		        }
		        finally
		        {
		            // Handles are freed after every pass, whether it succeeds or fails, because
		            // each pass allocates new ones.
		            if (hconn != IntPtr.Zero)
		                NativeMethods.SQLFreeHandle((short)2, hconn);
		            if (henv != IntPtr.Zero)
		                NativeMethods.SQLFreeHandle(1, henv);
		        }

		        if (retval.Length > 0)
		        {
		        	// Combine hashes - as we query twice to get past a bug in the ODBC library
			        HashSet<string> servers = new HashSet<string>(retval.Split(',')); // Removes doubles
			        // Union of the passes: pass 1 giving {A} and pass 2 giving {A,B} yields {A,B}.
			        availableDatabaseServers = new HashSet<string>(availableDatabaseServers.Concat(servers));
	        	}
	        }

            return availableDatabaseServers.ToArray();
		}

		/// <summary>
		/// Runs on the UI thread, reached synchronously through Invoke from a worker. For the
		/// current server query it replaces the list with a failure text, sets _inError, cancels
		/// both queries and shows the installer error page with the connection string and the
		/// exception message.
		/// </summary>
		private void ShowDatabaseServersErrorPage(Exception error, Guid queryId)
		{
            // Ensure we get to the GUI thread
            if (WizardPage.InvokeRequired)
            {
				WizardPage.Invoke(new ShowErrorDelegate(ShowDatabaseServersErrorPage), error, queryId);
                return;
            }
            
            if (queryId == _databaseServersQueryId)
            {
	            _inError = true;
	            _guiChanging = true;
	            try
	            {
			        comboBoxServerName.Items.Clear();
			        comboBoxServerName.Text = EventServerSQLSelectWizardPage.Resources.EventServerSQLSelectWizardPage.UnableToAquireServers;
			    }
			    finally
			    {
			    	_guiChanging = false;
			    }
			    comboBoxServerName.Enabled = true;
			    Wizard.NavigationPanel.Hide();
			    ErrorInfo.SetErrorInfo(EventServerSQLSelectWizardPage.Resources.EventServerSQLSelectWizardPage.ErrorTextHeader, EventServerSQLSelectWizardPage.Resources.EventServerSQLSelectWizardPage.ErrorTextSubline, null, string.Format(EventServerSQLSelectWizardPage.Resources.EventServerSQLSelectWizardPage.ErrorTextDetail, EventServerSQLSelectWizardPage.Resources.EventServerSQLSelectWizardPage.UnableToAquireServers, _connectionString, error.Message), true);
			    // Clearing both ids drops any fill or error still on its way from either query.
			    _databaseServersQueryId = Guid.Empty;
			    _databasesQueryId = Guid.Empty;
				ErrorHandler.ShowError();
			}
		}

		/// <summary>
		/// Database-query counterpart of the server error page: the list gets a single failure
		/// entry, and the error detail names the server parsed from the connection string.
		/// </summary>
		private void ShowDatabasesErrorPage(Exception error, Guid queryId)
		{
            // Ensure we get to the GUI thread
            if (WizardPage.InvokeRequired)
            {
				WizardPage.Invoke(new ShowErrorDelegate(ShowDatabasesErrorPage), error, queryId);
                return;
            }
            
            if (queryId == _databasesQueryId)
            {
	            _inError = true;
	            _guiChanging = true;
	            try
	            {
			        comboBoxDatabaseName.Items.Clear();
			        comboBoxDatabaseName.Items.Add(EventServerSQLSelectWizardPage.Resources.EventServerSQLSelectWizardPage.UnableToAquireDatabases);
			        comboBoxDatabaseName.SelectedIndex = 0;
			    }
			    finally
			    {
			    	_guiChanging = false;
			    }
			    Wizard.NavigationPanel.Hide();
			    ErrorInfo.SetErrorInfo(EventServerSQLSelectWizardPage.Resources.EventServerSQLSelectWizardPage.ErrorTextHeader, EventServerSQLSelectWizardPage.Resources.EventServerSQLSelectWizardPage.ErrorTextSubline, null, string.Format(EventServerSQLSelectWizardPage.Resources.EventServerSQLSelectWizardPage.ErrorTextDetail, string.Format(EventServerSQLSelectWizardPage.Resources.EventServerSQLSelectWizardPage.UnableToAquireDatabases, ExtractDatabaseServer()), _connectionString, error.Message), true);
			    _databaseServersQueryId = Guid.Empty;
			    _databasesQueryId = Guid.Empty;
				ErrorHandler.ShowError();
			}
		}

	    private delegate void ShowErrorDelegate(Exception error, Guid queryId);

	    private delegate void FillAvailableDatabaseServersDelegate(Guid databaseServersQueryId);

		/// <summary>
		/// Runs on the UI thread, posted asynchronously with BeginInvoke from the worker. It
		/// selects the connection-string server (matched case-insensitively) if listed, else an
		/// entry starting with LOCALHOST or this machine's DNS host name, else the first entry.
		/// </summary>
		private void FillAvailableDatabaseServers(Guid databaseServersQueryId)
		{
            // Ensure we get to the GUI thread
            if (WizardPage.InvokeRequired)
            {
				WizardPage.BeginInvoke(new FillAvailableDatabaseServersDelegate(FillAvailableDatabaseServers), databaseServersQueryId);
                return;
            }
            
            // The id is checked again because the query may have been replaced or cancelled while
            // this call waited in the queue.
            if (databaseServersQueryId != _databaseServersQueryId)
            	return; // Query has changed

            string existingDatabaseServer = null;
	        List<string> availableDatabaseServers;
            lock(_lock)
	        {
                // Copied under the lock so the rest of the method works on a private list.
                availableDatabaseServers = new List<string>(_availableDatabaseServers);
            }

            if (null == existingDatabaseServer)
            {
				// Use the server on the connection string - if possible
				{
					string connectionStringServer = ExtractDatabaseServer();
					if (!string.IsNullOrWhiteSpace(connectionStringServer))
					{
						existingDatabaseServer = availableDatabaseServers.FirstOrDefault(x => x.ToUpperInvariant().Equals(connectionStringServer.ToUpperInvariant()));
					}
				}

                // Otherwise use localhost or the local machine's server
                if (null == existingDatabaseServer)
                {
		        	string hostname = NativeMethods.GetComputerNameEx(NativeMethods.COMPUTER_NAME_FORMAT.ComputerNameDnsHostname);
                    // Prefix match on the sorted list, so the first entry meeting either test
                    // wins. For example, host "pc1" selects "PC1\SQLEXPRESS" from ["OTHER",
                    // "PC1\SQLEXPRESS"].
                    existingDatabaseServer = availableDatabaseServers.FirstOrDefault(x => x.ToUpperInvariant().StartsWith(@"LOCALHOST") || x.ToUpperInvariant().StartsWith(hostname.ToUpperInvariant()));
                }
			}

			_guiChanging = true;
			try
			{
				comboBoxServerName.Items.Clear();
		        if (availableDatabaseServers.Count > 0)
		        {
		        	comboBoxServerName.Items.AddRange(availableDatabaseServers.ToArray());
		            if (existingDatabaseServer != null)
		            {
		                int databaseServerIndex = availableDatabaseServers.IndexOf(existingDatabaseServer);
	                    comboBoxServerName.SelectedIndex = databaseServerIndex;
		            }
		            else
		            {
		                comboBoxServerName.SelectedIndex = 0;
					}
					lock(_lock)
					{
				        _lastSelectedDatabaseServer = comboBoxServerName.Items[comboBoxServerName.SelectedIndex].ToString(); // Remember new setting
				        // The catalog from the previous string is kept: server PC1\SQLEXPRESS with
				        // prior catalog Surv gives Data Source=PC1\SQLEXPRESS;Initial
				        // Catalog='Surv';... ExtractDatabase takes _lock again, which Monitor
				        // allows on the same thread.
				        _connectionString = string.Format(ConnectionStringFormat, _lastSelectedDatabaseServer, ExtractDatabase());
				    }

				    // Every fill that finds servers goes on to list the chosen server's databases.
				    StartQueryDatabases();
		        }
		        else
		        {
			        // Only a placeholder entry is shown; the server is cleared so SetControlsState
			        // keeps Next disabled.
			        comboBoxServerName.Items.Add(EventServerSQLSelectWizardPage.Resources.EventServerSQLSelectWizardPage.NoServerFound);
	
					lock(_lock)
					{
						_lastSelectedDatabaseServer = null;
					}
				}
	        }
	        finally
	        {
	        	_guiChanging = false;
	        }
	        comboBoxServerName.Enabled = true;

	        SetControlsState();
		}

	    private delegate void FillAvailableDatabasesDelegate(Guid databasesQueryId);

		/// <summary>
		/// UI-thread fill of the database list, posted by QueryDatabases. It selects the
		/// connection-string catalog (matched case-insensitively), else the first name starting
		/// with SURVEILLANCE, else the first entry. The connection string is then rebuilt from the
		/// last server and that database.
		/// </summary>
		private void FillAvailableDatabases(Guid databasesQueryId)
		{
            // Ensure we get to the GUI thread
            if (WizardPage.InvokeRequired)
            {
				WizardPage.BeginInvoke(new FillAvailableDatabasesDelegate(FillAvailableDatabases), databasesQueryId);
                return;
            }
            
            if (databasesQueryId != _databasesQueryId)
            	return; // Query has changed

	    	comboBoxDatabaseName.Enabled = true;
            string existingDatabase = null;
	        List<string> availableDatabases;
            lock(_lock)
	        {
                availableDatabases = new List<string>(_availableDatabases);
            }

            if (null == existingDatabase)
            {
				// Use the database on the connection string - if possible
				{
					string connectionStringDatabase = ExtractDatabase();
					if (!string.IsNullOrWhiteSpace(connectionStringDatabase))
					{
						existingDatabase = availableDatabases.FirstOrDefault(x => x.ToUpperInvariant().Equals(connectionStringDatabase.ToUpperInvariant()));
            		}
	        	}

				// try pre-selecting the default database
                if (null == existingDatabase)
                {
                    existingDatabase = availableDatabases.FirstOrDefault(x => x.ToUpperInvariant().StartsWith(@"SURVEILLANCE"));
                }
            }

			_guiChanging = true;
			try
			{
				comboBoxDatabaseName.Items.Clear();
				if (availableDatabases.Count > 0)
				{
	        		comboBoxDatabaseName.Items.AddRange(availableDatabases.ToArray());
		        	if (existingDatabase != null)
		        	{
		            	int databaseIndex = availableDatabases.IndexOf(existingDatabase);
		                comboBoxDatabaseName.SelectedIndex = databaseIndex;
		            }
		            else
		            {
		                comboBoxDatabaseName.SelectedIndex = 0;
					}
					_lastSelectedDatabase = comboBoxDatabaseName.Items[comboBoxDatabaseName.SelectedIndex].ToString();
					// Server SQL1 and database Surv, for example, give Data Source=SQL1;Initial
					// Catalog='Surv';..., which CollectParameters later returns.
					_connectionString = string.Format(ConnectionStringFormat, _lastSelectedDatabaseServer, _lastSelectedDatabase);
				}
                else
                {
                    // An empty server yields a placeholder entry and no database, so Next stays
                    // disabled.
                    comboBoxDatabaseName.Items.Add(EventServerSQLSelectWizardPage.Resources.EventServerSQLSelectWizardPage.NoServerFound);
                    _lastSelectedDatabase = null;
				}
	        }
	        finally
	        {
	        	_guiChanging = false;
	        }
	        comboBoxDatabaseName.Enabled = true;

	        SetControlsState();
		}
        #endregion

        #region Connection string parsing

        /// <summary>
        /// Returns the trimmed Data Source value, e.g. "SQL1" for "Data Source = SQL1 ;Initial
        /// Catalog='X'". It returns an empty string when no connection string is set or the key is
        /// absent.
        /// </summary>
        private string ExtractDatabaseServer()
        {
	        lock(_lock)
	        {
	            if (_connectionString != null)
	            {
	                Regex regex = new Regex(@"Data Source\s*=\s*(?<source>[^;]*)", RegexOptions.IgnoreCase);
	                return regex.Match(_connectionString).Groups[@"source"].Value.Trim();
	            }
		        return "";
			}
        }

        /// <summary>
        /// Returns the Initial Catalog value with spaces and surrounding quotes removed, e.g.
        /// "Surv" from "Initial Catalog='Surv'". It is empty when there is no connection string or
        /// no catalog key.
        /// </summary>
        private string ExtractDatabase()
        {
	        lock(_lock)
	        {
	            if (_connectionString != null)
	            {
	                Regex regex = new Regex(@"Initial Catalog\s*=\s*(?<catalog>[^;]*)", RegexOptions.IgnoreCase);
	                return regex.Match(_connectionString).Groups[@"catalog"].Value.Trim().Trim(new char[] {'\'', '"'});
	            }
		        return "";
			}
        }

		/// <summary>
		/// OnBeforeContinue allows a page to validate/react on "next" action. It returns true to allow the wizard to proceed or false
		/// to disallow (effectively canceling a "next" operation). By default, true is returned.
		/// </summary>
		/// <returns>true allows the wizard to continue, false prevents the "next" progress</returns>
		public override bool OnBeforeContinue()
		{
		    // Because the ids are cleared under the lock, results from queries still running after
		    // the user moves on are discarded.
		    lock(_lock)
		    {
		    	// invalidate any outstanding query
		    	_databaseServersQueryId = Guid.Empty;
		    	_databasesQueryId = Guid.Empty;
		    }
			// Clearing the error flag lets the next activation query again if a list is still
			// missing; this method never blocks Next itself.
			_inError = false;
            return true;
		}

        #endregion

        #region Event handlers

        /// <summary>
        /// Reacts to typed or programmatic text changes in the server box, skipping programmatic
        /// ones via _guiChanging and ignoring unchanged text. Otherwise it resets the database
        /// choice, rebuilds the connection string with its old catalog and queries the database
        /// list for the new server.
        /// </summary>
        private void comboBoxDatabaseServer_TextChanged(object sender, EventArgs e)
        {
			ComboBox dbServerComboBox = sender as ComboBox;

			string lastDatabaseServer;
	        lock(_lock)
	        {
				lastDatabaseServer = _lastSelectedDatabaseServer;
	        }
			if (!_guiChanging && lastDatabaseServer != dbServerComboBox.Text)
			{
    	        lock(_lock)
    	        {
			        _lastSelectedDatabaseServer = dbServerComboBox.Text; // Remember this setting
			        _lastSelectedDatabase = null;
			        _connectionString = string.Format(ConnectionStringFormat, _lastSelectedDatabaseServer, ExtractDatabase());
				}

				StartQueryDatabases();
				
				SetControlsState();
			}
        }

        /// <summary>
        /// Same steps as the TextChanged handler, for list selections. The comparison with the last
        /// server stops the two handlers from querying twice for one change, since whichever runs
        /// first records the new text.
        /// </summary>
        private void comboBoxDatabaseServer_SelectedValueChanged(object sender, EventArgs e)
        {
			ComboBox dbServerComboBox = sender as ComboBox;

			string lastDatabaseServer;
	        lock(_lock)
	        {
				lastDatabaseServer = _lastSelectedDatabaseServer;
	        }
			if (!_guiChanging && lastDatabaseServer != dbServerComboBox.Text)
			{
    	        lock(_lock)
    	        {
			        _lastSelectedDatabaseServer = dbServerComboBox.Text; // Remember this setting
			        _lastSelectedDatabase = null;
			        _connectionString = string.Format(ConnectionStringFormat, _lastSelectedDatabaseServer, ExtractDatabase());
				}

				StartQueryDatabases();
				
				SetControlsState();
			}
        }

        /// <summary>
        /// Takes the selected item, rebuilds the connection string from the server already in it
        /// plus the new database, and updates Next. The box is a DropDownList, so its text matches
        /// the selected item.
        /// </summary>
        private void comboBoxDatabase_SelectedValueChanged(object sender, EventArgs e)
        {
			ComboBox databaseComboBox = sender as ComboBox;

			if (!_guiChanging && _lastSelectedDatabase != databaseComboBox.Text)
			{
				_lastSelectedDatabase = databaseComboBox.Items[databaseComboBox.SelectedIndex].ToString(); // Remember this setting

    	        lock(_lock)
    	        {
					_connectionString = string.Format(ConnectionStringFormat, ExtractDatabaseServer(), _lastSelectedDatabase);
				}

				SetControlsState();
			}
        }
        
        #endregion

        /// <summary>
        /// Applies localized label texts; called on activation and after a culture change via
        /// ReloadResources.
        /// </summary>
        private void LoadResources()
        {
            labelHeadline.Text = EventServerSQLSelectWizardPage.Resources.EventServerSQLSelectWizardPage.LabelHeadline;
            labelSubHeadline.Text = EventServerSQLSelectWizardPage.Resources.EventServerSQLSelectWizardPage.LabelSubHeadline;
            labelServerName.Text = EventServerSQLSelectWizardPage.Resources.EventServerSQLSelectWizardPage.LabelServerName;
            labelDatabaseName.Text = EventServerSQLSelectWizardPage.Resources.EventServerSQLSelectWizardPage.LabelDatabaseName;
        }

		#region Windows Forms Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
			this.labelHeadline = new System.Windows.Forms.Label();
			this.comboBoxServerName = new System.Windows.Forms.ComboBox();
			this.labelServerName = new System.Windows.Forms.Label();
			this.labelDatabaseName = new System.Windows.Forms.Label();
			this.comboBoxDatabaseName = new System.Windows.Forms.ComboBox();
			this.labelSubHeadline = new System.Windows.Forms.Label();
			this.WizardPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// WizardPage
			// 
			this.WizardPage.AutoScaleDimensions = new System.Drawing.SizeF(0F, 0F);
			this.WizardPage.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.WizardPage.BackColor = System.Drawing.Color.Transparent;
			this.WizardPage.Controls.Add(this.labelDatabaseName);
			this.WizardPage.Controls.Add(this.labelServerName);
			this.WizardPage.Controls.Add(this.labelHeadline);
			this.WizardPage.Controls.Add(this.labelSubHeadline);
			this.WizardPage.Controls.Add(this.comboBoxServerName);
			this.WizardPage.Controls.Add(this.comboBoxDatabaseName);
			this.WizardPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.WizardPage.FinishPage = false;
			this.WizardPage.FlowId = new System.Guid("7282bebc-91d2-4a6d-91c1-3844c8b04d9c");
			this.WizardPage.Location = new System.Drawing.Point(0, 0);
			this.WizardPage.Name = "WizardPage";
			this.WizardPage.Size = new System.Drawing.Size(634, 492);
			this.WizardPage.TabIndex = 0;
			this.WizardPage.PageActivated += new VideoOS.Installer.UI.Framework.PageEventHandler(this.WizardPage_PageActivated);
			// 
			// labelHeadline
			// 
			this.labelHeadline.Font = new System.Drawing.Font("Arial", 16F);
			this.labelHeadline.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelHeadline.Location = new System.Drawing.Point(44, 40);
			this.labelHeadline.Name = "labelHeadline";
			this.labelHeadline.Size = new System.Drawing.Size(539, 50);
			this.labelHeadline.TabIndex = 1;
			this.labelHeadline.Text = "[Configuration Database Setup]";
			// 
			// comboBoxServerName
			// 
			this.comboBoxServerName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboBoxServerName.FormattingEnabled = true;
			this.comboBoxServerName.Location = new System.Drawing.Point(280, 139);
			this.comboBoxServerName.Name = "comboBoxServerName";
			this.comboBoxServerName.Size = new System.Drawing.Size(263, 24);
			this.comboBoxServerName.TabIndex = 2;
			this.comboBoxServerName.SelectedValueChanged += new System.EventHandler(this.comboBoxDatabaseServer_SelectedValueChanged);
			this.comboBoxServerName.TextChanged += new System.EventHandler(this.comboBoxDatabaseServer_TextChanged);
			// 
			// labelServerName
			// 
			this.labelServerName.AutoSize = true;
			this.labelServerName.Font = new System.Drawing.Font("Arial", 9F);
			this.labelServerName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelServerName.Location = new System.Drawing.Point(46, 143);
			this.labelServerName.Name = "labelServerName";
			this.labelServerName.Size = new System.Drawing.Size(86, 15);
			this.labelServerName.TabIndex = 1;
			this.labelServerName.Text = "[&Server name:]";
			// 
			// labelDatabaseName
			// 
			this.labelDatabaseName.AutoSize = true;
			this.labelDatabaseName.Font = new System.Drawing.Font("Arial", 9F);
			this.labelDatabaseName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelDatabaseName.Location = new System.Drawing.Point(46, 200);
			this.labelDatabaseName.Name = "labelDatabaseName";
			this.labelDatabaseName.Size = new System.Drawing.Size(105, 15);
			this.labelDatabaseName.TabIndex = 3;
			this.labelDatabaseName.Text = "[&Database name:]";
			// 
			// comboBoxDatabaseName
			// 
			this.comboBoxDatabaseName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDatabaseName.FormattingEnabled = true;
			this.comboBoxDatabaseName.Location = new System.Drawing.Point(280, 198);
			this.comboBoxDatabaseName.Name = "comboBoxDatabaseName";
			this.comboBoxDatabaseName.Size = new System.Drawing.Size(263, 21);
			this.comboBoxDatabaseName.TabIndex = 4;
			this.comboBoxDatabaseName.SelectedValueChanged += new System.EventHandler(this.comboBoxDatabase_SelectedValueChanged);
			// 
			// labelSubHeadline
			// 
			this.labelSubHeadline.AutoSize = true;
			this.labelSubHeadline.Font = new System.Drawing.Font("Arial", 9F);
			this.labelSubHeadline.Location = new System.Drawing.Point(46, 90);
			this.labelSubHeadline.Name = "labelSubHeadline";
			this.labelSubHeadline.Size = new System.Drawing.Size(373, 15);
			this.labelSubHeadline.TabIndex = 1;
			this.labelSubHeadline.Text = "[Select the database being used by the installed Corporate system]";
			// 
			// SQLSelectWizardPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "SQLSelectWizardPage";
			this.PageName = "SQLSelectWizardPage";
			this.WizardPage.ResumeLayout(false);
			this.WizardPage.PerformLayout();
			this.ResumeLayout(false);

		}
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelHeadline;
		private System.Windows.Forms.ComboBox comboBoxServerName;
		private System.Windows.Forms.Label labelServerName;
		private System.Windows.Forms.Label labelDatabaseName;
		private System.Windows.Forms.ComboBox comboBoxDatabaseName;
		private System.Windows.Forms.Label labelSubHeadline;
		#endregion

	}
}
