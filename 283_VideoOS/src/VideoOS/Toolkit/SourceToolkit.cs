using System;
using System.Collections.Generic;
using System.Threading;

namespace VideoOS.Toolkit
{
	public class SourceToolkit : Toolkit, ISourceToolkit
	{
		protected unsafe NmToolkit.ImSourceToolkit* m_SourceToolkitPtr;

		public unsafe SourceToolkit(NmToolkit.ImToolkit* toolkit) : base(toolkit)
		{
			m_SourceToolkitPtr = (NmToolkit.ImSourceToolkit*)m_ToolkitPtr;
		}

		public void Connect()
		{
			Connect(new HashSet<string>(), out _, Timeout.InfiniteTimeSpan);
		}

		public void Connect(ISet<string> properties, out ISet<string> availableProperties)
		{
			Connect(properties, out availableProperties, Timeout.InfiniteTimeSpan);
		}

		/// <summary>
		/// Throws NotConnectedException when the source cannot reach what it reads from.
		/// </summary>
		public unsafe void Connect(ISet<string> properties, out ISet<string> availableProperties, TimeSpan timeout)
		{
			if (properties == null)
			{
				throw new ArgumentNullException(nameof(properties));
			}
			CheckNotDeleted();
			if (NmToolkit.Engine.Connect(m_SourceToolkitPtr, properties, out List<string> available) != NmToolkit.Status.Ok)
			{
				throw new NotConnectedException("The toolkit source could not connect");
			}
			availableProperties = new HashSet<string>(available);
		}

		/// <summary>
		/// Does nothing once the toolkit is deleted, so a session can be disconnected twice.
		/// </summary>
		public unsafe void Disconnect()
		{
			if (!IsDeleted)
			{
				NmToolkit.Engine.Disconnect(m_SourceToolkitPtr);
			}
		}
	}
}
