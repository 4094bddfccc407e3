/*
 * Holds the server create and edit form fields. The Add constructor serves a blank form, while the
 * Update constructor and CopyFrom fill the IP address and name from an existing ServerInstance
 * before calling the base copy.
 */
using Infinias.EAC.RuleAction.Discovery;

namespace Calbevia.MeltaLio
{
	public class ServerInstanceContract : CustomConfigurationBase<ServerInstanceContract, ServerInstance>
	{
		public ServerInstanceContract() : base(RenderMode.Add)
		{
            DefaultHtmlPage = "MeltalioConfig.st";
		}

		public string Name { get; set; }
		
		public string IPAddress { get; set; }

		public bool IPAddressIsError { get; set; }

		public bool PortIsError { get ; set ; }

		public bool UsernameIsError { get; set; }

		public bool PasswordIsError { set; get; }

		public ServerInstanceContract(ServerInstance instance) : base(RenderMode.Update)
		{
            DefaultHtmlPage = "MeltalioConfig.st";
			this.IPAddress = instance.IPAddress;
			this.Name = instance.Name;
			base.CopyFrom(instance);
		}

		public override void CopyFrom(ServerInstance instance)
		{
            DefaultHtmlPage = "MeltalioConfig.st";
			IPAddress = instance.IPAddress;
			Name = instance.Name;
			base.CopyFrom(instance);
		}

		/// <summary>
		/// Accepts every contract, and the IsError flags are never set here.
		/// </summary>
		public override bool Validate()
		{
			return true;
		}
	}
}
