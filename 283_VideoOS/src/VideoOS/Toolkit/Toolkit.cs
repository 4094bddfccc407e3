using System;

namespace VideoOS.Toolkit
{
	/// <summary>
	/// Base of the managed toolkits: holds the engine's toolkit, which the factory that made it
	/// releases on DeleteInstance. Derived classes view the same native object through their own
	/// interface pointer.
	/// </summary>
	public abstract class Toolkit : IToolkit
	{
		protected unsafe NmToolkit.ImToolkit* m_ToolkitPtr;

		protected unsafe Toolkit(NmToolkit.ImToolkit* toolkit)
		{
			if (toolkit == null)
			{
				throw new ArgumentNullException(nameof(toolkit));
			}
			m_ToolkitPtr = toolkit;
		}

		/// <summary>
		/// True once the factory has deleted this toolkit.
		/// </summary>
		protected unsafe bool IsDeleted => m_ToolkitPtr == null;

		public unsafe void UpdateConfiguration(string key, string value)
		{
			CheckNotDeleted();
			NmToolkit.Engine.UpdateConfiguration(m_ToolkitPtr, key, value);
		}

		protected void CheckNotDeleted()
		{
			if (IsDeleted)
			{
				throw new ObjectDisposedException(GetType().Name);
			}
		}

		/// <summary>
		/// Releases the engine's toolkit; later calls do nothing.
		/// </summary>
		internal unsafe void Release()
		{
			NmToolkit.ImToolkit* toolkit = m_ToolkitPtr;
			m_ToolkitPtr = null;
			NmToolkit.Engine.ReleaseToolkit(toolkit);
		}
	}
}
