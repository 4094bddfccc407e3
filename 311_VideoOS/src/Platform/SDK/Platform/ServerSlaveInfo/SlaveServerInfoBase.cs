/*
 * Abstract base for the login details of a slave server: subclasses fill the protected-set
 * properties in their constructors and supply login settings through GetLoginSettings.
 */
using System;
using System.Threading;
using VideoOS.Platform.Login;
using VideoOS.Platform.SDK.Config;

namespace VideoOS.Platform.SDK.Platform.ServerSlaveInfo
{
	internal abstract class SlaveServerInfoBase:IServerSlaveInfo
	{
		public ManualResetEvent DoneEvent { get; protected set; }

		public ISystemInfo MasterInfo { get; protected set; }

		public Uri ServerUri { get; protected set; }

		public bool SecureOnly { get; protected set; }

		public Guid ServerId { get; protected set; }

		public UserContext UserContext { get; protected set; }

		/// <summary>
		/// Starts false and has a public setter, unlike the other properties.
		/// </summary>
		public bool LoggedIn { get; set; } = false;

		public abstract LoginSettings GetLoginSettings();

		protected SlaveServerInfoBase(){}
	}
}
