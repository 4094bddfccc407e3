/*
 * Exposes the data collector web service operations and forwards each one to the DataCollector
 * component along with the caller's RequestContext. Every operation follows the same pattern. It
 * records its name and arguments in a MethodInformation, calls EnterWebMethod, runs any name
 * checks and then delegates. Any exception goes through HandleException, and LeaveWebMethod runs
 * in a finally block. The three collector registration operations also queue a resolve on the
 * shared DataCollectorOnRegisteredServicesManager instance once registration returns. WCF creates
 * a new instance per call and allows calls to run concurrently, so no state on an instance
 * survives from one call to the next.
 */
using System;

using VideoOS.IdentityServer.Common.ServiceModel;
using VideoOS.WebService.Common.DataCollectorService;


namespace VideoOS.Management.Server
{
#pragma warning disable SYSLIB0003
	/// <summary>
	/// Implements the Data Collector WCF service
	/// </summary>
	[System.ServiceModel.ServiceBehavior(ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple, InstanceContextMode = System.ServiceModel.InstanceContextMode.PerCall, UseSynchronizationContext = false)]
	[System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Required)]
	[ScopeRequirement("managementserver")]
	internal class DataCollectorServiceOAuth : GeminiWebServiceBase, IDataCollection
	{
		/// <summary>
		/// Passes false to the base constructor. Under the PerCall mode set on the class, this
		/// constructor runs once for every incoming call.
		/// </summary>
		public DataCollectorServiceOAuth()
			: base(false)
		{
		}
		#region IDataCollection Members


		/// <summary>
		/// Registers a collector without a version by passing version 1 to DataCollector. It
		/// returns whatever int DataCollector.RegisterDataCollector produces.
		/// </summary>
		public int RegisterDataCollector(string applicationId, string hostName)
		{
			// The MethodInformation is built inside the try, so the finally block still calls
			// LeaveWebMethod if EnterWebMethod or a later check throws.
			try
			{
				MethodInformation mi = new MethodInformation("RegisterDataCollector");
				mi.AddParameter("applicationId", applicationId);
				mi.AddParameter("hostName", hostName);

				// EnterWebMethod runs before validation. A name rejected by Validation.CheckName
				// therefore goes through HandleException and LeaveWebMethod like any other
				// failure.
				EnterWebMethod(mi);

				Validation.CheckName(applicationId, "applicationId");
				Validation.CheckName(hostName, "hostName");

				// The hard-coded 1 makes this call equivalent to
				// RegisterDataCollectorWithVersion(applicationId, hostName, 1).
				int retVal = DataCollector.RegisterDataCollector(RequestContext, applicationId, hostName, 1);
				// The resolve is queued only after registration returns. If registration throws,
				// control jumps to the catch and nothing is queued.
				DataCollectorOnRegisteredServicesManager.Instance.QueueResolve();

				return retVal;
			}
			catch (Exception er)
			{
				// The exception returned by HandleException, not necessarily er itself, is what
				// the caller receives.
				throw HandleException(er);
			}
			finally
			{
				LeaveWebMethod();
			}
		}

		/// <summary>
		/// Same flow as RegisterDataCollector, but the caller's version is forwarded unchanged. The
		/// version is logged but not validated here.
		/// </summary>
		public int RegisterDataCollectorWithVersion(string applicationId, string hostName, int version)
		{
			try
			{
				MethodInformation mi = new MethodInformation("RegisterDataCollectorWithVersion");
				mi.AddParameter("applicationId", applicationId);
				mi.AddParameter("hostName", hostName);
				mi.AddParameter("version", version);

				EnterWebMethod(mi);

				Validation.CheckName(applicationId, "applicationId");
				Validation.CheckName(hostName, "hostName");

				int retVal = DataCollector.RegisterDataCollector(RequestContext, applicationId, hostName, version);
				DataCollectorOnRegisteredServicesManager.Instance.QueueResolve();

				return retVal;
			}
			catch (Exception er)
			{
				throw HandleException(er);
			}
			finally
			{
				LeaveWebMethod();
			}
		}

		/// <summary>
		/// Checks the new application id, the old one and the host name before a single
		/// DataCollector call receives both ids. A resolve is then queued, as in the other
		/// registrations.
		/// </summary>
		public int RegisterDataCollectorNewApplicationId(string applicationId, string oldApplicationId, string hostName, int version)
		{
			try
			{
				MethodInformation mi = new MethodInformation("RegisterDataCollectorNewApplicationId");
				mi.AddParameter("applicationId", applicationId);
				mi.AddParameter("oldApplicationId", oldApplicationId);
				mi.AddParameter("hostName", hostName);
				mi.AddParameter("version", version);

				EnterWebMethod(mi);

				Validation.CheckName(applicationId, "applicationId");
				Validation.CheckName(oldApplicationId, "oldApplicationId");
				Validation.CheckName(hostName, "hostName");

				int retVal = DataCollector.RegisterDataCollectorNewApplicationId(RequestContext, applicationId, oldApplicationId, hostName, version);
				DataCollectorOnRegisteredServicesManager.Instance.QueueResolve();

				return retVal;
			}
			catch (Exception er)
			{
				throw HandleException(er);
			}
			finally
			{
				LeaveWebMethod();
			}
		}


		/// <summary>
		/// Read-only pass-through with no check on dataCollectorId, so any int, including zero or a
		/// negative value, reaches DataCollector.
		/// </summary>
		public DataCollectorConfiguration GetDataCollectorConfiguration(int dataCollectorId)
		{
			try
			{
				MethodInformation mi = new MethodInformation("GetDataCollectorConfiguration");
				mi.AddParameter("dataCollectorId", dataCollectorId);

				EnterWebMethod(mi);

				return DataCollector.GetDataCollectorConfiguration(RequestContext, dataCollectorId);
			}
			catch (Exception er)
			{
				throw HandleException(er);
			}
			finally
			{
				LeaveWebMethod();
			}
		}

		/// <summary>
		/// Forwards the counter data unchecked. The only difference from
		/// AddPerformanceCounterDataWithConfigRefresh is which DataCollector method is called.
		/// </summary>
		public void AddPerformanceCounterData(PerformanceCounterData counterData)
		{
			try
			{
				MethodInformation mi = new MethodInformation("AddPerformanceCounterData");
				mi.AddParameter("counterData", counterData);

				EnterWebMethod(mi);

				DataCollector.AddPerformanceCounterData(RequestContext, counterData);
			}
			catch (Exception er)
			{
				throw HandleException(er);
			}
			finally
			{
				LeaveWebMethod();
			}
		}

		/// <summary>
		/// Calls the WithConfigRefresh variant on DataCollector; the logging and exception handling
		/// are otherwise identical to AddPerformanceCounterData.
		/// </summary>
		public void AddPerformanceCounterDataWithConfigRefresh(PerformanceCounterData counterData)
		{
			try
			{
				MethodInformation mi = new MethodInformation("AddPerformanceCounterDataWithConfigRefresh");
				mi.AddParameter("counterData", counterData);

				EnterWebMethod(mi);

				DataCollector.AddPerformanceCounterDataWithConfigRefresh(RequestContext, counterData);
			}
			catch (Exception er)
			{
				throw HandleException(er);
			}
			finally
			{
				LeaveWebMethod();
			}
		}

		/// <summary>
		/// Logs the instance names with AddArrayParameter and passes the same array to
		/// DataCollector without checking it.
		/// </summary>
		public void MarkPerformanceCounterDataAsObsolete(string[] instances)
		{
			try
			{
				MethodInformation mi = new MethodInformation("MarkPerformanceCounterDataAsObsolete");
				mi.AddArrayParameter("instances", instances);

				EnterWebMethod(mi);

				DataCollector.MarkPerformanceCounterDataAsObsolete(RequestContext, instances);
			}
			catch (Exception er)
			{
				throw HandleException(er);
			}
			finally
			{
				LeaveWebMethod();
			}
		}

		public ServiceApplication[] GetServiceApplicationList(int dataCollectorId)
		{
			try
			{
				MethodInformation mi = new MethodInformation("GetServiceApplicationList");
				mi.AddParameter("dataCollectorId", dataCollectorId);

				EnterWebMethod(mi);

				return DataCollector.GetServiceApplicationList(RequestContext, dataCollectorId);
			}
			catch (Exception er)
			{
				throw HandleException(er);
			}
			finally
			{
				LeaveWebMethod();
			}
		}

		/// <summary>
		/// Forwards to DataCollector.RegisterServiceApplications. Unlike the collector
		/// registrations, this operation queues no resolve afterwards.
		/// </summary>
		public void RegisterServiceApplication(int dataCollectorId, ServiceApplication[] serviceApplications)
		{
			try
			{
				MethodInformation mi = new MethodInformation("RegisterServiceApplication");
				mi.AddParameter("dataCollectorId", dataCollectorId);
				mi.AddArrayParameter("serviceApplications", serviceApplications);

				EnterWebMethod(mi);

				DataCollector.RegisterServiceApplications(RequestContext, dataCollectorId, serviceApplications);
			}
			catch (Exception er)
			{
				throw HandleException(er);
			}
			finally
			{
				LeaveWebMethod();
			}
		}


		/// <summary>
		/// Passes the collector id and its machine properties straight to DataCollector, with no
		/// checks here.
		/// </summary>
		public void UpdateMachineProperties(int dataCollectorId, MachineProperty[] machineProperties)
		{
			try
			{
				MethodInformation mi = new MethodInformation("UpdateMachineProperties");
				mi.AddParameter("dataCollectorId", dataCollectorId);
				mi.AddArrayParameter("machineProperties", machineProperties);

				EnterWebMethod(mi);

				DataCollector.UpdateMachineProperties(RequestContext, dataCollectorId, machineProperties);
			}
			catch (Exception er)
			{
				throw HandleException(er);
			}
			finally
			{
				LeaveWebMethod();
			}
		}


		/// <summary>
		/// The operation name says Counter while the DataCollector method says Counters. The
		/// returned configuration goes back to the client unchanged.
		/// </summary>
		public CounterStateRulesConfiguration GetCounterStateRulesConfiguration(int dataCollectorId)
		{
			try
			{
				MethodInformation mi = new MethodInformation("GetCounterStateRulesConfiguration");
				mi.AddParameter("dataCollectorId", dataCollectorId);

				EnterWebMethod(mi);

				return DataCollector.GetCountersStateRulesConfiguration(RequestContext, dataCollectorId);
			}
			catch (Exception er)
			{
				throw HandleException(er);
			}
			finally
			{
				LeaveWebMethod();
			}
		}

		/// <summary>
		/// Takes the same CounterStateChangeData type as DeleteStateData; the two differ only in
		/// which DataCollector method they call.
		/// </summary>
		public void RegisterStateChangeData(CounterStateChangeData data)
		{
			try
			{
				MethodInformation mi = new MethodInformation("RegisterStateChangeData");
				mi.AddParameter("data", data);

				EnterWebMethod(mi);

				DataCollector.RegisterStateChangeData(RequestContext, data);
			}
			catch (Exception er)
			{
				throw HandleException(er);
			}
			finally
			{
				LeaveWebMethod();
			}
		}

		public void DeleteStateData(CounterStateChangeData data)
		{
			try
			{
				MethodInformation mi = new MethodInformation("DeleteStateData");
				mi.AddParameter("data", data);

				EnterWebMethod(mi);

				DataCollector.DeleteStateData(RequestContext, data);
			}
			catch (Exception er)
			{
				throw HandleException(er);
			}
			finally
			{
				LeaveWebMethod();
			}
		}

		/// <summary>
		/// Logs activePaths with AddParameter rather than AddArrayParameter. It then forwards both
		/// arguments, unchecked, to DeleteStateDataFromDatacollector.
		/// </summary>
		public void DeleteStateDataFromDataCollector(int datacollectorId, string[] activePaths)
		{
			try
			{
				MethodInformation mi = new MethodInformation("DeleteStateDataFromDataCollector");
				mi.AddParameter("datacollectorId", datacollectorId);
				mi.AddParameter("activePaths", activePaths);

				EnterWebMethod(mi);

				DataCollector.DeleteStateDataFromDatacollector(RequestContext, datacollectorId, activePaths);
			}
			catch (Exception er)
			{
				throw HandleException(er);
			}
			finally
			{
				LeaveWebMethod();
			}
		}
		/// <summary>
		/// Maps the GetHistoricSamples operation onto DataCollector.QueryHistoricSamples and
		/// returns that array as it is.
		/// </summary>
		public HistoricSample[] GetHistoricSamples(HistoricSampleRequestData data)
		{
			try
			{
				MethodInformation mi = new MethodInformation("GetHistoricSamples");
				mi.AddParameter("data", data);

				EnterWebMethod(mi);

				return DataCollector.QueryHistoricSamples(RequestContext, data);
			}
			catch (Exception er)
			{
				throw HandleException(er);
			}
			finally
			{
				LeaveWebMethod();
			}
		}

		#endregion
	}
#pragma warning restore SYSLIB0003
}
