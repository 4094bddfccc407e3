/*
 * Wraps the task that moves hardware to another recording server. DestinationRecordingServer holds
 * the chosen target, its Values companion lists the choices the wrapper reports, and Execute runs
 * the task by name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
	///<summary>Move Hardware task</summary>
	[ExcludeFromCodeCoverage]
	public class MoveHardwareServerTask : ServerTask
	{
		internal MoveHardwareServerTask(Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper) : base (paramWrapper)
		{
		}

		///<summary>Execute task MoveHardware</summary>
		public ServerTask Execute()
		{
		    return new ServerTask(Wrapper.ExecuteMethod("MoveHardware", null));
		}

		///<summary>Possible values for DestinationRecordingServer</summary>
		public Dictionary<string, string> DestinationRecordingServerValues
		{
			// Fetched from the wrapper on every access rather than cached.
			get { return Wrapper.GetEnumValues("DestinationRecordingServer");}
		}

		///<summary>DestinationRecordingServer</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string DestinationRecordingServer
		{
			get
			{
				return Wrapper.GetPropertyValue("DestinationRecordingServer");
			}
			set
			{
				Wrapper.SetPropertyValue("DestinationRecordingServer", value);
				// Flags the wrapper dirty after storing; nothing here checks the value against
				// DestinationRecordingServerValues.
				Wrapper.IsDirty = true;
			}
		}

	} // End MoveHardwareServerTask
} // End namespace
