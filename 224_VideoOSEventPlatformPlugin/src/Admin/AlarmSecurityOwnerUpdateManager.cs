/*
 * Works out, on a background worker thread, the users on the configured server and reports them
 * through the inherited FireUpdatedEvent. Each Update aborts any running worker, starts a new one
 * and records its managed thread id under a shared lock. The overridden FireUpdatedEvent forwards
 * only when called from the thread with that id, so a superseded worker's result or error is
 * dropped. Close aborts the worker and resets the id to -1. Helper methods walk the configuration
 * tree to turn a selection into object ids and ask which users are permitted on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Management.Common;
using VideoOS.Event.PlatformPlugin.Shared;
using System.Threading;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    public class AlarmSecurityOwnerUpdateManager : OwnerUpdateManager
    {
        /// <summary>
        /// Worker started by the latest Update; null before the first Update and after Close.
        /// </summary>
        Thread _currentWorkerThread;
        private object _currentWorkerThreadLock = new object();
        private volatile int _currentWorkerThreadId = -1;

        public AlarmSecurityOwnerUpdateManager()
        { }

        /// <summary>
        /// An abort ends the worker with no report; any other failure is reported as an error with
        /// no user list.
        /// </summary>
        private void UpdateOwnerThreadFunc(object obj)
        {
            try
            {
                Tuple<Item[], ManualResetEvent> updateData = obj as Tuple<Item[], ManualResetEvent>;
                var users = GetAllUsersOnServer();
                updateData.Item2.WaitOne();
                FireUpdatedEvent(users, null);
            }
            catch (ThreadAbortException)
            { }
            catch (Exception exc)
            {
                FireUpdatedEvent(null, exc);
            }
        }

        /// <summary>
        /// A subfolder with an empty server id expands to every item of its kind on all servers. A
        /// subfolder with a server id expands to that server's items of the kind, and a plain item
        /// adds its own ObjectId. The ids are de-duplicated as strings before the permission query.
        /// </summary>
        private List<Identity> GetUsersOnMaster(Item[] items)
        {
            var objectIds = new List<Guid>();
            foreach (var item in items)
                if (item != null && item.FQID != null)
                    if (IsAllElement(item))
                        objectIds.AddRange(GetAllItems(item.FQID.Kind));
                    else if (IsAllElementOnServer(item))
                    {
                        if (item.FQID.ServerId != null && item.FQID.ServerId.Id != Guid.Empty)
                            objectIds.AddRange(GetAllItemsOnServer(item.FQID.ServerId.Id, item.FQID.Kind));
                    }
                    else if (IsItemOnServer(item))
                        objectIds.Add(item.FQID.ObjectId);

            var m = new HashSet<string>(objectIds.ConvertAll<string>(o => o.ToString()));
            var i = AlarmSecurityClientManager.GetUsersPermittedByObjectList(Configuration.Instance.ServerFQID.ServerId, m.ToArray());
            return new List<Identity>(i);
        }

        private List<Identity> GetAllUsersOnServer()
        {
            var users = AlarmSecurityClientManager.GetAllUsers(Configuration.Instance.ServerFQID.ServerId);
            return new List<Identity>(users);
        }

        private Guid[] GetAllItems(Guid kind)
        {
            var serverId = new List<Guid>();

            var items = Configuration.Instance.GetItems();
            if (items != null)
                foreach (var item in items)
                    if (item != null && item.FQID != null)
                        serverId.AddRange(GetItemsOnServer(item, kind));
            return serverId.ToArray();
        }

        /// <summary>
        /// Collects only beneath the first matching server item found among the top-level items,
        /// and returns an empty array when none matches.
        /// </summary>
        private Guid[] GetAllItemsOnServer(Guid serverId, Guid kind)
        {
            var items = Configuration.Instance.GetItems();
            if (items != null)
                foreach (var item in items)
                {
                    var server = FindServer(item, serverId);
                    if (server != null)
                        return GetItemsOnServer(server, kind);
                }
            return new Guid[0];
        }

        /// <summary>
        /// Depth-first search for the first Server-kind item with this server id. A branch whose
        /// children throw while loading is skipped.
        /// </summary>
        private Item FindServer(Item item, Guid serverId)
        {
            if (item == null)
                return null;

            if (item.FQID.Kind.Equals(Kind.Server) && item.FQID.ServerId.Id.Equals(serverId))
                return item;

            if (item.HasChildren == HasChildren.Yes ||
                item.HasChildren == HasChildren.LazyLoaded)
                try
                {
                    foreach (var child in item.GetChildren())
                        if (child != null && child.FQID != null)
                        {
                            var server = FindServer(child, serverId);
                            if (server != null)
                                return server;
                        }
                }
                catch
                { }

            return null;
        }

        /// <summary>
        /// Recursively collects ids at and below item: non-folder items of a non-server kind add
        /// their ObjectId, and for Kind.Server the server's own id is added. Example: kind Camera
        /// on a server with two cameras and a camera folder holding a third gives three ids. A
        /// failure while loading children drops only that subtree.
        /// </summary>
        private Guid[] GetItemsOnServer(Item item, Guid kind)
        {
            if (item == null)
                return new Guid[0];
            var objectIds = new List<Guid>();

            if (item.FQID.Kind.Equals(kind) && !kind.Equals(Kind.Server) && item.FQID.FolderType == FolderType.No)
                objectIds.Add(item.FQID.ObjectId);
            else if (item.FQID.Kind.Equals(kind) && kind.Equals(Kind.Server) && item.FQID.Kind.Equals(Kind.Server)) 
                objectIds.Add(item.FQID.ServerId.Id);

            if (item.HasChildren == HasChildren.Yes ||
                item.HasChildren == HasChildren.LazyLoaded)
                try
                {
                    foreach (var child in item.GetChildren())
                        if (child != null && child.FQID != null)
                            objectIds.AddRange(GetItemsOnServer(child, kind));
                }
                catch
                { }

            return objectIds.ToArray();
        }

        private bool IsAllElement(Item item)
        {
            return item.FQID != null &&
                item.FQID.FolderType == FolderType.SubFolder &&
                item.FQID.ServerId != null &&
                item.FQID.ServerId.Id == Guid.Empty &&
                item.FQID.Kind != Guid.Empty;
        }

        private bool IsAllElementOnServer(Item item)
        {
            return item.FQID != null &&
                item.FQID.FolderType == FolderType.SubFolder &&
                item.FQID.ServerId != null &&
                item.FQID.ServerId.Id != Guid.Empty &&
                item.FQID.Kind != Guid.Empty;
        }

        private bool IsItemOnServer(Item item)
        {
            return item.FQID != null &&
                item.FQID.FolderType == FolderType.No &&
                item.FQID.ServerId != null &&
                item.FQID.ServerId.Id != Guid.Empty &&
                item.FQID.ObjectId != Guid.Empty;
        }

        /// <summary>
        /// Reads the id under the lock that Update holds while starting a worker, so a worker that
        /// reports at once still sees its own id. Calls from any other thread, such as a replaced
        /// worker, are ignored.
        /// </summary>
        protected override void FireUpdatedEvent(List<Identity> users, Exception error)
        {
            int currentThreadId = -1;
            lock (_currentWorkerThreadLock)
                currentThreadId = _currentWorkerThreadId;
            
            if (currentThreadId == Thread.CurrentThread.ManagedThreadId)
                base.FireUpdatedEvent(users, error);
        }

        /// <summary>
        /// Resetting to -1, an id no thread has, stops any report from a worker that is still
        /// finishing.
        /// </summary>
        public override void Close()
        {
            lock (_currentWorkerThreadLock)
                if (_currentWorkerThread != null)
                {
                    _currentWorkerThread.Abort();
                    _currentWorkerThread = null;
                    _currentWorkerThreadId = -1;
                }
        }

        /// <summary>
        /// The old worker is aborted and the id replaced within one lock, so at most one worker's
        /// report is forwarded.
        /// </summary>
        public override void Update(Item[] items)
        {
            lock (_currentWorkerThreadLock)
            {
                if (_currentWorkerThread != null)
                    _currentWorkerThread.Abort();

                var manualResetEvent = new ManualResetEvent(false);
                _currentWorkerThread = new Thread(UpdateOwnerThreadFunc);
                _currentWorkerThread.IsBackground = true;
                _currentWorkerThread.Start(new Tuple<Item[], ManualResetEvent>(items, manualResetEvent));
                _currentWorkerThreadId = _currentWorkerThread.ManagedThreadId;
                _currentWorkerThread.Name = string.Format("AlarmSecurityOwnerUpdateManagerWorkerThread_{0}", _currentWorkerThreadId);
                // Releases the worker only after its id and name are set.
                manualResetEvent.Set();

            }
        }
    }
}
