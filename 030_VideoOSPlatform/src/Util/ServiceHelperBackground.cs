/*
 * Background plugin that starts the messaging infrastructure when the platform initializes it and
 * stops it again on close. Init sets up the message communication manager and then waits for every
 * message client that has not yet started to start. Close shuts the manager down and then waits
 * for every client still open to close. The plugin runs in the Smart Client, Administration,
 * Standalone and Service environments.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Background task for ServiceHelper - initializes service infrastructure.
    /// </summary>
    class ServiceHelperBackground: BackgroundPlugin
    {
        override public void Init()
        {
            // Initialize service communications and message client manager
            MessageCommunicationManager.Init();
            // Blocking on the task means Init returns only once the clients have started, and
            // GetResult rethrows the task's own exception rather than an AggregateException;
            // CancellationToken.None means the start cannot be cancelled.
            MessageClientManager.Instance.StartAllUnStartedAsync(CancellationToken.None).GetAwaiter().GetResult();
        }

        override public void Close()
        {
            // Clean up service connections
            MessageCommunicationManager.Close();
            // This also blocks, so Close returns only after the clients are closed.
            MessageClientManager.Instance.CloseAllUnclosedAsync().GetAwaiter().GetResult();
        }

        override public Guid Id
        {
            get { return _id; }
        }

        override public string Name
        {
            get { return "ServiceHelperBackground"; }
        }

        override public List<EnvironmentType> TargetEnvironments
        {
            get { return _envTypes; }
        }

        #region Private attributes

        List<EnvironmentType> _envTypes = new List<EnvironmentType> { EnvironmentType.SmartClient, EnvironmentType.Administration, EnvironmentType.Standalone, EnvironmentType.Service };
        Guid _id = new Guid("CE400F76-4416-4574-8F48-4591EED5A35B");
        #endregion
    }
}
