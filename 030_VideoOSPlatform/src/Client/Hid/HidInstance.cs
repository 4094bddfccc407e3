using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace VideoOS.Platform.Client.Hid
{
    /// <summary>
    /// Base class for Hid Instances.
    /// </summary>
    [PublicAPI]
    public abstract class HidInstance
    {
        /// <summary>
        /// Id of this instance.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Name of the instance.
        /// </summary>
        public virtual string Name { get; protected set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">Id of this instance.</param>
        [PublicAPI]
        protected HidInstance(Guid id)
        {
            // Id is fixed for the lifetime of the instance; Name may be changed by derived
            // classes.
            Id = id;
        }

        /// <summary>
        /// Called when the Plugin is created.
        /// </summary>
        [PublicAPI]
        public virtual void Init()
        {
        }

        /// <summary>
        /// Called when the Plugin is closed.
        /// </summary>
        [PublicAPI]
        public virtual void Close()
        {
        }

        /// <summary>
        /// Connects to instance
        /// </summary>
        /// <param name="userDefinedName">User defined name of this instance.</param>
        /// <param name="configurationProperties">The properties for this instance. For instances manually connected by user, the values are provided by the user.</param>
        /// <param name="cancellationToken">Connections will only be retried if not canceled.</param>
        /// <returns>Returns the connect result that contains information if the connection attempt was successful and the list of created HID Inputs.</returns>
        [PublicAPI]
        public abstract Task<ConnectResult> ConnectAsync(string userDefinedName, IEnumerable<HidConfigurationProperty> configurationProperties, CancellationToken cancellationToken);

        /// <summary>
        /// Disconnects from instance
        /// </summary>
        /// <param name="cancellationToken">Disconnects will only be retried if not canceled.</param>
        [PublicAPI]
        public abstract Task DisconnectAsync(CancellationToken cancellationToken);
    }
}
