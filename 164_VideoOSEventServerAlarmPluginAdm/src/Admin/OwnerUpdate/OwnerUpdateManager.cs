/*
 * Base for sources of owner identities. Subclasses implement Update and report its outcome through
 * FireUpdatedEvent, which raises Updated synchronously when handlers are attached.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.OwnerUpdate
{
	public abstract class OwnerUpdateManager
	{
		public abstract void Close();

		public abstract void Update(Item[] items);

		public event EventHandler<OwnerUpdateEventArgs> Updated;

		public OwnerUpdateManager()
		{
		}

		protected virtual void FireUpdatedEvent(System.Collections.Generic.List<VideoOS.Management.Common.Identity> users, Exception error)
		{
			// call event delagates
			if (Updated != null)
			{
				Updated(this, new OwnerUpdateEventArgs(users, error));
			}
		}

	}
}
