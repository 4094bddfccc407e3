/*
 * Keeps one set of communication client wrappers for each configured access controller and runs
 * the connect and disconnect lifecycle. Connect rebuilds the clients under a write lock, then
 * starts the event and credential holder managers. Disconnect closes and drops every client before
 * stopping those managers. GetClient looks up a wrapper by controller URI and wrapper type under a
 * read lock, so lookups can run together but wait while clients are rebuilt or closed.
 */
namespace VideoOS.PriteTia.Plugin
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Runtime.Remoting.Messaging;
    using System.Threading;
    using VideoOS.PriteTia.Communication.Clients;
    using VideoOS.Platform.AccessControl.Plugin;

    public class ConnectionManager : ACConnectionManager
    {
        private ISystem _system;
        private ReaderWriterLockSlim _clientRWLock = new ReaderWriterLockSlim();
        /// <summary>
        /// Keyed by controller URI plus wrapper type, so each controller gets one wrapper of each
        /// of the five types made in CreateClients.
        /// </summary>
        private Dictionary<Tuple<Uri,Type>, IClientWrapper> _clients = new Dictionary<Tuple<Uri, Type>, IClientWrapper>();

        public bool Connected { get; private set; }

        internal ConnectionManager(ISystem system)
        {            
            this._system = system;
        }

        public override void Connect()
        {
            Connected = true;
            // Clients are created before the managers start, and GetClient throws until this has
            // run.
            CreateClients();
            _system.EventManager.Start();
            _system.CredentialHolderManager.Start();
        }

        public override void Disconnect()
        {
            Connected = false;
            // Once the dictionary is empty, GetClient throws "Not connected." for every URI.
            CloseClients();
            _system.EventManager.Stop();
            _system.CredentialHolderManager.Stop();
        }

        internal T GetClient<T>(Uri uri) where T : class, IClientWrapper
        {
            _clientRWLock.EnterReadLock();
            try
            {
                IClientWrapper wrapper;
                // The key uses the exact type T, so asking for a base or interface type finds no
                // entry.
                if (_clients.TryGetValue(new Tuple<Uri, Type>(uri, typeof(T)), out wrapper))
                    return (T)wrapper;

                // Reached both when disconnected and when the URI is not one of the configured
                // controllers.
                throw new AxisCommunicationException("Not connected.");
            }
            finally 
            { 
                _clientRWLock.ExitReadLock();
            }
        }

        private void CreateClients()
        {
            _clientRWLock.EnterWriteLock();
            try
            {
                // Clearing first lets a repeated Connect rebuild the set instead of adding the
                // same keys twice.
                _clients.Clear();

                foreach (var item in _system.ConfigurationManager.AccessControllers)
                {
                    // Dictionary.Add throws on a duplicate key, so two controllers with the same
                    // URI stop creation partway, and the finally block still releases the lock.
                    _clients.Add(new Tuple<Uri, Type>(item.Uri, typeof(ConnectionClientWrapper)), new ConnectionClientWrapper(item.Uri, _system.Config.UserName, _system.Config.Password));
                    _clients.Add(new Tuple<Uri, Type>(item.Uri, typeof(DoorControlClientWrapper)), new DoorControlClientWrapper(item.Uri, _system.Config.UserName, _system.Config.Password));
                    _clients.Add(new Tuple<Uri, Type>(item.Uri, typeof(EventClientWrapper)), new EventClientWrapper(item.Uri, _system.Config.UserName, _system.Config.Password));
                    _clients.Add(new Tuple<Uri, Type>(item.Uri, typeof(PacsClientWrapper)), new PacsClientWrapper(item.Uri, _system.Config.UserName, _system.Config.Password));
                    _clients.Add(new Tuple<Uri, Type>(item.Uri, typeof(UserClientWrapper)), new UserClientWrapper(item.Uri, _system.Config.UserName, _system.Config.Password));
                }

                ACUtil.Log(false, "AxisDoorController.ConnectionManager", "Clients created.");
            }
            finally 
            { 
                _clientRWLock.ExitWriteLock();
            }
        }

        private void CloseClients()
        {
            _clientRWLock.EnterWriteLock();
            try
            {
                foreach(var item in _clients.Values)
                {
                    // Every wrapper is closed while the write lock is held, so no reader can get a
                    // client that is being closed.
                    item.Close();
                }
                _clients.Clear();

                ACUtil.Log(false, "AxisDoorController.ConnectionManager", "Clients closed.");
            }
            finally 
            { 
                _clientRWLock.ExitWriteLock();
            }
        }
    }
}
