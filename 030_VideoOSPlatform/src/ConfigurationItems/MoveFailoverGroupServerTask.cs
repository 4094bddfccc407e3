/*
 * Wraps the task that moves a failover group: two string properties name the server and group, and
 * Position is an integer kept as text in the wrapper. Execute runs the task by name and returns a
 * new ServerTask.
 */
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
	///<summary>Move Failover Group task</summary>
	[ExcludeFromCodeCoverage]
	public class MoveFailoverGroupServerTask : ServerTask
	{
		internal MoveFailoverGroupServerTask(Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper) : base (paramWrapper)
		{
		}

		///<summary>Execute task MoveFailoverGroup</summary>
		public ServerTask Execute()
		{
		    return new ServerTask(Wrapper.ExecuteMethod("MoveFailoverGroup", null));
		}

		///<summary>FailoverServer</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string FailoverServer
		{
			get
			{
				return Wrapper.GetPropertyValue("FailoverServer");
			}
			set
			{
				Wrapper.SetPropertyValue("FailoverServer", value);
				Wrapper.IsDirty = true;
			}
		}

		///<summary>FailoverGroup</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string FailoverGroup
		{
			get
			{
				return Wrapper.GetPropertyValue("FailoverGroup");
			}
			set
			{
				Wrapper.SetPropertyValue("FailoverGroup", value);
				Wrapper.IsDirty = true;
			}
		}

		///<summary>Position</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public int Position
		{
			get
			{
				string tempValue = Wrapper.GetPropertyValue("Position");
				int retVal;
				// Unreadable or missing text reads as 0, so a stored "abc" and a stored "0" look
				// the same to callers.
				return int.TryParse(tempValue,out retVal) ? retVal : 0;
			}
			set
			{
				// Invariant culture keeps the text plain digits, for example 12 becomes "12" and
				// -3 becomes "-3".
				Wrapper.SetPropertyValue("Position", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
				Wrapper.IsDirty = true;
			}
		}

	} // End MoveFailoverGroupServerTask
} // End namespace
