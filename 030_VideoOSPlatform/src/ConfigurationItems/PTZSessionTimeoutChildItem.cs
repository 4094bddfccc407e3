using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
	/// <summary>
	/// PTZ Session Timeout (used Analytics Events) Child Item
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class PTZSessionTimeoutChildItem : IConfigurationChildItem
	{
		internal PTZSessionTimeoutChildItem(ServerId serverId, ConfigurationItem ptzSessionTimeoutChildItem, ConfigurationApiItemWrapper parentWrapper)
			: base(serverId, ptzSessionTimeoutChildItem, parentWrapper)
		{
		}

		/// <summary>
		/// Instantiate a PTZSessionTimeoutChildItem from a Uri
		/// </summary>
		/// <param name="serverId">Server Id created from Uri</param>
		/// <param name="path">Path from Uri</param>
		public PTZSessionTimeoutChildItem(ServerId serverId, string path)
			: base(serverId, path)
		{
		}


		/// <summary>
		/// Instantiate a PTZSessionTimeoutChildItem from a FQID.
		/// </summary>
		/// <param name="fqid">FQID for PTZ session timeout child item</param>
		public PTZSessionTimeoutChildItem(FQID fqid) : base (fqid)
		{
		}

		/// <summary>
		///  Manual PTZ operations are blocked for other users during this period after the last manual PTZ activty on the camera and prioritization level of the current user.
		///  If 0, the session timeout is same as for PausePatroling.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public int ManualPTZTimeout
		{
			get
			{
				// A missing or non-integer value reads as 0, which by the summary means "same as
				// PausePatrolling", so a bad entry is not flagged.
				string sValue = Wrapper.GetPropertyValue("ManualPTZTimeout");
				int iValue = 0;
				if (Int32.TryParse(sValue, out iValue))
				{
					return iValue;
				}
				return 0;
			}
			set
			{
				// Written with the invariant culture and marked dirty so the change counts as
				// unsaved.
				Wrapper.SetPropertyValue("ManualPTZTimeout", value.ToString(CultureInfo.InvariantCulture));
				Wrapper.IsDirty = true;
			}
		}

		/// <summary>
		///  PausePatrollingTimeout is idle time for Patroling sessions. If 0 and ManualPTZTimeout is not 0, PausePatroling timeout is the same as for ManualPTZ.
		///  Both ManualPTZTimeout and PausePatrollingTimeout cannot be zero.
		///  Patrolling timeout can be cancelled by the user by "releasing" a pause for the operator.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public int PausePatrollingTimeout
		{
			get
			{
				// An unparsable value reads as 0, which the summary treats as "follow
				// ManualPTZTimeout".
				string sValue = Wrapper.GetPropertyValue("PausePatrollingTimeout");
				int iValue = 0;
				if (Int32.TryParse(sValue, out iValue))
				{
					return iValue;
				}
				return 0;
			}
			set
			{
				// No check here that both timeouts are non-zero; that rule is not enforced in this
				// class.
				Wrapper.SetPropertyValue("PausePatrollingTimeout", value.ToString(CultureInfo.InvariantCulture));
				Wrapper.IsDirty = true;
			}
		}

		/// <summary>
		///  Manual PTZ operations are blocked for other users during this period after the last manual PTZ activty on the camera and prioritization level of the current user.
		///  Note that no session timeout is applied for the current user. If 0, the session timeout is the same as for the standard ManualPTZTimeout.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public int ReservedPTZTimeout
		{
			get
			{
				// An unparsable value reads as 0, which the summary treats as "same as
				// ManualPTZTimeout".
				string sValue = Wrapper.GetPropertyValue("ReservedPTZTimeout");
				int iValue = 0;
				if (Int32.TryParse(sValue, out iValue))
				{
					return iValue;
				}
				return 0;
			}
			set
			{
				// Stored as invariant text and marked dirty, the same as the other timeouts.
				Wrapper.SetPropertyValue("ReservedPTZTimeout", value.ToString(CultureInfo.InvariantCulture));
				Wrapper.IsDirty = true;
			}
		}

	}
}
