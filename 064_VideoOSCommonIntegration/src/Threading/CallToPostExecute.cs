using System;

namespace VideoOS.Common.Integration.Threading
{
	/// <summary>
	/// Options for postexecute work item callback methods.
	/// </summary>
	[ Flags ]
	public enum CallToPostExecute
	{
		/// <summary>
		/// Never
		/// </summary>
		Never = 0,
		/// <summary>
		/// When a work item has completed with state IsCanceled
		/// </summary>
		WhenWorkItemCanceled = 1,
		/// <summary>
		/// When a work item has completed without state IsCanceled
		/// </summary>
		WhenWorkItemNotCanceled = 2,
		/// <summary>
		/// Always
		/// </summary>
		Always = 3,
	}

}
