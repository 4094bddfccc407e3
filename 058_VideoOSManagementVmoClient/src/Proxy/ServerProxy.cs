/*
 * Wraps the generated server service client to read and update the management server's own
 * information and to run an authentication check. Initialize creates ServiceClient, the state
 * every call uses, first closing or aborting any earlier client. Calls go through the base class's
 * CallWithRetry, and failures pass through ThrowConvertedExceptionIfNeeded before the original is
 * rethrown. Server information is flattened into a VMOWebserviceObject property bag and rebuilt
 * from one by the two private converters, which map the identifiers asymmetrically.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.Management.Common;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.VmoClient.Proxy
{
	/// <summary>
	/// Wrapper for ServerService service.
	/// </summary>
	internal sealed class ServerProxy : ProxyClientServiceBase<ServerServiceClient>
	{
		/// <inheritdoc/>
		public override string ServiceName => ResolveServiceName("ServerService");

		/// <inheritdoc/>
		public override Uri ServiceAddress => new Uri("urn:videoos:management:server:serverservice");

		/// <inheritdoc/>
		public override ICommunicationObject CommunicationObject
		{
			// Returns the client's channel factory, or null before Initialize has created a
			// client.
			get
			{
				if (ServiceClient != null)
				{
					return ServiceClient.ChannelFactory;
				}

				return null;
			}
		}

		internal ServerProxy(ServerConnection serverConnection) : base(serverConnection)
		{
		}

		/// <inheritdoc/>
		public override void Initialize()
		{
			// Same replacement sequence as in SecurityProxy: an old client is closed, aborted if
			// Close fails with anything but out-of-memory, then a new one is built and configured
			// before IsInitialized is set.
			if (ServiceClient != null)
			{
				try
				{
					ServiceClient.Close();
				}
				catch (OutOfMemoryException)
				{
					throw;
				}
				catch
				{
					ServiceClient.Abort();
				}
			}

			var binding = GetBinding();
			var endpointAddress = GetEndpointAddress();
			ServiceClient = new ServerServiceClient(binding, endpointAddress);
			ConfigureEndpoint(ServiceClient.Endpoint);
			ConfigureCredentials(ServiceClient.ClientCredentials);
			IsInitialized = true;
		}

		internal VMOWebserviceObject GetServerInformation()
		{
			ServerInformation serverInformation;
			try
			{
				serverInformation = CallWithRetry(() => ServiceClient.GetServerInformation());
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}

			// Both callers pass null for privateUserGroupId, so "PrivateUserGroupId" in the result
			// is always null from this class.
			return ConvertToVMOWebserviceObject(serverInformation, null);
		}

		internal VMOWebserviceObject UpdateServerInformation(VMOWebserviceObject serverInformation)
		{
			ServerInformation newServerInformation = null;
			try
			{
				var info = ConvertToServerInformation(serverInformation);
				// Only Name, Description and Addresses reach the service, even though the
				// converter fills many more fields; the returned information is converted afresh
				// rather than echoing the input.
				newServerInformation = CallWithRetry(() => ServiceClient.UpdateServerInformation(info.Name, info.Description, info.Addresses));
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}

			return ConvertToVMOWebserviceObject(newServerInformation, null);
		}


		internal string CheckAuthentication()
		{
			try
			{
				// The service's string result is returned unchanged.
				return CallWithRetry(() => ServiceClient.CheckAuthentication());
			}
			catch (Exception ex)
			{
				ThrowConvertedExceptionIfNeeded(ex);
				throw;
			}
		}

		private static VMOWebserviceObject ConvertToVMOWebserviceObject(ServerInformation serverInformation, string privateUserGroupId)
		{
			// InstanceId becomes the "Id" property while Id becomes the object's own id; addresses
			// are serialized to an XML string through ServerAddresses.GetAsXml, the version is
			// stored as its string form, and MasterSite is stored under "MasterSiteId".
			return
				new VMOWebserviceObject(
					new VmoPropertyCollection
						{
							{ "Id", serverInformation.InstanceId },
							{ "Name", serverInformation.Name },
							{ "Description", serverInformation.Description },
							{ "ComputerName", serverInformation.ComputerName },
							{ "DomainName", serverInformation.DomainName },
							{ "LastModified", serverInformation.LastModified },
							{ "LastStatusHandshake", serverInformation.LastStatusHandshake },
							{ "PhysicalMemory", serverInformation.PhysicalMemory },
							{ "Platform", serverInformation.Platform },
							{ "Processors", serverInformation.Processors },
							{ "ServiceAccount", serverInformation.ServiceAccount },
							{ "SynchronizationStatus", serverInformation.SynchronizationStatus },
							{ "TimeZone", serverInformation.TimeZone },
							{ "Addresses", ServerAddresses.GetAsXml(serverInformation.Addresses) },
							{ "Version", serverInformation.Version.ToString() },
							{ "MasterSiteId", serverInformation.MasterSite },
							{ "PrivateUserGroupId", privateUserGroupId }
						},
					new VmoRelationCollection(), serverInformation.Id, "ManagementServer");
		}

		private static ServerInformation ConvertToServerInformation(VMOWebserviceObject vmoWebserviceObject)
		{
			// Id is always set to this fixed string, whatever the input; the "Id" property goes to
			// InstanceId instead, mirroring the forward mapping.
			var info = new ServerInformation
				{
					Id = "909749AE-88C4-4780-A381-383D691E98FA"
				};

			if (vmoWebserviceObject.Properties.ContainsKey("Id"))
			{
				info.InstanceId = vmoWebserviceObject.Properties.GetPropertyValue<string>("Id");
			}
			if (vmoWebserviceObject.Properties.ContainsKey("Name"))
			{
				info.Name = vmoWebserviceObject.Properties.GetPropertyValue<string>("Name");
			}

			if (vmoWebserviceObject.Properties.ContainsKey("Description"))
			{
				info.Description = vmoWebserviceObject.Properties.GetPropertyValue<string>("Description");
			}

			if (vmoWebserviceObject.Properties.ContainsKey("ComputerName"))
			{
				info.ComputerName = vmoWebserviceObject.Properties.GetPropertyValue<string>("ComputerName");
			}

			if (vmoWebserviceObject.Properties.ContainsKey("DomainName"))
			{
				info.DomainName = vmoWebserviceObject.Properties.GetPropertyValue<string>("DomainName");
			}

			if (vmoWebserviceObject.Properties.ContainsKey("LastModified"))
			{
				info.LastModified = vmoWebserviceObject.Properties.GetPropertyValue<DateTime>("LastModified");
			}

			if (vmoWebserviceObject.Properties.ContainsKey("LastStatusHandshake"))
			{
				info.LastStatusHandshake = vmoWebserviceObject.Properties.GetPropertyValue<DateTime>("LastStatusHandshake");
			}

			if (vmoWebserviceObject.Properties.ContainsKey("PhysicalMemory"))
			{
				// PhysicalMemory, Processors and SynchronizationStatus are read back as int.
				info.PhysicalMemory = vmoWebserviceObject.Properties.GetPropertyValue<int>("PhysicalMemory");
			}

			if (vmoWebserviceObject.Properties.ContainsKey("Platform"))
			{
				info.Platform = vmoWebserviceObject.Properties.GetPropertyValue<string>("Platform");
			}

			if (vmoWebserviceObject.Properties.ContainsKey("Processors"))
			{
				info.Processors = vmoWebserviceObject.Properties.GetPropertyValue<int>("Processors");
			}

			if (vmoWebserviceObject.Properties.ContainsKey("ServiceAccount"))
			{
				info.ServiceAccount = vmoWebserviceObject.Properties.GetPropertyValue<string>("ServiceAccount");
			}

			if (vmoWebserviceObject.Properties.ContainsKey("SynchronizationStatus"))
			{
				info.SynchronizationStatus = vmoWebserviceObject.Properties.GetPropertyValue<int>("SynchronizationStatus");
			}

			if (vmoWebserviceObject.Properties.ContainsKey("TimeZone"))
			{
				info.TimeZone = vmoWebserviceObject.Properties.GetPropertyValue<string>("TimeZone");
			}

			if (vmoWebserviceObject.Properties.ContainsKey("Addresses"))
			{
				// Reverses the forward mapping: the XML string is parsed into a list by
				// ServerAddresses.GetFromXml and copied into the array the service call expects.
				List<ServerAddress> serverAddresses = ServerAddresses.GetFromXml(vmoWebserviceObject.Properties.GetPropertyValue<string>("Addresses"));
				info.Addresses = serverAddresses.ToArray();
			}

			if (vmoWebserviceObject.Properties.ContainsKey("Version"))
			{
				Version version;
				// An unparsable version string is skipped rather than throwing, so e.g. "abc"
				// leaves Version untouched while "10.2.1" becomes Version 10.2.1.
				if (Version.TryParse(vmoWebserviceObject.Properties.GetPropertyValue<string>("Version"),
					out version))
				{
					info.Version = version;
				}
			}

			if (vmoWebserviceObject.Properties.ContainsKey("MasterSiteId"))
			{
				info.MasterSite = vmoWebserviceObject.Properties.GetPropertyValue<string>("MasterSiteId");
			}

			return info;
		}
	}
}
