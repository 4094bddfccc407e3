/*
 * Wraps a WCF FailoverServerServiceClient so callers can query, create, update, delete, enable,
 * disable, stop and move failover servers using generic VMOWebserviceObject property bags instead
 * of FailoverServerInfo. The shared ServiceClient is assigned only in Initialize, so Initialize
 * has to run before any operation. Each operation passes its service call to CallWithRetry, hands
 * any exception to ThrowConvertedExceptionIfNeeded, and rethrows the original if that returns.
 * Results are mapped back through ConvertToVMOWebserviceObject, which attaches the
 * FailoverServerGroup relations the caller built.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.Management.Common;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.VmoClient.Proxy
{
    /// <summary>
    /// Proxy client that communicates with the management server via WCF calls based on the FailoverServer service
    /// </summary>
	internal sealed class FailoverServerProxy : ProxyClientServiceBase<FailoverServerServiceClient>
	{
		/// <summary>
		/// See base for documentation
		/// </summary>
		public override string ServiceName
		{
			get { return ResolveServiceName("FailoverServerService"); }
		}


        /// <summary>
        /// See base for documentation
        /// </summary>
        public override Uri ServiceAddress
        {
            // The address is a URN identifier rather than a network location, and a new Uri is
            // built on every get.
            get { return new Uri("urn:videoos:management:server:failoverserverservice"); }
        }


        /// <summary>
        /// See base for documentation
        /// </summary>
        public override ICommunicationObject CommunicationObject
		{
			// Yields null until Initialize has created the client; otherwise it exposes the
			// client's channel factory rather than the client itself.
			get { return (ServiceClient == null ? null : ServiceClient.ChannelFactory); }
		}


        internal FailoverServerProxy(ServerConnection serverConnection) : base(serverConnection)
		{
			// Intentionally left blank
        }


        /// <summary>
        /// See base for documentation
        /// </summary>
        public override void Initialize()
        {
            // Calling Initialize again replaces the existing client, so the old one is shut down
            // first to release its channel.
            if (ServiceClient != null)
            {
                try
                {
                    // Close on a faulted WCF channel throws, which is why any failure here falls
                    // through to Abort.
                    ServiceClient.Close();
                }
				catch (OutOfMemoryException)
				{
					// OutOfMemoryException is rethrown so the catch-all below does not swallow it
					// and carry on building a new client.
					throw;
				}
				catch
				{
					ServiceClient.Abort();
				}
			}
            ServiceClient = new FailoverServerServiceClient(GetBinding(), GetEndpointAddress());
			// Endpoint and credentials are configured right after construction and before any call
			// opens the channel, because WCF ignores most of these settings once the channel is
			// open.
			ConfigureEndpoint(ServiceClient.Endpoint);
			ConfigureCredentials(ServiceClient.ClientCredentials);
            // Set only after every step above succeeds, so a throwing constructor or configuration
            // step leaves the flag unchanged.
            IsInitialized = true;
        }


		/// <summary>
		/// For a top group the result carries no relations. Otherwise each server gets a weak
		/// relation to its group followed by the caller's ancestry: serverGroupId "g2" with
		/// parentRelations [g1] gives relations [g2, g1].
		/// </summary>
		internal VMOWebserviceObject[] QueryFailoverServers(string serverGroupId, bool isTopServerGroup, VmoRelation[] parentRelations)
        {
			FailoverServerInfo[] failoverServerInfo;
			try
            {
				failoverServerInfo = CallWithRetry(() => ServiceClient.QueryFailoverServers(serverGroupId));
			}
            catch (Exception e)
            {
				ThrowConvertedExceptionIfNeeded(e);
				// Reached only when ThrowConvertedExceptionIfNeeded returns without throwing; a
				// bare throw keeps the original stack trace.
				throw;
            }
            VmoRelationCollection parentRelationsList = new VmoRelationCollection();
			if (!isTopServerGroup)
			{
				parentRelationsList.Add(new VmoRelation("FailoverServerGroup", serverGroupId, true));
				if (parentRelations != null)
					parentRelationsList.AddRange(parentRelations);
			}
			// ParentServerGroupId is set to serverGroupId on every result, even when
			// isTopServerGroup suppressed the relations.
			return ConvertToVMOWebserviceObjects(failoverServerInfo, parentRelationsList, serverGroupId);
        }


		/// <summary>
		/// A single lookup has no group context, so the result has no relations and a null
		/// ParentServerGroupId.
		/// </summary>
		internal VMOWebserviceObject QueryFailoverServer(string id)
		{
			FailoverServerInfo failoverServerInfo;
			try
			{
				failoverServerInfo = CallWithRetry(() => ServiceClient.QueryFailoverServer(id));
			}
			catch (Exception e)
			{
				ThrowConvertedExceptionIfNeeded(e);
				throw;
			}
			VmoRelationCollection parentRelationsList = new VmoRelationCollection();
			return ConvertToVMOWebserviceObject(failoverServerInfo, parentRelationsList, null);
		}


		/// <summary>
		/// Only name, description, position and options reach the service. Any Id,
		/// HotStandbyRecorderId, Status or dates in the input are ignored, apart from Id being
		/// copied into the options' UserDefinedId.
		/// </summary>
		internal VMOWebserviceObject CreateFailoverServer(string parentGroupId, VMOWebserviceObject failoverServerInfo, bool isTopServerGroup, VmoRelation[] parentRelations)
        {
            FailoverServerInfo createdFailoverServer = null;
            try
            {
                // The conversion sits inside the try, so a property type mismatch during
                // conversion also goes through ThrowConvertedExceptionIfNeeded.
                FailoverServerInfo info = ConvertToFailoverInfo(failoverServerInfo);
				createdFailoverServer = CallWithRetry(() => ServiceClient.CreateFailoverServer(parentGroupId, info.Name, info.Description,
                                                                           info.Position, info.FailoverServerOptions));
            }
            catch (Exception e)
            {
				ThrowConvertedExceptionIfNeeded(e);
				throw;
            }
			VmoRelationCollection parentRelationsList = new VmoRelationCollection();
			// Relations are built exactly as in QueryFailoverServers, so a newly created server
			// looks the same as one returned by a group query.
			if (!isTopServerGroup)
			{
				parentRelationsList.Add(new VmoRelation("FailoverServerGroup", parentGroupId, true));
				if (parentRelations != null)
					parentRelationsList.AddRange(parentRelations);
			}
			return ConvertToVMOWebserviceObject(createdFailoverServer, parentRelationsList, parentGroupId);
        }


		/// <summary>
		/// Sends Id, name, description, HotStandbyRecorderId and options, but not Position;
		/// ordering changes go through MoveFailoverServer. The returned object has no relations and
		/// a null ParentServerGroupId.
		/// </summary>
		internal VMOWebserviceObject UpdateFailoverServer(VMOWebserviceObject failoverServerInfo)
		{
			FailoverServerInfo updatedFailoverServer = null;
			try
			{
				FailoverServerInfo info = ConvertToFailoverInfo(failoverServerInfo);
				updatedFailoverServer = CallWithRetry(() => ServiceClient.UpdateFailoverServer(info.Id, info.Name, info.Description, info.HotStandbyRecorderId, info.FailoverServerOptions));
			}
			catch (Exception e)
			{
				ThrowConvertedExceptionIfNeeded(e);
				throw;
			}
			VmoRelationCollection parentRelationsList = new VmoRelationCollection();
			return ConvertToVMOWebserviceObject(updatedFailoverServer, parentRelationsList, null);
		}


		/// <summary>
		/// Returns nothing on success. A failure surfaces only as a converted or rethrown
		/// exception.
		/// </summary>
		internal void DeleteFailoverServer(string failoverServerId)
		{
			try
			{
				CallWithRetry(() => ServiceClient.DeleteFailoverServer(failoverServerId));
			}
			catch (Exception e)
			{
				ThrowConvertedExceptionIfNeeded(e);
				throw;
			}
		}


		internal void EnableFailoverServer(string failoverServerId)
		{
			try
			{
				CallWithRetry(() => ServiceClient.EnableFailoverServer(failoverServerId));
			}
			catch (Exception e)
			{
				ThrowConvertedExceptionIfNeeded(e);
				throw;
			}
		}


		internal void DisableFailoverServer(string failoverServerId)
		{
			try
			{
				CallWithRetry(() => ServiceClient.DisableFailoverServer(failoverServerId));
			}
			catch (Exception e)
			{
				ThrowConvertedExceptionIfNeeded(e);
				throw;
			}
		}


		internal void StopFailoverService(string failverServerId)
		{
			try
			{
				CallWithRetry(() => ServiceClient.StopFailoverService(failverServerId));
			}
			catch (Exception e)
			{
				ThrowConvertedExceptionIfNeeded(e);
				throw;
			}
		}


		/// <summary>
		/// insertAtPosition is passed to the service unchecked, so range handling depends on the
		/// server.
		/// </summary>
		internal void MoveFailoverServer(string failoverServerId, string newParentId, Int32 insertAtPosition)
		{
			try
			{
				CallWithRetry(() => ServiceClient.MoveFailoverServer(failoverServerId, newParentId, insertAtPosition));
			}
			catch (Exception e)
			{
				ThrowConvertedExceptionIfNeeded(e);
				throw;
			}
		}


        /// <summary>
        /// Reads FailoverServerOptions without a null check, so every info passed in must carry
        /// options. ClientEncryptionEnabled is always false, not taken from the service.
        /// </summary>
        private static VMOWebserviceObject ConvertToVMOWebserviceObject(FailoverServerInfo failoverServerInfo, 
                        VmoRelationCollection parentRelations, string parentGroupId)
        {
            VmoPropertyCollection propertyCollection = new VmoPropertyCollection();
			propertyCollection.Add("Id", failoverServerInfo.Id);
			propertyCollection.Add("Name", failoverServerInfo.Name);
			propertyCollection.Add("Description", failoverServerInfo.Description);
			propertyCollection.Add("CreatedDate", failoverServerInfo.CreatedDate);
			propertyCollection.Add("LastModified", failoverServerInfo.LastModified);
			propertyCollection.Add("HotStandbyRecorderId", failoverServerInfo.HotStandbyRecorderId);
			propertyCollection.Add("Position", failoverServerInfo.Position);
			propertyCollection.Add("Status", failoverServerInfo.Status);
			propertyCollection.Add("Enabled", failoverServerInfo.FailoverServerOptions.Enabled);
			propertyCollection.Add("HostName", failoverServerInfo.FailoverServerOptions.HostName);
			propertyCollection.Add("UdpPort", failoverServerInfo.FailoverServerOptions.UdpPort);
			propertyCollection.Add("DatabasePath", failoverServerInfo.FailoverServerOptions.DatabasePath);
			propertyCollection.Add("WebServerUri", failoverServerInfo.FailoverServerOptions.WebServerUri);
			propertyCollection.Add("WebServerUriConfiguration", failoverServerInfo.FailoverServerOptions.WebServerUriConfiguration);
			propertyCollection.Add("ServiceId", failoverServerInfo.FailoverServerOptions.ServiceId);
			propertyCollection.Add("x64", failoverServerInfo.FailoverServerOptions.x64);
			// ParentServerGroupId comes from the caller, not the service, so it is null when no
			// group id was supplied.
			propertyCollection.Add("ParentServerGroupId", parentGroupId);
			propertyCollection.Add("ClientEncryptionEnabled", false); 

			// Each relation is rebuilt with type FailoverServerGroup, keeping only the Id and weak
			// flag of the input, whatever type the input relation had.
			VmoRelationCollection relations = new VmoRelationCollection();
			foreach (var parentRelation in parentRelations)
			{
				relations.Add(new VmoRelation("FailoverServerGroup", parentRelation.Id, parentRelation.IsWeakRelation));
			}

            // The object is keyed by the server Id and tagged with type "FailoverServer".
            return new VMOWebserviceObject(propertyCollection, relations, failoverServerInfo.Id, "FailoverServer");
        }

        /// <summary>
        /// An empty input array gives an empty result, and each element shares the same
        /// parentRelations collection and parentGroupId.
        /// </summary>
        private static VMOWebserviceObject[] ConvertToVMOWebserviceObjects(FailoverServerInfo[] failoverServerInfo, 
                        VmoRelationCollection parentRelations, string parentGroupId)
        {
            List<VMOWebserviceObject> list = new List<VMOWebserviceObject>();
            foreach (FailoverServerInfo info in failoverServerInfo)
            {
                list.Add(ConvertToVMOWebserviceObject(info, parentRelations, parentGroupId));
            }
            return list.ToArray();
        }


        /// <summary>
        /// Absent properties leave FailoverServerInfo defaults in place, except Id, which becomes
        /// an empty string instead of null. Options are always created, so later code can
        /// dereference them. ParentServerGroupId and ClientEncryptionEnabled are not read back.
        /// </summary>
        private static FailoverServerInfo ConvertToFailoverInfo(VMOWebserviceObject vmoWebserviceObject)
        {
            FailoverServerInfo info = new FailoverServerInfo();
			if (vmoWebserviceObject.Properties.ContainsKey("Id"))
			{
				info.Id = vmoWebserviceObject.Properties.GetPropertyValue<String>("Id");
			}
			else
			{
				info.Id = String.Empty;
			}

			if (vmoWebserviceObject.Properties.ContainsKey("Name"))
                info.Name = vmoWebserviceObject.Properties.GetPropertyValue<String>("Name");

			if (vmoWebserviceObject.Properties.ContainsKey("Description"))
				info.Description = vmoWebserviceObject.Properties.GetPropertyValue<String>("Description");

			if (vmoWebserviceObject.Properties.ContainsKey("CreatedDate"))
				info.CreatedDate = vmoWebserviceObject.Properties.GetPropertyValue<DateTime>("CreatedDate");

			if (vmoWebserviceObject.Properties.ContainsKey("LastModified"))
				info.LastModified = vmoWebserviceObject.Properties.GetPropertyValue<DateTime>("LastModified");

			// Options are created before the option fields below are assigned, since those
			// assignments dereference them.
			info.FailoverServerOptions = new FailoverServerOptions();

			if (vmoWebserviceObject.Properties.ContainsKey("HotStandbyRecorderId"))
				info.HotStandbyRecorderId = vmoWebserviceObject.Properties.GetPropertyValue<String>("HotStandbyRecorderId");

			if (vmoWebserviceObject.Properties.ContainsKey("Position"))
				info.Position = vmoWebserviceObject.Properties.GetPropertyValue<int>("Position");

			if (vmoWebserviceObject.Properties.ContainsKey("Status"))
				info.Status = vmoWebserviceObject.Properties.GetPropertyValue<ServiceStatus>("Status");


			if (vmoWebserviceObject.Properties.ContainsKey("Enabled"))
				info.FailoverServerOptions.Enabled =  vmoWebserviceObject.Properties.GetPropertyValue<bool>("Enabled");

			if (vmoWebserviceObject.Properties.ContainsKey("HostName"))
				info.FailoverServerOptions.HostName = vmoWebserviceObject.Properties.GetPropertyValue<String>("HostName");

			if (vmoWebserviceObject.Properties.ContainsKey("UdpPort"))
				info.FailoverServerOptions.UdpPort = vmoWebserviceObject.Properties.GetPropertyValue<int>("UdpPort");

			if (vmoWebserviceObject.Properties.ContainsKey("DatabasePath"))
				info.FailoverServerOptions.DatabasePath = vmoWebserviceObject.Properties.GetPropertyValue<String>("DatabasePath");

			if (vmoWebserviceObject.Properties.ContainsKey("WebServerUri"))
				info.FailoverServerOptions.WebServerUri = vmoWebserviceObject.Properties.GetPropertyValue<String>("WebServerUri");

			if (vmoWebserviceObject.Properties.ContainsKey("WebServerUriConfiguration"))
				info.FailoverServerOptions.WebServerUriConfiguration = vmoWebserviceObject.Properties.GetPropertyValue<String>("WebServerUriConfiguration");

			// UserDefinedId mirrors Id, so it is an empty string when the input had no Id
			// property.
			info.FailoverServerOptions.UserDefinedId = info.Id;

			if (vmoWebserviceObject.Properties.ContainsKey("ServiceId"))
				info.FailoverServerOptions.ServiceId = vmoWebserviceObject.Properties.GetPropertyValue<String>("ServiceId");

			if (vmoWebserviceObject.Properties.ContainsKey("x64"))
				info.FailoverServerOptions.x64 = vmoWebserviceObject.Properties.GetPropertyValue<bool>("x64");

			return info;
        }
	}
}
