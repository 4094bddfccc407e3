using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Xml;
using Newtonsoft.Json;
using VideoOS.Common.Collections;
using VideoOS.Common.Integration;
using static VideoOS.Common.Integration.Data;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Common.Security;
using VideoOS.Common.ServerLog;
using VideoOS.Server.Base;
using VideoOS.Server.DataComponents;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.EventServer;
using VideoOS.Server.EventServer.Relations;
using VideoOS.Utilities.Security;

namespace VideoOS.Server.Licensing
{
	/// <summary>
	/// Base class for all license requests.
	/// </summary>
	internal abstract class LicenseRequestBase
	{
		#region Children Constructors

		#region Protected abstract function

		/// <summary>
		/// Create the lines for the license request containing information about
		/// all the active dynamic channels.
		/// </summary>
		/// <example>
		///		Write the following:
		///		<Channels>
		///			<Channel name="Red Channel" />
		///			<Channel name="Red Channel" />
		///			<Channel name="Blue Channel" />
		///			<Channel name="Blue Channel" />
		///		</Channels>
		/// </example>
		protected abstract void WriteChannelRequestInformation(XmlTextWriter request);

		/// <summary>
		/// Create the lines for the license request containing information about
		/// all the active ICP channels.
		/// </summary>
		protected abstract void WriteICPChannelRequestInformation(XmlTextWriter request);

		/// <summary>
		/// Create the lines for the license request containing information about
		/// all the active hardware in the system.
		/// </summary>
		protected abstract void WriteHardwareRequestInformation(XmlTextWriter request);

		/// <summary>
		/// Create the lines for the license request containing information about
		/// all the active hardwared used in Site Integration Protocol in the system.
		/// </summary>
		protected abstract void WriteICPRequestInformation(XmlTextWriter request);
		#endregion

		#endregion

		#region Public interface

		/// <summary>
		/// Gets and sets the site id of this license request
		/// </summary>
		public Guid SiteId { get; set; }

		/// <summary>
		/// Gets and sets the hardware grace period
		/// </summary>
		public int HardwareGracePeriod { get; set; }

		/// <summary>
		/// Gets and sets the expiry date of the license.
		/// </summary>
		public string ExpiryDate { get; set; }

		/// <summary>
		/// Gets and sets the number of recorders.
		/// </summary>
		public int Recorders { get; set; }

		/// <summary>
		/// Gets and Sets the list of established dedicated feeds.
		/// </summary>
		public IFeedDictionary Feeds { get; private set; }

		/// <summary>
		/// Gets and Sets the list of established ICP feeds.
		/// </summary>
		public IFeedDictionary ICPFeeds { get; private set; }

		/// <summary>
		/// Gets and Sets the list of couple hardware.
		/// </summary>
		public IHardwareDictionary HardwareList { get; private set; }

		/// <summary>
		/// Gets and Sets the list of licensing features.
		/// </summary>
		public FeatureCollection Features { get; }

		/// <summary>
		/// Gets and Sets whether the license request should include hardware ids.
		/// </summary>
		public bool IncludeHardwareIds { get; private set; }

		/// <summary>
		/// Gets and Sets any general properties.
		/// </summary>
		public Dictionary<string, string> Properties { get; }

		/// <summary>
		/// Gets or sets the XML string returned by a call to GetSlcRequests on the DRARIVEL configuratiuon.
		/// This is to be used by the management client when writing license requests.
		/// The management client should store the request it generates in the DRARIVELLicenseRequest property
		/// before calling the batch manager to request all DRARIVEL license requests.
		/// </summary>
		public string DRARIVELLicenseRequest { get; set; }

		/// <summary>
		/// Gets or sets the system builder license request.
		/// </summary>
		public SystemBuilderLicenseRequest SystemBuilderRequest { get; set; }

		protected ILicenseManagerComponentsProvider LicenseManagerComponentsProvider { get; private set; }
		protected ILicenseFeatureProvider LicenseFeatureProvider { get; private set; }
		protected ILocalizedLogger AuditAndSystemLogger { get; }

		protected ILicenseDocument LicenseDocument { get; private set; }

		protected IDataComponentFactory DataComponentFactory { get; private set; }

		/// <summary>
		/// A missing document or an expiry of DateTime.MinValue both count as a license that never
		/// expires, so no Expires element is written.
		/// </summary>
		protected bool LicenseExpires => LicenseDocument != null && LicenseDocument.ExpiryDate != DateTime.MinValue;

		/// <summary>
		/// With no license document these fallbacks match the values UpdateLicenseRequestServerInfo
		/// writes into Properties, so both paths report the same product.
		/// </summary>
		protected string ProductName => LicenseDocument != null ? LicenseDocument.ProductName : "Invalid license";

		protected string ProductSku => LicenseDocument != null ? LicenseDocument.ProductSku : "XPET";

		/// <summary>
		/// Throws InvalidOperationException when there is no license document; callers check
		/// LicenseExpires first, which already implies a document.
		/// </summary>
		protected DateTime LicenseExpiryDate
		{
			get
			{
				if (!HasLicense())
				{
					throw new InvalidOperationException();
				}
				return LicenseDocument.ExpiryDate;
			}
		}

		protected IServerLogManager ServerLogManager { get; }

		protected ILicenseDataSetComponent LicenseDataSetComponent { get; }

		public string SLC { get; set; } = null;

		public string SLCEnviroment { get; set; } = null;

		protected IOemResources OemResourcesWrapper { get; set; }
		#endregion

		#region Protected functions
		/// <summary>
		/// Initializes a new instance of the <see cref="LicenseRequestBase"/> class.
		/// </summary>
		public LicenseRequestBase(ILicenseManagerComponentsProvider licenseManagerComponentsProvider, 
                                  ILicenseFeatureProvider licenseFeatureProvider, 
                                  ILicenseDocument licenseDocument,
                                  IDataComponentFactory dataComponentFactory, 
                                  IServerLogManager serverLogManager,
                                  ILocalizedLogger auditAndSystemLogger, 
                                  ILicenseDataSetComponent licenseDataSetComponent,
                                  bool includeHardwareIds,
	                              IOemResources oemResources)
		{
			// The license document, server log manager and OEM resources are not checked here; a
			// null license document is a valid state that HasLicense reports.
			if (licenseManagerComponentsProvider == null)
				throw new ArgumentNullException("licenseManagerComponentsProvider");
			if (licenseFeatureProvider == null)
				throw new ArgumentNullException("licenseFeatureProvider");
			if (dataComponentFactory == null)
				throw new ArgumentNullException("dataComponentFactory");
			if (licenseDataSetComponent == null)
			{
				throw new ArgumentNullException("licenseDataSetComponent");
			}

			LicenseFeatureProvider = licenseFeatureProvider;
			LicenseManagerComponentsProvider = licenseManagerComponentsProvider; 
			DataComponentFactory = dataComponentFactory;
			LicenseDataSetComponent = licenseDataSetComponent;
			LicenseDocument = licenseDocument; 
			ServerLogManager = serverLogManager;
			AuditAndSystemLogger = auditAndSystemLogger ?? throw new ArgumentNullException(nameof(auditAndSystemLogger));
			IncludeHardwareIds = includeHardwareIds;

			// An empty ExpiryDate means WriteExpiresDate leaves out the Expires element until
			// UpdateLicenseRequestServerInfo sets it.
			ExpiryDate = string.Empty;
			HardwareGracePeriod = 0;
			Recorders = 0;
			Feeds = LicenseFactory.CreateNewFeedDictionary();
			ICPFeeds = LicenseFactory.CreateNewFeedDictionary();
			HardwareList = LicenseFactory.CreateNewHardwareDictionary();
			Features = new FeatureCollection();
			Properties = new Dictionary<string, string>();
			OemResourcesWrapper = oemResources;
		}

		private static string GetComputerName()
		{
			return Computer.GetName();
		}
		/// <summary>
		/// Any failure to read the SID yields an empty string so the Computer element is still
		/// written, but OutOfMemoryException is rethrown rather than hidden.
		/// </summary>
		private static string GetComputerSID()
		{
			try
			{
				var sid = Computer.GetSecurityIdentifier();
				return sid.ToString();
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Virtual due to Unit Testing.
		/// </summary>
		protected virtual string GetFirstAvailableNetworkAdapterMacAddress()
		{
			// An empty string is returned when no adapter exists or the query fails; the first
			// address is upper-cased so the same adapter always gives the same text.
			try
			{
				string[] macAddresses = Computer.GetNetworkAdapterMacAddresses();
				if (macAddresses.Length > 0)
					return macAddresses[0].ToUpperInvariant();
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch
			{
			}
			return "";
		}

		/// <summary>
		/// Virtual due to Unit Testing.
		/// </summary>
		protected virtual string GetFirstAvailableHarddriveSerialNumber()
		{
			return String.Empty;
		}

		protected bool HasLicense()
		{
			return LicenseDocument != null;
		}

		/// <summary>
		/// Updates the license request server info by gathering info from the server
		/// </summary>
		protected void UpdateLicenseRequestServerInfo()
		{
			// Properties.Add throws on a duplicate key, so this method can run only once per
			// instance; a second call fails on SiteName.
			DataComponents.ConfigurationObjects.Site sys = Site.QueryHomeSite(DataComponentFactory);
			SiteId = sys.Id;
			Properties.Add("SiteName", sys.Name);
			if (!HasLicense())
			{
				// If we have no license then we cannot add product information from the license.
				Properties.Add("ProductName", "Invalid license");
				Properties.Add("ProductSku", "XPET");
				return;
			}

			// WriteSoftwareInformation reads ProductName and ProductSku by indexer, so both keys
			// must be added on every path before it runs.
			Properties.Add("ProductName", ProductName);
			Properties.Add("ProductSku", ProductSku);

			// Only create attribute Expires if the license has a expiry date.
			if (LicenseExpires)
			{
				// The datetime must be in this format: <Expires>2010-11-09 13:55:33Z</Expires>
				ExpiryDate = LicenseExpiryDate.ToString("u", CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Updates the license reques feature info with the list and state from the license document.
		/// </summary>
		protected void UpdateLicenseRequestFeatureInfo()
		{
			if (!HasLicense())
			{
				return;
			}
			var licensedFeatures = FeatureInformation.QueryAllLicensedFeatures(LicenseDocument);
			foreach (var sourceFeature in licensedFeatures)
			{
				IFeature targetFeature = LicenseFactory.CreateNewFeature(sourceFeature.Name);
				// Parameters are copied into a fresh feature so the request holds its own values
				// separate from the licensed feature objects.
				foreach (KeyValuePair<string, string> param in sourceFeature.Parameters)
				{
					targetFeature.Parameters[param.Key] = param.Value;
				}
				// Add new Feature at end or overwrite earlier value
				Features[targetFeature.Name] = targetFeature;
			}
		}

		/// <summary>
		/// Updates the SLC info
		/// </summary>
		protected void UpdateLicenseRequestSLCInfo()
		{
			if (!HasLicense())
			{
				return;
			}
			SLC = LicenseDocument.SoftwareLicenseCode;
			SLCEnviroment = LicenseDocument.SoftwareLicenseCodeEnvironment;
		}

		protected void WriteSoftwareInformation(XmlTextWriter request)
		{
			request.WriteStartElement("Software");
			request.WriteStartElement("Product");
			// Throws KeyNotFoundException unless UpdateLicenseRequestServerInfo has filled
			// Properties first.
			request.WriteAttributeString("Name", Properties["ProductName"]);
			request.WriteAttributeString("Version", AssemblyProductInfo.ProductVersion);
			request.WriteAttributeString("Company", OemResourcesWrapper.App.CompanyName);
			request.WriteAttributeString("Family", "XPCO");
			request.WriteAttributeString("SKU", Properties["ProductSku"]);
			// End element Product
			request.WriteEndElement();

			request.WriteStartElement("Features");
			foreach (IFeature feature in Features.Values)
			{
				// Write the feature to the request file.
				request.WriteStartElement("Feature");
				request.WriteAttributeString("Name", feature.Name);
				if (feature.Parameters.Count > 0)
				{
					request.WriteStartElement("Parameters");
					foreach (KeyValuePair<string, string> param in feature.Parameters)
					{
						request.WriteStartElement("Parameter");
						request.WriteAttributeString("Name", param.Key);
						// Values go into CDATA so characters such as < or & in parameter values
						// need no escaping.
						request.WriteCData(param.Value);
						// End element Parameter
						request.WriteEndElement();
					}
					// End element Parameters
					request.WriteEndElement();
				}
				// End element Feature
				request.WriteEndElement();
			}
			// End element Features
			request.WriteEndElement();

			// End element Software
			request.WriteEndElement();
		}

		protected void WriteHardwareGracePeriod(XmlTextWriter request)
		{
			request.WriteElementString("HardwareGracePeriod", HardwareGracePeriod.ToString(NumberFormatInfo.InvariantInfo));
		}


		protected void WriteSLC(XmlTextWriter request)
		{
			request.WriteStartElement("SLC");
			// The Environment attribute is left out when null or empty; the SLC text itself is
			// written even if SLC is null.
			if (!string.IsNullOrEmpty(SLCEnviroment))
				request.WriteAttributeString("Environment", SLCEnviroment);
			request.WriteString(SLC);
			request.WriteEndElement();
		}

		protected void WriteExpiresDate(XmlTextWriter request)
		{
			if (!String.IsNullOrEmpty(ExpiryDate))
			{
				request.WriteElementString("Expires", ExpiryDate);
			}
		}

		protected void WriteSiteInformation(XmlTextWriter request)
		{
			request.WriteStartElement("Site");
			request.WriteAttributeString("Id", SiteId.ToString());
			// End element Site
			request.WriteEndElement();
		}

		protected void WriteComputerRequestInformation(XmlTextWriter request)
		{
			request.WriteStartElement("Computer");
			request.WriteElementString("Name", GetComputerName());
			request.WriteElementString("SID", GetComputerSID());
			request.WriteElementString("MAC", GetFirstAvailableNetworkAdapterMacAddress());
			request.WriteElementString("Drive", GetFirstAvailableHarddriveSerialNumber());
			// End element Computer
			request.WriteEndElement();
		}

		/// <summary>
		/// 
		/// <Properties>
		///		<Property Name="ProductName">MeltaLio Video Management System</Property>
		///		<Property Name="ExpirationDate">2007-07-07 12:01:01</Property>
		/// </Properties>
		/// 
		/// </summary>
		protected void WriteProperties(XmlTextWriter request)
		{
			request.WriteStartElement("Properties");
			foreach (KeyValuePair<string, string> kvp in Properties)
			{
				request.WriteStartElement("Property");
				request.WriteAttributeString("Name", kvp.Key);
				request.WriteCData(kvp.Value);
				// End element Property
				request.WriteEndElement();
			}
			// End element Properties
			request.WriteEndElement();
		}

		protected void WriteRecorderRequestInformation(XmlTextWriter request)
		{
			request.WriteStartElement("Recorders");
			request.WriteAttributeString("Count", this.Recorders.ToString(NumberFormatInfo.InvariantInfo));
			request.WriteEndElement();
		}

		protected void WriteFeedRequestInformation(XmlTextWriter request)
		{
			WriteFeedRequestInformation(request, Feeds);
		}

		protected void WriteICPFeedRequestInformation(XmlTextWriter request)
		{
			WriteICPFeedRequestInformation(request, ICPFeeds);
		}

		protected void WriteQuadaRoInformation(XmlTextWriter request)
		{
			// An empty QuadaRo element is still written so the request always carries the
			// element, even with no plug-in data.
			if (string.IsNullOrWhiteSpace(this.DRARIVELLicenseRequest))
			{
				request.WriteElementString("QuadaRo", string.Empty);
				return;
			}
			// Now we need to add the contents of DRARIVELLicenseRequest to the license request.
			// We strip off the XML declaration and then add the rest to the request file.
			int indx = this.DRARIVELLicenseRequest.IndexOf("?>", StringComparison.OrdinalIgnoreCase);
			var body = this.DRARIVELLicenseRequest; // Fail safe - just pass everything
			if (indx != -1)
				body = this.DRARIVELLicenseRequest.Substring(indx + 2); // Skip the XML declaration.
			// WriteRaw does no escaping or validation, so the string must already be well-formed
			// XML fragment content.
			request.WriteRaw(body);
		}

		protected string WriteIntegrationInformation()
		{
			return JsonConvert.SerializeObject(GetIntegrationRegistrations());
		}

		protected void WriteSystemBuilderInformation(XmlTextWriter request)
		{
			if (this.SystemBuilderRequest != null)
			{
				request.WriteStartElement("SystemBuilderManufacturer");
				request.WriteElementString("Name", this.SystemBuilderRequest.Name);
				request.WriteElementString("SKU", this.SystemBuilderRequest.Sku);
				request.WriteElementString("GUID", this.SystemBuilderRequest.PartnerGuid.ToString());
				request.WriteEndElement();
			}
		}

		/// <summary>
		/// Virtual to enable unit test
		/// </summary>
		protected virtual void WriteFeedRequestInformation(XmlTextWriter request, IFeedDictionary feeds)
		{
			WriteFeedsToRequestInformation(request, "Feeds", feeds);
		}

		/// <summary>
		/// Virtual to enable unit test
		/// </summary>
		protected virtual void WriteICPFeedRequestInformation(XmlTextWriter request, IFeedDictionary feeds)
		{
			WriteFeedsToRequestInformation(request, "ICPFeeds", feeds);
		}

		/// <summary>
		/// Virtual to enable unit test
		/// </summary>
		protected virtual void WriteFeedsToRequestInformation(XmlTextWriter request, string feedsName, IFeedDictionary feeds)
		{
			//		<Feeds>
			//			<Feed name="dedicated">255</Feed>
			//			<Feed name="enterprise">128</Feed>
			//			<Feed name="professional">16</Feed>
			//			<Feed name="essential">4</Feed>
			//		</Feeds>
			request.WriteStartElement(feedsName);
			foreach (ILicenseFeed feed in feeds.Values)
			{
				request.WriteStartElement("Feed");
				request.WriteAttributeString("name", feed.Name);
				request.WriteString(feed.Count.ToString(NumberFormatInfo.InvariantInfo));
				// End element Feed
				request.WriteEndElement();
			}
			// End element Feeds
			request.WriteEndElement();
		}

		/// <summary>
		/// Virtual to enable unit test
		/// </summary>
		protected virtual void WritePortsToRequestInformation(XmlTextWriter request, IPortDictionary ports)
		{
			request.WriteStartElement("Ports");
			foreach (IPort port in ports.Values)
			{
				request.WriteStartElement("Port");
				request.WriteAttributeString("Type", port.Name);
				request.WriteAttributeString("Available", port.Count.ToString(NumberFormatInfo.InvariantInfo));
				// End element Port
				request.WriteEndElement();
			}
			// End element Ports
			request.WriteEndElement();
		}

		protected void WriteServerHardwareRequestInformation(XmlTextWriter request, string macAddress)
		{
			if (request == null)
			{
				throw new ArgumentNullException("request");
			}
			// The MAC is the key into HardwareList; an empty key is rejected before lookup.
			if (string.IsNullOrEmpty(macAddress))
			{
				throw new ArgumentNullException("macAddress");
			}

			// The indexer lookup fails if no hardware is registered under this MAC.
			List<IHardwareInfo> recorders = HardwareList[macAddress];
			request.WriteStartElement("Recorders");
			foreach (IHardwareInfo recorder in recorders)
			{
				request.WriteStartElement("Recorder");
				request.WriteAttributeString("id", recorder.RecorderId.ToString());
				foreach (var featEntry in recorder.Feeds)
				{
					request.WriteStartElement("Channel");
					request.WriteAttributeString("name", featEntry.Value.Name);

					// Camera channels list the enabled camera indexes joined by commas, for
					// example "0,2,3"; every other channel writes only its count.
					if (featEntry.Key.Equals("Camera", StringComparison.Ordinal))
					{
						request.WriteString(string.Join(",", recorder.EnabledCameraIndexes));
					}
					else
					{
						request.WriteString(featEntry.Value.Count.ToString(NumberFormatInfo.InvariantInfo));
					}

					request.WriteEndElement();
				}
				request.WriteEndElement();
			}
			request.WriteEndElement();
		}
		#endregion

		private IEnumerable<IntegrationRegistration> GetIntegrationRegistrations()
		{
			
			Dictionary<Guid, IntegrationRegistration> registryDictionary = new Dictionary<Guid, IntegrationRegistration>();

			// Add driver information
			using (IHardwareDriverComponent hardwareDriverComponent =
				this.DataComponentFactory.CreateHardwareDriverComponent())
			{
				const string nameOfSample = @"Sample Manufacturer";
				var driverInfos = hardwareDriverComponent.QueryActiveDRARIVELDrivers();
				// Drivers with no use are skipped, and the sample manufacturer group is never
				// reported.
				foreach (var driverInfo in driverInfos.Where(d => d.UseCount > 0))
				{
					if (driverInfo.GroupName.Equals(nameOfSample))
					{
						continue;
					}

					IntegrationRegistration registrationInfo;

					// Drivers sharing an Id are merged: their use counts are summed and each
					// version is added, e.g. uses of 2 and 3 give 5.
					if (registryDictionary.TryGetValue(driverInfo.Id, out registrationInfo))
					{
						registrationInfo.TypeToInstanceCount[IntegrationType.DeviceDriver] += driverInfo.UseCount;
						registrationInfo.Versions.Add(driverInfo.DriverVersion);
					}
					else
					{
						registryDictionary.Add(driverInfo.Id, new IntegrationRegistration(driverInfo.Id, driverInfo.Name, driverInfo.GroupName, driverInfo.DriverVersion, 
							new Dictionary<IntegrationType, int>
							{
								{ IntegrationType.DeviceDriver, driverInfo.UseCount}
							}, false));
					}
				}
			}
			// use the standard registry
			var result = registryDictionary.Values.ToList();
			using (IIntegrationRegistrationsComponent integrationRegistrationsComponent =
				this.DataComponentFactory.CreateIntegrationRegistrationsComponent())
			{
				// clean up old registrations - 1 year max
				integrationRegistrationsComponent.DeleteIntegrationRegistrationsOlderThan(365);
				var registrationTable = integrationRegistrationsComponent.QueryIntegrationRegistrations();
				result.AddRange(IntegrationRegistrationUtils.ParseRows(registrationTable));
			}

			return result;
		}

		#region FeatureCollection class

		/// <summary>
		/// Keyed by feature name, so assigning an existing name replaces that feature instead of
		/// adding a duplicate.
		/// </summary>
		internal sealed class FeatureCollection : Dictionary<string, IFeature>
		{
		}
		#endregion
	}
}
