/*
 * Wraps a generated security service client so the rest of the library can manage roles,
 * identities, role membership, security namespaces, access control entries, time-based access
 * entries and permission checks. Every operation works through ServiceClient, the one piece of
 * state they share, which Initialize creates or replaces. Most operations pass the service call to
 * the base class's CallWithRetry, hand any failure to ThrowConvertedExceptionIfNeeded, and rethrow
 * the original exception if that call returns. Role results are turned into property-bag
 * VMOWebserviceObjects, and back into RoleInfo for create and update, by the private converters at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using VideoOS.Management.Common;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.VmoClient.Proxy
{
	/// <summary>
	/// Wrapper for SecurityService web service.
	/// </summary>
	public sealed class SecurityProxy : ProxyClientServiceBase<SecurityServiceClient>
	{
		/// <inheritdoc/>
		public override string ServiceName => ResolveServiceName("SecurityService");

		/// <inheritdoc/>
		public override Uri ServiceAddress => new Uri("urn:videoos:management:server:securityservice");

		/// <inheritdoc/>
		public override ICommunicationObject CommunicationObject
		{
			// Exposes the client's channel factory as the communication object; before Initialize
			// has created a client this yields null.
			get
			{
				if (ServiceClient != null)
				{
					return ServiceClient.ChannelFactory;
				}

				return null;
			}
		}

		/// <summary>
		/// The ServerConnection goes to the base class, whose GetBinding, GetEndpointAddress and
		/// configuration helpers Initialize relies on.
		/// </summary>
		internal SecurityProxy(ServerConnection serverConnection) : base(serverConnection)
		{
		}

		/// <inheritdoc/>
		public override void Initialize()
		{
			// An existing client is shut down before it is replaced, so calling Initialize again
			// rebuilds the connection from scratch instead of leaving the old channel open.
			if (ServiceClient != null)
			{
				try
				{
					ServiceClient.Close();
				}
				catch (OutOfMemoryException)
				{
					// An out-of-memory failure is passed on unchanged; every other failure of
					// Close falls through to Abort below.
					throw;
				}
				catch
				{
					// Abort tears the channel down without the graceful close exchange, so a
					// faulted or unreachable client is still released and the replacement goes
					// ahead.
					ServiceClient.Abort();
				}
			}

			var binding = GetBinding();
			var endpointAddress = GetEndpointAddress();
			// The endpoint and credentials can only be configured once the client exists, so this
			// construction must come before the two Configure calls.
			ServiceClient = new SecurityServiceClient(binding, endpointAddress);
			ConfigureEndpoint(ServiceClient.Endpoint);
			ConfigureCredentials(ServiceClient.ClientCredentials);
			// Set last, so an exception in any step above leaves IsInitialized at its earlier
			// value.
			IsInitialized = true;
		}

		internal VMOWebserviceObject[] QueryRoles()
		{
			RoleInfo[] roles;
			try
			{
				// Pattern shared by the operations below: ThrowConvertedExceptionIfNeeded may
				// throw a different exception for this failure; if it returns instead, the bare
				// throw rethrows the original exception with its stack trace intact.
				roles = CallWithRetry(() => ServiceClient.QueryRoles());
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}

			// Each RoleInfo becomes a VMOWebserviceObject; see ConvertToVMOWebserviceObjects for
			// how null arrays and elements are handled.
			return ConvertToVMOWebserviceObjects(roles);
		}

		internal VMOWebserviceObject QueryRoleById(string id)
		{
			RoleInfo role;
			try
			{
				role = CallWithRetry(() => ServiceClient.QueryRoleById(id));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}

			// A null role from the service comes back as null here, not as an exception.
			return ConvertToVMOWebserviceObject(role);
		}

		internal VMOWebserviceObject QueryRoleByName(string name)
		{
			RoleInfo role;
			try
			{
				role = CallWithRetry(() => ServiceClient.QueryRoleByName(name));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}

			return ConvertToVMOWebserviceObject(role);
		}

		internal VMOWebserviceObject CreateRole(VMOWebserviceObject roleInfo)
		{
			RoleInfo newRole = null;
			try
			{
				// Conversion runs inside the try, so a failure reading the property bag also goes
				// through ThrowConvertedExceptionIfNeeded. Only Name and Description reach the
				// service; the input's Id, type and timestamp are not sent.
				var role = ConvertToRoleInfo(roleInfo);
				newRole = CallWithRetry(() => ServiceClient.CreateRole(role.Name, role.Description));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}

			return ConvertToVMOWebserviceObject(newRole);
		}

		internal VMOWebserviceObject UpdateRole(VMOWebserviceObject roleInfo)
		{
			RoleInfo newRole = null;
			try
			{
				var role = ConvertToRoleInfo(roleInfo);
				// The role is identified by Id, which ConvertToRoleInfo takes from the "Id"
				// property when present and from the object's own Id otherwise.
				newRole = CallWithRetry(() => ServiceClient.UpdateRole(role.Id, role.Name, role.Description));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}

			return ConvertToVMOWebserviceObject(newRole);
		}

		internal void DeleteRole(string roleId)
		{
			try
			{
				CallWithRetry(() => ServiceClient.DeleteRole(roleId));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		public SecurityNamespaceInfo[] QuerySecurityNamespaces(string namespaceId)
		{
			SecurityNamespaceInfo[] nameSpace = null;
			try
			{
				nameSpace = CallWithRetry(() => ServiceClient.QuerySecurityNamespaces(namespaceId));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
			return nameSpace;
		}

		internal AccessControlEntry[] QueryPermissions(string namespaceId, string securityToken, string identity)
		{
			AccessControlEntry[] entitity = null;
			try
			{
				entitity = CallWithRetry(() => ServiceClient.QueryPermissions(namespaceId, securityToken, identity));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
			return entitity;
		}

		internal void AddPermissions(string namespaceId, string securityToken, AccessControlEntry[] entries)
		{
			try
			{
				// Unlike most operations here, this method and the two that follow call the client
				// directly rather than through CallWithRetry; failures still take the same
				// conversion path.
				ServiceClient.AddPermissions(namespaceId, securityToken, entries);
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal void RemovePermissions(string namespaceId, string securityToken, AccessControlEntry[] entries)
		{
			try
			{
				ServiceClient.RemovePermissions(namespaceId, securityToken, entries);
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal void AddRemovePermissions(string namespaceId, string securityToken, AccessControlEntry[] addEntries, AccessControlEntry[] removeEntries)
		{
			try
			{
				// Both the entries to add and the entries to remove are sent in a single request.
				ServiceClient.AddRemovePermissions(namespaceId, securityToken, addEntries, removeEntries);
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal Identity ReadIdentity(SearchFactor searchFactor, string factoryValue, QueryMembership queryMembership)
		{
			Identity[] identities;
			try
			{
				// The single search value is wrapped in a one-element array so the batch
				// ReadIdentities operation serves both single and multiple lookups.
				identities = CallWithRetry(() => ServiceClient.ReadIdentities(searchFactor, new[] { factoryValue }, queryMembership));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}

			// A null or empty result maps to null; when the service returns several matches, only
			// the first is kept, e.g. [A, B] yields A.
			return identities == null || identities.Length == 0 ? null : identities[0];
		}

		internal Identity[] ReadIdentities(SearchFactor searchFactor, string[] factoryValues, QueryMembership queryMembership)
		{
			try
			{
				return CallWithRetry(() => ServiceClient.ReadIdentities(searchFactor, factoryValues, queryMembership));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal Identity ReadIdentityFromSource(SearchFactor searchFactor, string factorValue)
		{
			Identity identity = null;
			try
			{
				identity = CallWithRetry(() => ServiceClient.ReadIdentityFromSource(searchFactor, factorValue));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}

			return identity;
		}

		internal void RemoveIdentity(string userSid)
		{
			try
			{
				CallWithRetry(() => ServiceClient.RemoveIdentity(userSid));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal Identity[] QueryRoleMembers(string roleId)
		{
			try
			{
				return CallWithRetry(() => ServiceClient.QueryRoleMembers(roleId));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal Identity[] QueryRoleMembersExtended(string roleId, QueryMembership queryMembership, bool includeMappedExternalUsers)
		{
			try
			{
				return CallWithRetry(() => ServiceClient.QueryRoleMembersExtended(roleId, queryMembership, includeMappedExternalUsers));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal VMOWebserviceObject CopyRole(string sourceRoleId, string name, string description)
		{
			RoleInfo newRole = null;
			try
			{
				newRole = CallWithRetry(() => ServiceClient.CopyRole(sourceRoleId, name, description));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}

			return ConvertToVMOWebserviceObject(newRole);
		}

		internal Identity AddMemberToRole(string roleId, string memberSid)
		{
			Identity member = null;
			try
			{
				member = CallWithRetry(() => ServiceClient.AddMemberToRole(roleId, memberSid));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}

			return member;
		}

		internal void RemoveMemberFromRole(string roleId, string memberSid)
		{
			try
			{
				CallWithRetry(() => ServiceClient.RemoveMemberFromRole(roleId, memberSid));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal SecurityAction[] QueryObjectClassActions(string classId)
		{
			try
			{
				return CallWithRetry(() => ServiceClient.QueryObjectClassActions(classId));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		public void RegisterObject(string objectId, string classId)
		{
			try
			{
				// The third argument to RegisterSecurityObject is always null from this method.
				CallWithRetry(() => ServiceClient.RegisterSecurityObject(objectId, classId, null));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal void UnregisterObject(string objectId)
		{
			try
			{
				CallWithRetry(() => ServiceClient.UnregisterSecurityObject(objectId));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal void CheckPermission(string objectId, string actionId)
		{
			try
			{
				CallWithRetry(() => ServiceClient.CheckPermission(objectId, actionId));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal AccessControlEntry[] QueryAccessControlList(string objectId)
		{
			try
			{
				return CallWithRetry(() => ServiceClient.QueryAccessControlList(objectId));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		/// <summary>
		/// This overload routes to QueryAccessControlListByIdentity; both parameters are strings,
		/// so swapping identity and objectId at a call site compiles but queries something else.
		/// </summary>
		internal AccessControlEntry[] QueryAccessControlList(string identity, string objectId)
		{
			try
			{
				return CallWithRetry(() => ServiceClient.QueryAccessControlListByIdentity(identity, objectId));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal void AddAccessControlEntries(string objectId, AccessControlEntry[] entries)
		{
			try
			{
				CallWithRetry(() => ServiceClient.AddAccessControlEntries(objectId, entries));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		public void CreateSecurityNamespace(SecurityNamespaceInfo info, string orderAfterNamespaceId)
		{
			try
			{
				CallWithRetry(() => ServiceClient.CreateSecurityNamespace(info, orderAfterNamespaceId));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		public void UpdateSecurityNamespace(SecurityNamespaceInfo info)
		{
			try
			{
				CallWithRetry(() => ServiceClient.UpdateSecurityNamespace(info));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal void DeleteSecurityNamespace(string namespaceId)
		{
			try
			{
				CallWithRetry(() => ServiceClient.DeleteSecurityNamespace(namespaceId));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal void RemoveAccessControlEntries(string objectId, AccessControlEntry[] entries)
		{
			try
			{
				CallWithRetry(() => ServiceClient.RemoveAccessControlEntries(objectId, entries));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal void ReplaceAccessControlEntries(string objectId, AccessControlEntry[] entries)
		{
			try
			{
				CallWithRetry(() => ServiceClient.ReplaceAccessControlEntries(objectId, entries));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal void SetInheritance(string objectId, string parentObjectId)
		{
			try
			{
				CallWithRetry(() => ServiceClient.SetInheritance(objectId, parentObjectId));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal bool[] IsPermittedByIdentityList(string[] identityList, string actionId, string objectId)
		{
			try
			{
				return CallWithRetry(() => ServiceClient.IsPermittedByIdentityList(identityList, actionId, objectId));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal bool[] IsPermittedByActionList(string identity, string[] actionIdList, string objectId)
		{
			try
			{
				return CallWithRetry(() => ServiceClient.IsPermittedByActionList(identity, actionIdList, objectId));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal bool[] IsPermittedByObjectList(string identity, string actionId, string[] objectIdList)
		{
			try
			{
				return CallWithRetry(() => ServiceClient.IsPermittedByObjectList(identity, actionId, objectIdList));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal bool IsPermittedTimeBasedAction(string actionId, string objectId)
		{
			try
			{
				return CallWithRetry(() => ServiceClient.IsPermittedTimeBasedAction(actionId, objectId));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal AccessControlTimeProfileEntry QueryTimeBasedAccessEntry(string identity, string actionId, string objectId)
		{
			AccessControlTimeProfileEntry accessControlTimeProfileEntry = null;
			try
			{
				// The service takes objectId, identity, actionId in that order, while this method
				// takes identity, actionId, objectId; the same reordering applies to the
				// create/update and delete methods below.
				accessControlTimeProfileEntry = CallWithRetry(() => ServiceClient.QueryAccessControlTimeProfileEntry(objectId, identity, actionId));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}

			return accessControlTimeProfileEntry;
		}

		internal AccessControlTimeProfileEntry CreateUpdateTimeBasedAccessEntry(string identity, string actionId, string objectId, string timeProfileId, bool isDefaultTimeProfile)
		{
			AccessControlTimeProfileEntry accessControlTimeProfileEntry = null;
			try
			{
				// timeProfileId and isDefaultTimeProfile follow the three reordered identifiers
				// unchanged.
				accessControlTimeProfileEntry = CallWithRetry(() => ServiceClient.AddUpdateAccessControlTimeProfileEntry(objectId, identity, actionId, timeProfileId, isDefaultTimeProfile));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}

			return accessControlTimeProfileEntry;
		}

		internal void DeleteTimeBasedAccessEntry(string identity, string actionId, string objectId)
		{
			try
			{
				CallWithRetry(() => ServiceClient.DeleteAccessControlTimeProfile(objectId, identity, actionId));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal bool[] HasPermissionByIdentityList(string namespaceId, string[] identityList, string actionId, string objectId)
		{
			try
			{
				return CallWithRetry(() => ServiceClient.HasPermissionByIdentityList(namespaceId, identityList, actionId, objectId));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal bool[] HasPermissionByActionList(string namespaceId, string identity, string[] actionList, string objectId)
		{
			try
			{
				return CallWithRetry(() => ServiceClient.HasPermissionByActionList(namespaceId, identity, actionList, objectId));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal bool[] HasPermissionByActionListCurrentUser(string namespaceId, string[] actionList, string objectId)
		{
			try
			{
				// Unlike HasPermissionByActionList, no identity is sent; only the namespace,
				// action list and object go to the service.
				return CallWithRetry(() => ServiceClient.HasPermissionByActionListCurrentUser(namespaceId, actionList, objectId));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		internal bool[] HasPermissionByObjectList(string namespaceId, string identity, string actionId, string[] objectList)
		{
			try
			{
				return CallWithRetry(() => ServiceClient.HasPermissionByObjectList(namespaceId, identity, actionId, objectList));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		private static VMOWebserviceObject ConvertToVMOWebserviceObject(RoleInfo roleInfo)
		{
			// Null passes straight through, which is how the single-role queries return null for a
			// missing role.
			if (roleInfo == null)
			{
				return null;
			}

			// The role's Id serves both as the "Id" property and as the object's own id, with
			// "Role" as its type name and an empty relation collection; the role type is stored as
			// its string form from ToString.
			return
				new VMOWebserviceObject(
					new VmoPropertyCollection
						{
							{ "Id", roleInfo.Id },
							{ "Name", roleInfo.Name },
							{ "Description", roleInfo.Description },
							{ "LastModified", roleInfo.LastModified },
							{ "RoleType", roleInfo.Type.ToString() }
						},
					new VmoRelationCollection(), roleInfo.Id, "Role");
		}

		private static VMOWebserviceObject[] ConvertToVMOWebserviceObjects(RoleInfo[] roleInfo)
		{
			List<VMOWebserviceObject> result = new List<VMOWebserviceObject>();
			// A null array from the service makes this loop throw NullReferenceException; null
			// elements become null entries in the result, keeping positions aligned with the
			// input.
			foreach (var r in roleInfo)
			{
				result.Add(ConvertToVMOWebserviceObject(r));
			}

			return result.ToArray();
		}

		private static RoleInfo ConvertToRoleInfo(VMOWebserviceObject vmoWebserviceObject)
		{
			// Starts from the object's own Id, then each property that is present overwrites its
			// field; absent properties leave the RoleInfo defaults untouched.
			var roleInfo = new RoleInfo
				{
					Id = vmoWebserviceObject.Id
				};

			if (vmoWebserviceObject.Properties.ContainsKey("Id"))
			{
				// When both are present, the "Id" property wins over vmoWebserviceObject.Id.
				roleInfo.Id = vmoWebserviceObject.Properties.GetPropertyValue<string>("Id");
			}

			if (vmoWebserviceObject.Properties.ContainsKey("Name"))
			{
				roleInfo.Name = vmoWebserviceObject.Properties.GetPropertyValue<string>("Name");
			}

			if (vmoWebserviceObject.Properties.ContainsKey("Description"))
			{
				roleInfo.Description = vmoWebserviceObject.Properties.GetPropertyValue<string>("Description");
			}

			if (vmoWebserviceObject.Properties.ContainsKey("RoleType"))
			{
				roleInfo.Type = vmoWebserviceObject.Properties.GetPropertyValue<RoleType>("RoleType");
			}

			if (vmoWebserviceObject.Properties.ContainsKey("LastModified"))
			{
				roleInfo.LastModified = vmoWebserviceObject.Properties.GetPropertyValue<DateTime>("LastModified");
			}

			return roleInfo;
		}
	}
}
