/*
 * A stored time profile and the static operations the server runs on it. Each operation opens an
 * `ITimeProfileComponent` from the request context inside a `using` block, so the component is
 * disposed on every exit. Read methods check GENERIC_READ with `HasApplicationPermission` and
 * return null or an empty array when it is missing; the type-filtered ID query instead calls
 * `CheckApplicationPermission`. Create, update and delete check GENERIC_WRITE, validate, write
 * through the component, raise a configuration-changed event, notify the server, and log an audit
 * record only after the component is closed.
 */
using System;
using VideoOS.Management.Server.Log;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server;
	public sealed class TimeProfile
	{
		public string Id
		{
			get;
			set;
		}

		public string Name
		{
			get;
			set;
		}

		public string Description
		{
			get;
			set;
		}

		public TimeProfileType Type
		{
			get;
			set;
		}

		public string DefinitionXml
		{
			get;
			set;
		}

		public DateTime CreatedDate
		{
			get;
			set;
		}

		public DateTime LastModified
		{
			get;
			set;
		}

		public CustomProperty[] CustomProperties
		{
			get;
			set;
		}

		/// <summary>
		/// `timeProfileId` is passed by ref to `CheckObjectId`, so whatever value it leaves there
		/// is the one queried. Null means either no read permission or whatever the component
		/// returns for an unknown ID.
		/// </summary>
		internal static TimeProfile QueryTimeProfile(IGeminiRequestContext requestContext, string timeProfileId)
		{
			TimeProfile timeProfile = null;
			Validation.CheckObjectId(ref timeProfileId, "timeProfileId");
			if (!requestContext.GetSecurityManagerService().HasApplicationPermission(requestContext, "GENERIC_READ"))
			{
				return null;
			}
			using (ITimeProfileComponent timeProfileComponent = requestContext.CreateTimeProfileComponent())
			{
				timeProfile = timeProfileComponent.QueryTimeProfile(timeProfileId);
			}
			return timeProfile;
		}

		/// <summary>
		/// Missing read permission gives an empty array, not null, so callers can iterate the
		/// result without a null check.
		/// </summary>
		internal static string[] QueryTimeProfileIds(IGeminiRequestContext requestContext)
		{
			string[] result = null;
			if (!requestContext.GetSecurityManagerService().HasApplicationPermission(requestContext, "GENERIC_READ"))
			{
				return new string[0];
			}
			using (ITimeProfileComponent timeProfileComponent = requestContext.CreateTimeProfileComponent())
			{
				result = timeProfileComponent.QueryTimeProfileIds();
			}
			return result;
		}

		/// <summary>
		/// Unlike the other reads, permission goes through `CheckApplicationPermission`, with no
		/// empty-array fallback in this method.
		/// </summary>
		internal static string[] QueryTimeProfileIds(IGeminiRequestContext requestContext, TimeProfileType type)
		{
			string[] result = null;
			requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
			using (ITimeProfileComponent timeProfileComponent = requestContext.CreateTimeProfileComponent())
			{
				result = timeProfileComponent.QueryTimeProfileIds(type);
			}
			return result;
		}

		/// <summary>
		/// The `ids` array is forwarded with no per-ID validation here.
		/// </summary>
		internal static TimeProfile[] QueryTimeProfiles(IGeminiRequestContext requestContext, string[] ids)
		{
			TimeProfile[] result = null;
			if (!requestContext.GetSecurityManagerService().HasApplicationPermission(requestContext, "GENERIC_READ"))
			{
				return new TimeProfile[0];
			}
			using (ITimeProfileComponent timeProfileComponent = requestContext.CreateTimeProfileComponent())
			{
				result = timeProfileComponent.QueryTimeProfilesByIds(ids);
			}
			return result;
		}

		/// <summary>
		/// Order matters: permission, then name, then the definition XML checked against `Type`,
		/// all before anything is written. `Id` is replaced by what `GetGuid` returns for the
		/// caller's value. `name` is captured first, so the event carries the requested name, while
		/// the returned object and the audit use the row re-read after the insert.
		/// </summary>
		internal static TimeProfile CreateTimeProfile(IGeminiRequestContext requestContext, TimeProfile timeProfile)
		{
			requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
			string name = timeProfile.Name;
			Validation.CheckName(name, "name");
			Validation.CheckTimeProfileDefinitionXml(timeProfile.DefinitionXml, timeProfile.Type, "definitionXml");
			timeProfile.Id = GeminiResourceComponent.GetGuid(timeProfile.Id);
			using (ITimeProfileComponent timeProfileComponent = requestContext.CreateTimeProfileComponent())
			{
				timeProfileComponent.CreateTimeProfile(timeProfile);
				timeProfile = timeProfileComponent.QueryTimeProfile(timeProfile.Id);
				Integration.FireConfigurationChanged(requestContext, "TimeProfile", timeProfile.Id, EventAction.Added, name);
				Integration.TryNotifyServerAsync();
			}
			// Reached only if the component work above completed without an exception, so a failed
			// create is never audited as created.
			using (VmoLogManager vmoLogManager = new(requestContext))
			{
				vmoLogManager.LogEntryAuditLogger.AuditTimeProfileCreated(timeProfile.Id.ToGuid(), timeProfile.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
			}
			return timeProfile;
		}

		internal static TimeProfile UpdateTimeProfile(IGeminiRequestContext requestContext, TimeProfile timeProfile)
		{
			requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
			// A fresh session ID links the component's update to the `LogSession` call below.
			Guid sessionId = Guid.NewGuid();
			string name = timeProfile.Name;
			Validation.CheckName(name, "name");
			Validation.CheckTimeProfileDefinitionXml(timeProfile.DefinitionXml, timeProfile.Type, "definitionXml");
			using (ITimeProfileComponent timeProfileComponent = requestContext.CreateTimeProfileComponent())
			{
				timeProfileComponent.UpdateTimeProfile(timeProfile, sessionId);
				// Re-reads through `FindTimeProfile`, which opens a second component while this
				// one is still open.
				timeProfile = FindTimeProfile(requestContext, timeProfile.Id);
				Integration.FireConfigurationChanged(requestContext, "TimeProfile", timeProfile.Id, EventAction.Updated, name);
				Integration.TryNotifyServerAsync();
			}
			using (VmoLogManager vmoLogManager = new(requestContext))
			{
				vmoLogManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
			}
			return timeProfile;
		}

		internal static void DeleteTimeProfile(IGeminiRequestContext requestContext, string timeProfileId)
		{
			requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
			Validation.CheckObjectId(ref timeProfileId, "timeProfileId");
			TimeProfile timeProfile = null;
			using (ITimeProfileComponent timeProfileComponent = requestContext.CreateTimeProfileComponent())
			{
				// The profile is read before deletion so its `Id` and `Name` are still available
				// for the audit record afterwards. The change event gets an empty name.
				timeProfile = timeProfileComponent.QueryTimeProfile(timeProfileId);
				timeProfileComponent.DeleteTimeProfile(timeProfileId);
				Integration.FireConfigurationChanged(requestContext, "TimeProfile", timeProfileId, EventAction.Deleted, string.Empty);
				Integration.TryNotifyServerAsync();
			}
			using (VmoLogManager vmoLogManager = new(requestContext))
			{
				vmoLogManager.LogEntryAuditLogger.AuditTimeProfileDelete(timeProfile.Id.ToGuid(), timeProfile.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
			}
		}

		/// <summary>
		/// Opens and disposes its own component rather than reusing the caller's.
		/// </summary>
		private static TimeProfile FindTimeProfile(IGeminiRequestContext requestContext, string timeProfileId)
		{
			using (ITimeProfileComponent timeProfileComponent = requestContext.CreateTimeProfileComponent())
			{
				return timeProfileComponent.QueryTimeProfile(timeProfileId);
			}
		}
	}
