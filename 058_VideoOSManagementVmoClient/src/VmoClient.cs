using System;

namespace VideoOS.Management.VmoClient
{
	/// <summary>
	/// The VmoClient offers a powerful and convenient way to interact with the VideoOS management server 
	/// through the VideoOS Management Object API.
	/// </summary>
	/// <remarks>
	/// <see cref="IServerConnection"/>.<br></br>
	/// The VmoClient class supports disposable pattern. When operation with 
	/// VmoClient has been finished, it's recommended to call Dispose method.
	/// </remarks>
	public class VmoClient : IVmoClient, IDisposable
    {
        /// <summary>
        /// The global/static application environment.
        /// </summary>
        public static VmoClientEnvironment Environment { get { return _environment; } }

        /// <summary>
        /// The VMO client not connected. 
		/// </summary>
        public static VmoClient VmoClientNotConnected { get { return _vmoClientNotConnected; } }

		private static readonly VmoClientEnvironment _environment = new VmoClientEnvironment();
		/// <summary>
		/// Shared placeholder for code that has no live connection; its connection blocks updates
		/// and uses the private constructor, so it also gets repositories.
		/// </summary>
		private static readonly VmoClient _vmoClientNotConnected = new VmoClient() { _serverConnection = new ServerConnection() { BlockUpdates = true } };

		private IServerConnection _serverConnection;
		private ManagementServer _managementServer;
		private VmoRepositories _repositories;

		private VmoClient()
        {
		    // Repositories hold this instance, so they must be created before ManagementServer is
		    // first read.
		    _repositories = new VmoRepositories(this);
		    // Runs on every construction, including the static placeholder, before any repository
		    // lookup can resolve entity names.
		    EntityNameAttributeHandlerWrapper.ScanAssemblyForClassAttributeEntityName();
        }

        /// <summary>
        /// Creates a VmoClient instance using an IServerConnection object
        /// </summary>
        /// <param name="connection">server connection</param>
        public VmoClient(IServerConnection connection) : this()
        {
            _serverConnection = connection;
        }

		/// <summary>
		/// Gets the management server entity.
		/// </summary>
		/// Internal for not to go beyond the VMO and DRARIVEL Plug-in API scope
		public ManagementServer ManagementServer
        {
            get
            {
				// Loaded lazily on first read and cached; if the lookup returns null, the next
				// read queries again.
				if (_managementServer == null)
				{
					// The fixed identifier names the single management server entity; false is
					// passed through to the generic repository unchanged.
					_managementServer =
						((IVmoRepositories)Repositories).GetGenericRepository<ManagementServer>().GetObjectById("909749AE-88C4-4780-A381-383D691E98FA", false, typeof(ManagementServer));
				}

				return _managementServer;
			}

			internal set { _managementServer = value; } // This is for sdk initialization purpose
        }

		/// <summary>
		/// Gets the IServerConnection instance used to construct the VmoClient instance
		/// </summary>
		public IServerConnection ServerConnection
        {
            get { return _serverConnection; }
        }

		/// <summary>
		/// Gets the VMO repositories for retrieving and deleting concrete entity objects and for searching entities
		/// </summary>
		public VmoRepositories Repositories
		{
			get { return _repositories; }
		}

		/// <summary>
		/// implementation of the Dispose design pattern
		/// </summary>
		public void Dispose()
        {
	        Dispose(true);
	        GC.SuppressFinalize(this);
        }

        /// <summary>
        /// implementation of the Dispose design pattern
        /// </summary>
        /// <param name="disposing">TRUE if this object is being disposed; otherwise FALSE</param>
        protected virtual void Dispose(bool disposing)
        {
	        if (_disposed)
			{
		        return;
	        }

	        // Only the owned connection is released, and only from an explicit Dispose call, not
	        // from a finalizer path.
	        if (disposing && ServerConnection != null)
	        {
		        ServerConnection.Dispose();
	        }

	        // Marked disposed even when the connection is null, so repeated calls do nothing.
	        _disposed = true;
        }

		private bool _disposed;
    }
}
