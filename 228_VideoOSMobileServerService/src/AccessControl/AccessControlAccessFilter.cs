using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Microsoft.Extensions.Logging;

using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.Management.Common;
using VideoOS.Mobile.Portable;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Login;
using VideoOS.Platform.Proxy.SecurityApi;
using VideoOS.Platform.Util;

namespace VideoOS.Mobile.Server.Service.AccessControl
{
	internal class AccessControlAccessFilter : IAccessControlAccessFilter, IDisposable
	{
		private SecurityApiClient? _client;
		private WorkState _state = WorkState.Disabled;

		/// <summary>
		/// Possible states: Disabled lets everything through, Enabled filters against the user's
		/// allowed units, and Blocked hides everything.
		/// </summary>
		internal AccessControlAccessFilter(LoginSettings loginSettings)
		{
			//Pre 25.3 software we can't filter access control
			if (HasServerSupport(loginSettings))
			{
				try
				{
					// Administrators have access to everyting, don't need to check further
					if (loginSettings.GroupMemberShip.Any(g => g.Equals(SecurityAccess.AdministratorRoleId.ToString(), StringComparison.OrdinalIgnoreCase)))
					{
						_state = WorkState.Disabled;
						return;
					}

					_client = new SecurityApiClient();
					_client.Initialize(loginSettings, false);
					_state = WorkState.Enabled;
				}
				catch (Exception ex)
				{
					Log.Instance.LogError(ex, "AccessControlAccessFilter Initialization failed");
					_state = WorkState.Blocked;
					_client = null;
				}
			}
			else
			{
				_state = WorkState.Disabled;
			}
		}

		private static bool HasServerSupport(LoginSettings loginSettings)
		{
			// The major and minor parts are compared numerically against 25.3.
			return !VideoOS.Platform.Proxy.RestApi.RestApiBase.IsVersionBelow(loginSettings.ServerProductInfo.ProductVersion, 25, 3);
		}

		private static bool IsAvailable(ObjectPermissionsModel[]? objectsAvailable, AccessControlElement? element)
		{
			// A null permission list counts as no access.
			if (objectsAvailable == null) { return false; }

			return objectsAvailable.Any(o => (o.id == element?.Id));
		}

		private static bool IsAvailable(ObjectPermissionsModel[]? objectsAvailable, Guid id)
		{
			if (objectsAvailable == null) { return false; }

			return objectsAvailable.Any(o => o.id == id);
		}

		/// <summary>
		/// Filter a single element
		/// </summary>
		/// <typeparam name="T">Of type AccessControlElement</typeparam>
		/// <param name="element">Element</param>
		/// <returns>The element if permitted, else null </returns>
		public T? Filter<T>(T element) where T : AccessControlElement
		{
			switch (_state)
			{
				case WorkState.Enabled:
					// Permissions are fetched fresh on every call, so each single-element filter
					// makes a server request.
					var r = _client?.GetAvailableObjects(SecurityNamespaceIdentifier.AccessControlUnits);
					bool ok = IsAvailable(r, element);
					if (!ok) return null;
					return element;
				case WorkState.Disabled:
					return element;
				default: // Blocked:
					return null;
			}
		}

		/// <summary>
		/// Filter a list of elements of same type
		/// </summary>
		/// <typeparam name="T">Element type</typeparam>
		/// <param name="elements">List</param>
		/// <returns></returns>
		public IEnumerable<T> Filter<T>(IEnumerable<T> elements) where T : AccessControlElement
		{
			switch (_state)
			{
				case WorkState.Enabled:
					// The permissions are fetched once per list. ToList runs the filter now, so
					// the snapshot is not reused on later enumeration.
					var objectsAvailable = _client?.GetAvailableObjects(SecurityNamespaceIdentifier.AccessControlUnits);
					return elements.Where(element =>
					{
						bool ok = IsAvailable(objectsAvailable, element);
						return ok;
					}).ToList();
				case WorkState.Disabled:
					return elements;
				default: // Blocked:
					return [];
			}
		}

		/// <summary>
		/// Filter a single event
		/// </summary>
		/// <param name="line">Event</param>
		/// <returns></returns>
		public AccessControlEventLine? Filter(AccessControlEventLine line)
		{
			switch (_state)
			{
				case WorkState.Enabled:
					var r = _client?.GetAvailableObjects(SecurityNamespaceIdentifier.AccessControlUnits);
					bool ok = IsAvailable(r, line.FullEvent.AccessControlEventSourceId);
					if (!ok) return null;
					return line;
				case WorkState.Disabled:
					return line;
				default: // Blocked:
					return null;
			}
		}

		/// <summary>
		/// Filter list of events
		/// </summary>
		/// <param name="lines">Events</param>
		/// <returns></returns>
		public IEnumerable<AccessControlEventLine> Filter(IEnumerable<AccessControlEventLine> lines)
		{
			switch (_state)
			{
				case WorkState.Enabled:
					var objectsAvailable = _client?.GetAvailableObjects(SecurityNamespaceIdentifier.AccessControlUnits);
					return lines.Where(line =>
					{
						bool ok = IsAvailable(objectsAvailable, line.FullEvent.AccessControlEventSourceId);
						return ok;
					}).ToList();
				case WorkState.Disabled:
					return lines;
				default: // Blocked:
					return [];
			}
		}

		/// <summary>
		/// Check to see if the userId is an administrator
		/// </summary>
		/// <param name="userId">User id</param>
		/// <returns></returns>
		public static bool IsAdministrator(string userId)
		{
			// This looks up the administrator role on the configured management server and
			// compares user SIDs case-insensitively.
			Role adminRole = new( VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId, $"Role[{SecurityAccess.AdministratorRoleId}]");
			return adminRole.UserFolder.Users.Any(u => u.Sid.Equals(userId, StringComparison.OrdinalIgnoreCase));
		}
		/// <summary>
		/// Check to see if user has access control permission to object.
		/// </summary>
		/// <param name="userId">The user identifier</param>
		/// <param name="objectId">The Object id</param>
		/// <returns>true if user has permission, false otherwise.</returns>
		public static bool HasAccessControlPermission(string userId, Guid objectId)
		{
			try
			{
				LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId);
				//Pre 25.3 software we can't filter access control
				if (HasServerSupport(loginSettings))
				{
					// Administrators skip the per-object query entirely.
					if (IsAdministrator(userId)) return true;
					using SecurityApiClient client = new();
					client.Initialize(loginSettings, false, userId);
					var r = client?.GetAvailableObjects(SecurityNamespaceIdentifier.AccessControlUnits);
					bool ok = IsAvailable(r, objectId);
					return ok;
				}
				// On servers without support, every object is allowed. Any failure denies access
				// instead.
				return true;
			}
			catch (Exception ex)
			{
				Log.Instance.LogError(ex, "AccessControlAccessFilter HasAccessControlPermission failed");
				return false;
			}
		}

		private enum WorkState
		{
			Enabled,
			Disabled,
			Blocked,
		}

		#region IDisposable
		private bool disposedValue = false;
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					_client?.Dispose();
					_client = null;
				}

				disposedValue = true;
			}
		}

		// Den här koden läggs till korrekt för att implementera det släppbara mönstret.
		public void Dispose()
		{
			// Ändra inte den här koden. Lägg till kod för rensning i metoden Dispose(bool disposing) ovan.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion IDisposable
	}
}
