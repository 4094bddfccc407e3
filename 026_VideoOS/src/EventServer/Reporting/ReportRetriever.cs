/*
 * Builds one combined report from this event server's own database and from every slave event
 * server in the given host list. GenerateReport registers a result list under a fresh queue id and
 * hands each slave host to EnqueueItem, which keeps one queue and at most one worker thread per
 * target server. It then computes the local server's part itself and polls until every expected
 * result or error has arrived or the timeout passes. Worker threads running WorkerThreadLoop call
 * the remote retriever and append a report or an error entry to the same shared list under
 * _reportResultsLock. The collected reports are merged by CombineReports after PopulateReportData
 * assigns bar keys to the local part, and Close stops all workers and drops pending work.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Xml;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.Common.UserAuthentication;
using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.Resources.Strings;
using ReportContracts = VideoOS.Event.Server.WebService.InterCommunication;
using FaultContracts = VideoOS.EventServer.WebService.Intercommunication;
using VideoOS.EventServer.Reporting.InterCommunication;
using VideoOS.EventServer.Maps.Infrastructure.InterCommunication.Client;
using VideoOS.Central.Util;
namespace VideoOS.EventServer.Reporting
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
	/// <summary>
	/// Holds per-server queues, per-server worker registrations and per-request result lists, each
	/// behind its own lock object.
	/// </summary>
	public class ReportRetriever
	{
		/// <summary>
		/// Creates the remote client for a server id and timeout; WorkerThreadLoop is its only user
		/// here.
		/// </summary>
		readonly private VideoOS.EventServer.Reporting.InterCommunication.IRemoteReportRetrieverFactory _remoteReportRetrieverFactory;
		/// <summary>
		/// Pending items keyed by the target server id; read and written only under
		/// _checkQueueLock.
		/// </summary>
		private Dictionary<System.Guid, System.Collections.Generic.Queue<ReportRetrieverQueueItem>> _checkQueue;
		/// <summary>
		/// Result lists keyed by request queue id; an entry exists only while GenerateReport for
		/// that id is running, and results for a missing id are silently dropped.
		/// </summary>
		private Dictionary<Guid, List<IntercommunicationReport>> _reportResults;
		/// <summary>
		/// Registered worker threads per server id, keyed by managed thread id; a worker that no
		/// longer finds itself here exits on its next loop pass.
		/// </summary>
		private Dictionary<Guid, Dictionary<int, Thread>> _workerThreads;
		private object _checkQueueLock = new object();
		private object _reportResultsLock = new object();
		private object _workerThreadsLock = new object();
		/// <summary>
		/// Idle time in milliseconds (2 * 60 * 1000 = 120000) after which a worker with an empty
		/// queue unregisters and ends.
		/// </summary>
		private const int WORKER_THREAD_TIMEOUT = 2 * 60 * 1000;
		private ReportDBManager _reportDBManager;
		/// <summary>
		/// Per report type, maps a site name to the Guid reported for it, so repeated requests
		/// return the same id for the same name.
		/// </summary>
		private Dictionary<string, Dictionary<string, Guid>> _itemIds = new Dictionary<string, Dictionary<string, Guid>>();
		private object _itemIdsLock = new object();
		/// <summary>
		/// Culture used when the requested culture has no resource set of its own.
		/// </summary>
		private readonly string FALLBACK_CULTURE_STRING = "en-US";
		internal ReportRetriever(IRemoteReportRetrieverFactory remoteReportRetrieverFactory, ReportDBManager reportDBManager)
		{
			// Only the factory is checked for null; reportDBManager is stored as given.
			_remoteReportRetrieverFactory = remoteReportRetrieverFactory ?? throw new ArgumentNullException("remoteReportRetrieverFactory");
			_checkQueue = new Dictionary<Guid, Queue<ReportRetrieverQueueItem>>();
			_reportResults = new Dictionary<Guid, List<IntercommunicationReport>>();
			_workerThreads = new Dictionary<Guid, Dictionary<int, Thread>>();
			_reportDBManager = reportDBManager;
		}
		/// <summary>
		/// Adds a data-less report whose Servers list puts primaryServerId first with errorMessage
		/// as its state, followed by any other host in configHosts marked unreachable, all with
		/// Included false. primaryServerId must be among configHosts or the indexer throws
		/// KeyNotFoundException. Both callers in this class pass a one-host array, so in practice
		/// only the first entry is produced.
		/// </summary>
		private void AddErrorResultToReportResult(Guid queueId, CultureInfo cultureInfo, Guid primaryServerId, ConfigHost[] configHosts, string errorMessage)
		{
			// ToDictionary throws ArgumentException if two hosts share a GuidHost.
			Dictionary<Guid, ConfigHost> guidHostConfigDictionary = new List<ConfigHost>(configHosts).ToDictionary(x => x.GuidHost, x => x);
			lock (_reportResultsLock)
			{
				List<IntercommunicationReport> resultList;
				// If the request has already finished and removed its entry, the error is not
				// recorded anywhere.
				if (_reportResults.TryGetValue(queueId, out resultList))
				{
					List<IntercommunicationReportServer> serverList = new List<IntercommunicationReportServer>();
					serverList.Add(new IntercommunicationReportServer()
					{
						Address = guidHostConfigDictionary[primaryServerId].Address,
						Id = guidHostConfigDictionary[primaryServerId].GuidHost,
						Name = guidHostConfigDictionary[primaryServerId].EngineName,
						State = errorMessage,
						Included = false
					});
					// Skips the server already added above so it does not appear twice.
					foreach (ConfigHost host in guidHostConfigDictionary.Values)
					{
						if (!host.GuidHost.Equals(primaryServerId))
						{
							serverList.Add(new IntercommunicationReportServer()
							{
								Address = host.Address,
								Id = host.GuidHost,
								Name = host.EngineName,
								State = EventServerResources.ResourceManager.GetString("Report_Server_Unreachable", cultureInfo),
								Included = false
							});
						}
					}
					IntercommunicationReport result = new IntercommunicationReport
					{
						Servers = serverList.ToArray()
					};
					resultList.Add(result);
				}
			}
		}
		/// <summary>
		/// Tests if the caller should terminate
		/// </summary>
		private bool CheckWorkerThreadTermination(Guid serverID)
		{
			// Returns true when the server has no registry or the current thread is not in it,
			// which happens after Close clears everything or after the thread removed itself.
			lock (_workerThreadsLock)
			{
				if (_workerThreads.TryGetValue(serverID, out Dictionary<int, Thread> threads))
				{
					return !threads.ContainsKey(Thread.CurrentThread.ManagedThreadId);
				}
				return true;
			}
		}
		/// <summary>
		/// Attemts to combine multiple reports into a single report
		/// </summary>
		private static ReportContracts.IntercommunicationReport CombineReports(IntercommunicationReport[] reports, CultureInfo cultureInfo, Guid[] serverIds)
		{
			// Holds every configured host id so that hosts which sent nothing can still be listed
			// with a timeout state.
			HashSet<Guid> requestedServerIds = new HashSet<Guid>(serverIds);
			Dictionary<Guid, ReportContracts.IntercommunicationReportServer> serverDictionary = new Dictionary<Guid, ReportContracts.IntercommunicationReportServer>();
			Dictionary<string, ReportContracts.IntercommunicationReportDateTimeResult> dateTimeResultDictionary = new Dictionary<string, ReportContracts.IntercommunicationReportDateTimeResult>();
			Dictionary<int, Dictionary<string, ReportContracts.IntercommunicationReportDoubleResult>> doubleResultDictionary = new Dictionary<int, Dictionary<string, ReportContracts.IntercommunicationReportDoubleResult>>();
			// DateTime series are matched by Name alone, double series by StepSize and then Name.
			// The first series seen is copied and later ones of equal length are added element by
			// element: a first "North" of [2,3] and a later "North" of [1,4] give [3,7], keeping
			// the first series' Id and keys.
			foreach (IntercommunicationReport rep in reports)
			{
				if (rep.DateTimeResults != null)
				{
					foreach (IntercommunicationReportDateTimeResult res in rep.DateTimeResults)
					{
						if (dateTimeResultDictionary.TryGetValue(res.Name, out ReportContracts.IntercommunicationReportDateTimeResult target))
						{
							// Series of different lengths cannot be lined up, so the later one is
							// logged and left out of the sum.
							if (target.Data.Length != res.Data.Length)
							{
								Log.Error(nameof(ReportRetriever), $"Length mismatch between two report items: {target.Name} and {res.Name} from two different " +
									"server, skipping data.");
							}
							else
							{
								for (int i = 0; i < target.Data.Length; i++)
								{
									target.Data[i].Value += res.Data[i].Value;
								}
							}
						}
						else
						{
							// New contract objects are built from the values so later summing
							// changes the copies, not the input reports.
							List<ReportContracts.IntercommunicationReportDateTimeResultData> temp = new List<IntercommunicationReportDateTimeResultData>(res.Data).ConvertAll(x =>
								new ReportContracts.IntercommunicationReportDateTimeResultData(x.Key, x.Value));
							target = new ReportContracts.IntercommunicationReportDateTimeResult(res.Id, res.Name,
								temp.ToArray());
							dateTimeResultDictionary.Add(res.Name, target);
						}

					}
				}
				if (rep.DoubleResults != null)
				{
					foreach (IntercommunicationReportDoubleResult res in rep.DoubleResults)
					{
						// The outer dictionary groups double series by step size, so equal names
						// with different step sizes stay separate series.
						if (doubleResultDictionary.TryGetValue(res.StepSize, out Dictionary<string, ReportContracts.IntercommunicationReportDoubleResult> doubleResultNameDictionary))
						{
							if (doubleResultNameDictionary.TryGetValue(res.Name, out ReportContracts.IntercommunicationReportDoubleResult target))
							{
								if (target.Data.Length != res.Data.Length)
								{
									Log.Error(nameof(ReportRetriever), $"Length mismatch between two report items: {target.Name} and {res.Name} from two different " +
										"server, skipping data.");
								}
								else
								{
									for (int i = 0; i < target.Data.Length; i++)
									{
										target.Data[i].Value += res.Data[i].Value;
									}
								}
							}
							else
							{
								List<ReportContracts.IntercommunicationReportDoubleResultData> temp = new List<IntercommunicationReportDoubleResultData>(res.Data).ConvertAll(x =>
									new ReportContracts.IntercommunicationReportDoubleResultData(x.Key, x.Value));
								target = new ReportContracts.IntercommunicationReportDoubleResult(res.Id, res.Name,
									res.StepSize, temp.ToArray());
								doubleResultNameDictionary.Add(res.Name, target);
							}
						}
						else
						{
							List<ReportContracts.IntercommunicationReportDoubleResultData> temp = new List<IntercommunicationReportDoubleResultData>(res.Data).ConvertAll(x =>
								new ReportContracts.IntercommunicationReportDoubleResultData(x.Key, x.Value));
							ReportContracts.IntercommunicationReportDoubleResult target = new ReportContracts.IntercommunicationReportDoubleResult(res.Id, res.Name,
								res.StepSize, temp.ToArray());
							// First series seen for this step size starts a new name dictionary.
							doubleResultNameDictionary = new Dictionary<string, ReportContracts.IntercommunicationReportDoubleResult>();
							doubleResultNameDictionary.Add(res.Name, target);
							doubleResultDictionary.Add(res.StepSize, doubleResultNameDictionary);
						}
					}

				}
				// The first report that lists a server id decides its entry; a later duplicate is
				// logged and ignored.
				foreach (IntercommunicationReportServer server in rep.Servers)
				{
					if (serverDictionary.ContainsKey(server.Id))
					{
						Log.Error(nameof(ReportRetriever), $"Duplicate server found in report result: {server.Name}, report result is invalid.");
					}
					else
					{
						serverDictionary.Add(server.Id, new ReportContracts.IntercommunicationReportServer(server.Id, server.Name, server.Address, server.State, server.Included));
					}
				}
			}

			//Add not responded slave servers
			foreach (Guid id in requestedServerIds)
			{
				// A configured host that sent no report is added with the "Report_Server_Timeout"
				// state and Included false; ids unknown to ServerConfigManager are left out.
				if (!serverDictionary.ContainsKey(id))
				{
					var configHost = ServerConfigManager.Instance.GetConfigHost(id);
					if (configHost != null)
					{
						serverDictionary.Add(id,
							new ReportContracts.IntercommunicationReportServer(id, configHost.EngineName, configHost.Address,
								EventServerResources.ResourceManager.GetString("Report_Server_Timeout", cultureInfo), false));
					}
				}
			}

			ReportContracts.IntercommunicationReport resultReport = new ReportContracts.IntercommunicationReport();
			resultReport.DateTimeResults = dateTimeResultDictionary.Values.ToArray();
			List<ReportContracts.IntercommunicationReportDoubleResult> doubleResultList = new List<ReportContracts.IntercommunicationReportDoubleResult>();
			// Flattens all step-size groups into one list of double series.
			foreach (Dictionary<string, ReportContracts.IntercommunicationReportDoubleResult> res in doubleResultDictionary.Values)
			{
				doubleResultList.AddRange(res.Values);
			}
			resultReport.DoubleResults = doubleResultList.ToArray();
			resultReport.Servers = serverDictionary.Values.ToArray();
			return resultReport;
		}
		/// <summary>
		/// Reads integers from a stepSizes root's stepSize children; a child that is empty, named
		/// otherwise or not an integer is skipped. For stepSize children holding 5 and x the result
		/// is [5]. Returns null for null data, a missing root or no parsed value, which
		/// GenerateReport treats as an unknown report type.
		/// </summary>
		private static int[] DecodeStepSizes(string data)
		{
			List<int> resultList = new List<int>();
			if (data != null)
			{
				XmlDocument xDoc = new XmlDocument();
				xDoc.Load(SecureXmlReader.Create(data));
				XmlNode rootNode = xDoc["stepSizes"];
				if (rootNode != null)
				{
					foreach (XmlNode node in rootNode)
					{
						// Parsing uses the invariant culture so the server's locale does not
						// change how numbers are read.
						if (node.Name == "stepSize" && node.HasChildNodes && int.TryParse(node.InnerText, NumberStyles.Any, CultureInfo.InvariantCulture, out int temp))
						{
							resultList.Add(temp);
						}
					}
				}
			}

			if (resultList.Count <= 0)
			{
				return null;
			}
			else
			{
				return resultList.ToArray();
			}
		}
		/// <summary>
		/// Enqueues the given request with the support of a worker thread, and creates one if none exists.
		/// </summary>
		private void EnqueueItem(Guid queueId, IUser[] userIds, CultureInfo cultureInfo, TimeZoneInfo timeZone, ReportContracts.IntercommunicationReportRequest request, Guid primaryServerId, ConfigHost[] configHosts, int timeout, Guid wcfSessionId)
		{
			// Items for the same target server share one queue and one worker, so requests to a
			// server are sent one at a time in arrival order.
			ReportRetrieverQueueItem queueItem = new ReportRetrieverQueueItem(queueId, userIds, cultureInfo, timeZone, request, configHosts, timeout, wcfSessionId);

			// Holding the queue lock across registration and enqueue means an idle worker cannot
			// decide the queue is empty and exit between this method seeing it registered and the
			// item landing in the queue.
			lock (_checkQueueLock)
			{
				if (!_checkQueue.TryGetValue(primaryServerId, out Queue<ReportRetrieverQueueItem> queue))
				{
					queue = new Queue<ReportRetrieverQueueItem>();
					_checkQueue.Add(primaryServerId, queue);
				}
				// Lock order is queue lock, then worker lock. The worker loop takes them in the
				// same order.
				lock (_workerThreadsLock)
				{
					if (!_workerThreads.TryGetValue(primaryServerId, out Dictionary<int, Thread> slaveThreads))
					{
						slaveThreads = new Dictionary<int, Thread>();
						_workerThreads.Add(primaryServerId, slaveThreads);
					}
					// A count of zero means no worker serves this server, either never started or
					// one that exited idle, so a new one is started.
					if (slaveThreads.Count == 0)
					{
						Thread workerThread = new Thread(WorkerThreadLoop, ThreadConstants.DefaultThreadStackSize);
						// The new thread's first termination check waits on _workerThreadsLock,
						// which is held here until the thread is added below, so it cannot see
						// itself unregistered and quit at once.
						workerThread.Start(primaryServerId);
						workerThread.Name = $"ReportRetriever_WorkerThread_{workerThread.ManagedThreadId}";
						slaveThreads.Add(workerThread.ManagedThreadId, workerThread);
					}
				}
				// Enqueued last, still inside the queue lock, so the worker can only see the item
				// once registration is complete.
				queue.Enqueue(queueItem);
			}
		}
		/// <summary>
		/// Inserts the end-points to get even bars within start and end time
		/// </summary>
		/// <param name="intercommunicationReport">Processed report</param>
		/// <param name="localTime">Start time for report</param>
		private static void PopulateReportData(IntercommunicationReport intercommunicationReport, DateTime localTime, ReportContracts.IntercommunicationReportRequest request)
		{
			// Each result kind gets keys only when its array is present; an error report has
			// neither and is left unchanged.
			if (intercommunicationReport.DateTimeResults != null)
			{
				PopulateReportDataKeysAsDateTime(intercommunicationReport, localTime, request);
			}
			if (intercommunicationReport.DoubleResults != null)
			{
				PopulateReportDataKeysAsDouble(intercommunicationReport);
			}

		}
		/// <summary>
		/// Gives bar i the key i + 0.5 and appends two zero-value end points, at 0.0 and at the
		/// last key plus 0.5. Three values get keys 0.5, 1.5, 2.5, then 0.0 and 3.0 are appended.
		/// </summary>
		private static void PopulateReportDataKeysAsDouble(IntercommunicationReport intercommunicationReportResult)
		{
			foreach (IntercommunicationReportDoubleResult res in intercommunicationReportResult.DoubleResults)
			{
				for (int i = res.Data.Length - 1; i >= 0; i--)
				{
					res.Data[i].Key = i + 0.5;
				}
				List<IntercommunicationReportDoubleResultData> data = res.Data.ToList();
				IntercommunicationReportDoubleResultData first = new IntercommunicationReportDoubleResultData { Key = 0.0, Value = 0 };
				IntercommunicationReportDoubleResultData last = new IntercommunicationReportDoubleResultData { Key = (res.Data[res.Data.Length - 1].Key + 0.5), Value = 0 };
				// The end points are appended after the bars, so array order is not key order.
				data.Add(first);
				data.Add(last);
				res.Data = data.ToArray();
			}
		}
		/// <summary>
		/// Unlike the double case, slots 0 and Length-1 are overwritten as zero-value end points,
		/// so bars live in slots 1 to Length-2. The bar in slot Length-2 is keyed to the floored
		/// current local time and earlier slots step backwards from it.
		/// </summary>
		private static void PopulateReportDataKeysAsDateTime(IntercommunicationReport intercommunicationReportDateTimeResult, DateTime localTime, ReportContracts.IntercommunicationReportRequest request)
		{
			// All keys are placed relative to the current local time floored to the interval's
			// unit.
			DateTime start = FloorStartTime(localTime, request.Interval);
			// 44640 minutes is 31 * 24 * 60; longer intervals use one bar per month.
			if (request.Interval > 44640)
			{
				//In this case, it's calculated as Months
				foreach (var res in intercommunicationReportDateTimeResult.DateTimeResults)
				{
					//Run through all relevant data entries
					if (res.Data.Length != 0)
					{
						for (int i = res.Data.Length - 2; i >= 1; i--)
						{
							IntercommunicationReportDateTimeResultData data = res.Data[i];
							DateTime result;
							if (i == res.Data.Length - 2)
							{
								// FloorStartTime returns the first of the month for these
								// intervals, so Day + 15 puts each bar on the 16th.
								result = new DateTime(start.Year, start.Month, start.Day + 15);
							}
							else
							{
								int correctedMonth = start.Month;
								int correctedYear = start.Year;
								// Steps back one month per slot and wraps into the previous year.
								// With start month 2 and Length 6: slot 4 is month 2, slot 3 month
								// 1, slot 2 gives 2 - 2 = 0 so month 12 of the year before, slot 1
								// month 11 of that year.
								if (start.Month - (res.Data.Length - 2 - i) <= 0)
								{
									correctedMonth = 12 + (start.Month - (res.Data.Length - 2 - i));
									correctedYear = start.Year - 1;
								}
								else
								{
									correctedMonth = start.Month - (res.Data.Length - 2 - i);
								}
								result = new DateTime(correctedYear, correctedMonth, start.Day + 15);
							}
							data.Key = result;
						}
						List<IntercommunicationReportDateTimeResultData> temp = res.Data.ToList();
						// End points are the first day of the first bar's month and the first day
						// of the month after the last bar; with a single element no end points are
						// set.
						if (res.Data.Length > 1)
						{
							DateTime firstResult = new DateTime(res.Data[1].Key.Year, res.Data[1].Key.Month, 1);
							IntercommunicationReportDateTimeResultData first = new IntercommunicationReportDateTimeResultData { Key = firstResult, Value = 0 };
							DateTime plusOneMonth = res.Data[res.Data.Length - 2].Key.AddMonths(1);
							DateTime lastResult = new DateTime(plusOneMonth.Year, plusOneMonth.Month, 1);
							IntercommunicationReportDateTimeResultData last = new IntercommunicationReportDateTimeResultData { Key = lastResult, Value = 0 };
							temp[0] = (first);
							temp[res.Data.Length - 1] = (last);
						}
						res.Data = temp.ToArray();
					}
				}
			}
			else
			{
				// Intervals up to one day (1440 minutes) are keyed by hour, longer ones by day;
				// the 30-minute or 12-hour offset places each key mid-bar.
				bool hourTime = true;
				if (request.Interval > (24 * 60))
				{
					hourTime = false;
				}
				foreach (var res in intercommunicationReportDateTimeResult.DateTimeResults)
				{
					//Run through all relevant data entries
					for (int i = res.Data.Length - 2; i >= 1; i--)
					{
						IntercommunicationReportDateTimeResultData data = res.Data[i];
						DateTime minusTime;
						if (i == res.Data.Length - 2)
						{
							minusTime = start;
						}
						else
						{
							// Step in whole minutes is Interval divided by the number of bars,
							// using integer division. Interval 1440 with Length 26 gives 24 bars
							// and a 60-minute step: slot 24 is at start, slot 23 at start minus 60
							// minutes, each then moved forward 30 minutes.
							TimeSpan subtractSpan = new TimeSpan(0, (request.Interval / (res.Data.Length - 2)) * (res.Data.Length - 2 - i), 0);
							minusTime = start.Subtract(subtractSpan);
						}
						if (hourTime)
						{
							data.Key = minusTime.AddMinutes(30);
						}
						else
						{
							data.Key = minusTime.AddHours(12);
						}
					}
					List<IntercommunicationReportDateTimeResultData> temp = res.Data.ToList();
					// End points sit on the whole hour or midnight before the first bar and after
					// the last bar.
					if (res.Data.Length > 1)
					{
						DateTime firstResult;
						DateTime lastResult;
						if (hourTime)
						{
							firstResult = new DateTime(res.Data[1].Key.Year, res.Data[1].Key.Month, res.Data[1].Key.Day, res.Data[1].Key.Hour, 0, 0);
							DateTime plusOneHour = res.Data[res.Data.Length - 2].Key.AddHours(1);
							lastResult = new DateTime(plusOneHour.Year, plusOneHour.Month, plusOneHour.Day, plusOneHour.Hour, 0, 0);
						}
						else
						{
							firstResult = new DateTime(res.Data[1].Key.Year, res.Data[1].Key.Month, res.Data[1].Key.Day, 0, 0, 0);
							DateTime plusOneDay = res.Data[res.Data.Length - 2].Key.AddDays(1);
							lastResult = new DateTime(plusOneDay.Year, plusOneDay.Month, plusOneDay.Day, 0, 0, 0);
						}
						IntercommunicationReportDateTimeResultData first = new IntercommunicationReportDateTimeResultData { Key = firstResult, Value = 0 };
						IntercommunicationReportDateTimeResultData last = new IntercommunicationReportDateTimeResultData { Key = lastResult, Value = 0 };
						temp[0] = first;
						temp[res.Data.Length - 1] = last;
					}
					res.Data = temp.ToArray();
				}
			}
		}
		/// <summary>
		/// Up to 60 minutes the time is returned as is; 61 to 1440 floors to the hour; up to 44640
		/// floors to the day; longer intervals give the first of the month at midnight, built
		/// without a DateTimeKind.
		/// </summary>
		internal static DateTime FloorStartTime(DateTime startTime, int durationInMinutes)
		{
			if (durationInMinutes > 60 && durationInMinutes <= 24 * 60)
			{
				return startTime.Floor(TimeSpan.FromHours(1));
			}
			if (durationInMinutes > 24 * 60 && durationInMinutes <= 7 * 24 * 60)
			{
				return startTime.Floor(TimeSpan.FromDays(1));
			}
			if (durationInMinutes > 7 * 24 * 60 && durationInMinutes <= 31 * 24 * 60)
			{
				return startTime.Floor(TimeSpan.FromDays(1));
			}
			if (durationInMinutes > 31 * 24 * 60)
			{
				return new DateTime(startTime.Year, startTime.Month, 1);
			}
			return startTime;
		}
		/// <summary>
		/// Serves one target server: each pass checks registration, takes at most one item, sends
		/// it and records a result or error, then checks for idle exit and sleeps 100 ms. One
		/// client is reused across items while their timeout stays the same.
		/// </summary>
		private void WorkerThreadLoop(object objServerId)
		{
			try
			{
				Guid serverID = (Guid)objServerId;
				string currentSlaveHost = null;
				ReportRetrieverQueueItem item;
				// Starts at zero, so the first item always goes through client creation.
				int lastTimeout = 0;
				IRemoteReportRetriever client = null;
				DateTime lastActiveTime = DateTime.UtcNow;

				try
				{
					while (true)
					{
						#region Termination checking
						// Ends the thread once Close has cleared the registry or the thread was
						// otherwise unregistered.
						if (CheckWorkerThreadTermination(serverID))
						{
							return;
						}
						#endregion

						#region Get new tasks
						item = null;
						lock (_checkQueueLock)
						{
							if (_checkQueue.TryGetValue(serverID, out Queue<ReportRetrieverQueueItem> queue))
							{
								if (queue.Count > 0)
								{
									item = queue.Dequeue();
								}
							}
						}
						#endregion

						#region Process tasks
						if (item != null)
						{
							// The timeout is fixed when the client is created, so a different
							// timeout needs a new client.
							if (item.Timeout != lastTimeout)
							{
								// Make sure timeout parameter is updated
								DestroyClient(ref client);
							}

							#region Create communication channel if needed
							if (client == null)
							{
								client = _remoteReportRetrieverFactory.Create(serverID, TimeSpan.FromMilliseconds(item.Timeout));
								lastTimeout = item.Timeout;
							}
							#endregion

							#region Destroy communication channel if error
							// No client could be made: the item gets an unreachable error and the
							// loop restarts at once, skipping the idle check and the sleep.
							if (client == null)
							{
								#region Set the host not reachable error message
								string errorMessage = EventServerResources.ResourceManager.GetString("Report_Server_Unreachable", item.CultureInfo);
								AddErrorResultToReportResult(item.QueueId, item.CultureInfo, serverID, item.ConfigHosts, errorMessage);
								#endregion
								continue;
							}
							#endregion

							try
							{
								#region Send request to report client
								// The VMS user in the intercommunication client's own shape, as 153's remote status retriever builds it
								var vmsUser = UserIdUtilities.FindVMSUserId(item.UserIds.ToArray());
								// Copies the VMS user's fields into the intercommunication user
								// type, converting Type through UserTypeConstants.
								InterCommunicationUserID icID = new InterCommunicationUserID
								{
									Name = vmsUser.Name,
									SID = vmsUser.Sid,
									Location = vmsUser.Location,
									Deleted = vmsUser.Deleted,
									Description = vmsUser.Description,
									DisplayName = vmsUser.DisplayName,
									DistinguishedName = vmsUser.DistinguishedName,
									MemberOf = vmsUser.MemberOf,
									Members = vmsUser.Members,
									Type = VideoOS.EventServer.Common.Domain.UserValidation.Data.UserTypeConstants.ConvertToConstant(vmsUser.Type)
								};
								var request = new VideoOS.EventServer.Maps.Infrastructure.InterCommunication.Client.IntercommunicationReportRequest()
								{
									ReportType = item.Request.ReportType,
									Interval = item.Request.Interval,
									Data = item.Request.Data
								};
								// Only host ids are sent; items from GenerateReport carry just the
								// target host.
								var hosts = new List<ConfigHost>(item.ConfigHosts).ConvertAll(x => x.GuidHost).ToArray();
								// Blocks up to the client's timeout; the report is recorded only
								// if the request is still waiting.
								var report = client.GenerateReportUserId(icID, item.CultureInfo.Name, item.TimeZone.StandardName, request, hosts, item.Timeout);
								lock (_reportResultsLock)
								{
									if (_reportResults.TryGetValue(item.QueueId, out List<IntercommunicationReport> resultList))
									{
										resultList.Add(report);
									}
								}
								#endregion

							}
							catch (FaultException<IntercommunicationServiceFault> faultEx)
							{
								string errorMessage = EventServerResources.ResourceManager.GetString("Report_Server_Unknown", item.CultureInfo);
								// A NotPrimaryEventServer fault is reported as unauthorized and
								// the client is kept; any other fault gets the unknown message and
								// a new client for the next item.
								if (faultEx.Detail.ErrorReason.Equals(IntercommunicationFaultType.NotPrimaryEventServer))
								{
									errorMessage = EventServerResources.ResourceManager.GetString("Report_Server_Unauthorized", item.CultureInfo);
								}
								else
								{
									DestroyClient(ref client);
								}
								AddErrorResultToReportResult(item.QueueId, item.CultureInfo, serverID, item.ConfigHosts, errorMessage);
							}
							catch (Exception ex)
							{
								string innerMessage = ex.Message;
								if (ex.InnerException != null)
								{
									innerMessage = ex.InnerException.Message;
								}
								Log.Debug(nameof(ReportRetriever), $"Error fetching report " +
									$"on slave event server: {currentSlaveHost}, with error: {innerMessage}");
								string errorMessage = EventServerResources.ResourceManager.GetString("Report_Server_Offline", item.CultureInfo);
								AddErrorResultToReportResult(item.QueueId, item.CultureInfo, serverID, item.ConfigHosts, errorMessage);
								// After any other failure the client is dropped so the next item
								// reconnects.
								DestroyClient(ref client);
							}

							item = null;
							// Resets the idle window, so a worker lingers 120000 ms after its last
							// processed item.
							lastActiveTime = DateTime.UtcNow;
						}
						#endregion

						#region Flow control
						// Idle exit is decided under the queue lock, matching the lock order in
						// EnqueueItem.
						lock (_checkQueueLock)
						{
							if (_checkQueue.TryGetValue(serverID, out Queue<ReportRetrieverQueueItem> queue))
							{
								if (queue.Count == 0)
								{
									// The loop stops only when the queue is empty and nothing was
									// processed for the idle timeout. It then unregisters itself
									// while the queue lock is still held, and the next EnqueueItem
									// starts a new worker.
									if (lastActiveTime.AddMilliseconds(WORKER_THREAD_TIMEOUT).CompareTo(DateTime.UtcNow) <= 0)
									{
										lock (_workerThreadsLock)
										{
											if (_workerThreads.TryGetValue(serverID, out Dictionary<int, Thread> threads))
											{
												threads.Remove(Thread.CurrentThread.ManagedThreadId);
												if (threads.Count == 0)
												{
													_workerThreads.Remove(serverID);
												}
											}
										}
										// Leaves the loop; the finally block repeats the
										// unregistration, which finds nothing left to remove.
										break;
									}
								}
							}
						}
						// Poll interval while waiting for new items.
						Thread.Sleep(100);
						#endregion
					}
				}
				finally
				{
					#region Do cleanups

					// Runs on return, break and exceptions alike, so the client is always disposed
					// and the thread unregistered.
					DestroyClient(ref client);

					lock (_workerThreadsLock)
					{
						if (_workerThreads.TryGetValue(serverID, out Dictionary<int, Thread> threads))
						{
							threads.Remove(Thread.CurrentThread.ManagedThreadId);
							if (threads.Count == 0)
							{
								_workerThreads.Remove(serverID);
							}
						}
					}
					#endregion
				}
			}
			catch (Exception ex)
			{
				// Any exception escaping the loop is logged and the thread ends; EnqueueItem
				// starts a fresh one once the registration is gone.
				string innerMessage = ex.GetInnerMessage();
				Log.Error(this, $"Error in report retriever worker loop with message: {innerMessage}", ex);
			}
		}

		/// <summary>
		/// Disposes the client if it implements IDisposable and clears the caller's variable; a
		/// null client stays null.
		/// </summary>
		internal static void DestroyClient(ref IRemoteReportRetriever client)
		{
			(client as IDisposable)?.Dispose();
			client = null;
		}

		#region Public Interface
		/// <summary>
		/// Clears the registry under the lock but joins outside it, because workers take
		/// _workerThreadsLock for their termination check and would otherwise never get to exit.
		/// Join waits without limit, so a worker inside a remote call delays Close until that call
		/// returns. Pending queue items are discarded afterwards.
		/// </summary>
		public void Close()
		{
			List<Thread> workerThreadsToClose = new List<Thread>();
			lock (_workerThreadsLock)
			{
				foreach(Dictionary<int, Thread> threads in _workerThreads.Values)
				{
					foreach (Thread thread in threads.Values)
					{
						workerThreadsToClose.Add(thread);
					}
				}
				_workerThreads.Clear();
			}
			foreach (Thread workerThread in workerThreadsToClose)
			{
				workerThread.Join();
			}
			lock (_checkQueueLock)
			{
				_checkQueue.Clear();
			}
		}
		/// <summary>
		/// Blocks the caller for up to timeout milliseconds while slave results arrive, then
		/// returns the merged report.
		/// </summary>
		public ReportContracts.IntercommunicationReport GenerateReport(IUser[] userIds, string culture, TimeZoneInfo timeZone, ReportContracts.IntercommunicationReportRequest request, ConfigHost[] configHosts, int timeout, Guid wcfSessionId)
		{
			#region Validation 
			if (request == null)
			{
				throw new FaultContracts.IntercommunicationServiceFaultException("Request is null", FaultContracts.IntercommunicationFaultType.InvalidRequest);
			}
			if (string.IsNullOrWhiteSpace(request.ReportType))
			{
				throw new FaultContracts.IntercommunicationServiceFaultException("Request.ReportType is null", FaultContracts.IntercommunicationFaultType.InvalidRequest);
			}
			if (request.Interval <= 0)
			{
				throw new FaultContracts.IntercommunicationServiceFaultException($"Invalid Request.Interval: {request.Interval}", FaultContracts.IntercommunicationFaultType.InvalidRequest);
			}

			// Culture sanity check is based on the resource file. The resource file can be accessed with any given file. (Not with UIculture.)
			if (EventServerResources.ResourceManager.GetResourceSet(new CultureInfo(culture), true, false) == null)
			{
				// GetResourceSet is asked with createIfNotExists true and tryParents false, so a
				// culture without its own resources falls back to en-US.
				culture = FALLBACK_CULTURE_STRING;
			}

			CultureInfo cultureInfo = new CultureInfo(culture);
			#endregion

			// beginTime starts the wait deadline before the local database query, so that query's
			// time also counts against timeout; localTime drives the queries and bar keys.
			DateTime beginTime = DateTime.UtcNow;
			DateTime localTime = TimeZoneInfo.ConvertTimeFromUtc(beginTime, timeZone);
			Guid primaryServerId = ServerConfigManager.Instance.DefaultHostGuid;
			Guid queueId = Guid.NewGuid();

			lock (_reportResultsLock)
			{
				// Registered before any work is queued so worker results have somewhere to go;
				// removed in the finally block.
				_reportResults.Add(queueId, new List<IntercommunicationReport>());
			}

			try
			{
				#region Fill-in asynchronous tasks and do primary server request
				Dictionary<Guid, ConfigHost> guidHostConfigDictionary = new List<ConfigHost>(configHosts).ToDictionary(x => x.GuidHost, x => x);
				// Number of results expected: one per enqueued slave plus one if the local server
				// is in the host list. Hosts of other types are neither queried nor counted, and
				// CombineReports lists them as timed out.
				int asyncSlaveCommunicationCount = 0;
				foreach (ConfigHost host in guidHostConfigDictionary.Values)
				{
					#region Async slave communication
					if (!host.GuidHost.Equals(primaryServerId))
					{
						if (host.Type.Equals(ConfigHost.ServerType.XPEventServerSlave))
						{
							// Each slave has its own queue and worker and receives only its own
							// host.
							EnqueueItem(queueId, userIds, cultureInfo, timeZone, request, host.GuidHost, new ConfigHost[] { host }, timeout, wcfSessionId);
							asyncSlaveCommunicationCount += 1;
						}
					}
					#endregion
				}
				#region Primary server request
				if(guidHostConfigDictionary.TryGetValue(primaryServerId, out ConfigHost primaryHost))
				{
					#region Check local server
					// The local part always adds exactly one report, either data or an
					// unknown-type error.
					asyncSlaveCommunicationCount += 1;
					var user = UserIdUtilities.FindVMSUserId(userIds);
					var userid = user.Sid;
					var isAdmin = user.IsAdministrator;

					var userAcIds = UserIdUtilities.FindACUsers(userIds).SelectMany(x => x.AllSids);
					var response = new global::VideoOS.EventServer.Maps.Infrastructure.InterCommunication.Client.IntercommunicationReport();
					var valid = false;

					switch (request.ReportType)
					{
						case "ResponseTime":
							// Without parsable step sizes valid stays false and the local result
							// becomes an unknown-report-type error.
							int[] stepSizes = DecodeStepSizes(request.Data);
							if (stepSizes != null)
							{
								List<IntercommunicationReportDoubleResult> intercommunicationReportDoubleResultList = new List<IntercommunicationReportDoubleResult>();

								foreach (int stepSize in stepSizes)
								{
									// One double series per site and step size, each named by the
									// trimmed site key.
									Dictionary<string, int[]> sites = ReportDBManager.ReportResponseTime(localTime, timeZone, request.ReportType, request.Interval, stepSize, userid, isAdmin, userAcIds);
									foreach (KeyValuePair<string, int[]> site in sites)
									{
										List<IntercommunicationReportDoubleResultData> intercommunicationReportDoubleResultDataList = new List<IntercommunicationReportDoubleResultData>();
										foreach (int siteValue in site.Value)
										{
											intercommunicationReportDoubleResultDataList.Add(
												new IntercommunicationReportDoubleResultData()
												{
													Value = siteValue
												}
												);
										}
										string siteName = site.Key.Trim();
										Guid id;
										// A name seen before for this report type keeps its
										// earlier id; otherwise a key that parses as a Guid
										// becomes the id, and any other key gets a new random
										// Guid.
										lock (_itemIdsLock)
										{
											if (_itemIds.TryGetValue(request.ReportType, out Dictionary<string, Guid> idNameDictionary))
											{
												if (!idNameDictionary.TryGetValue(siteName, out id))
												{
													if (!Guid.TryParse(site.Key, out id))
													{
														id = Guid.NewGuid();
													}
													idNameDictionary.Add(siteName, id);
												}
											}
											else
											{
												if (!Guid.TryParse(site.Key, out id))
												{
													id = Guid.NewGuid();
												}
												idNameDictionary = new Dictionary<string, Guid>();
												idNameDictionary.Add(siteName, id);
												_itemIds.Add(request.ReportType, idNameDictionary);
											}
										}
										IntercommunicationReportDoubleResult intercommunicationReportDoubleResult =
											new IntercommunicationReportDoubleResult()
											{
												Id = id,
												Name = siteName,
												StepSize = stepSize,
												Data = intercommunicationReportDoubleResultDataList.ToArray()
											};
										intercommunicationReportDoubleResultList.Add(intercommunicationReportDoubleResult);
									}
								}
								response.DoubleResults = intercommunicationReportDoubleResultList.ToArray();
								valid = true;
							}
							break;
						case "State":
						case "Priority":
						case "Category":
						case "ReasonCode":
						case "Site":
							Dictionary<string, int[]> sitesArray = _reportDBManager.ReportDateTime(localTime, timeZone, request.ReportType, request.Interval, userid, isAdmin, userAcIds);

							List<IntercommunicationReportDateTimeResult> intercommunicationReportDateTimeResultList = new List<IntercommunicationReportDateTimeResult>();
							foreach (KeyValuePair<string, int[]> site in sitesArray)
							{
								List<IntercommunicationReportDateTimeResultData> intercommunicationReportDateTimeResultDataList = new List<IntercommunicationReportDateTimeResultData>();
								foreach (int siteValue in site.Value)
								{
									intercommunicationReportDateTimeResultDataList.Add(
										new IntercommunicationReportDateTimeResultData()
										{
											Value = siteValue
										}
										);
								}
								// Unlike ResponseTime, the site key is used without trimming.
								string siteName = site.Key;
								Guid id;
								lock (_itemIdsLock)
								{
									if (_itemIds.TryGetValue(request.ReportType, out Dictionary<string, Guid> idNameDictionary))
									{
										if (!idNameDictionary.TryGetValue(siteName, out id))
										{
											if (!Guid.TryParse(site.Key, out id))
											{
												id = Guid.NewGuid();
											}
											idNameDictionary.Add(siteName, id);
										}
									}
									else
									{
										if (!Guid.TryParse(site.Key, out id))
										{
											id = Guid.NewGuid();
										}
										idNameDictionary = new Dictionary<string, Guid>();
										idNameDictionary.Add(siteName, id);
										_itemIds.Add(request.ReportType, idNameDictionary);
									}
								}
								IntercommunicationReportDateTimeResult intercommunicationReportDateTimeResult =
									new IntercommunicationReportDateTimeResult()
									{
										Id = id,
										Name = siteName,
										Data = intercommunicationReportDateTimeResultDataList.ToArray()
									};
								intercommunicationReportDateTimeResultList.Add(intercommunicationReportDateTimeResult);
							}
							response.DateTimeResults = intercommunicationReportDateTimeResultList.ToArray();
							valid = true;
							break;
						default:
							break;
					}

					if (valid)
					{
						#region Add result
						// The local server is the only server entry of its own report, listed as
						// online and included.
						List<IntercommunicationReportServer> serverList = new List<IntercommunicationReportServer>(1);
						serverList.Add(new IntercommunicationReportServer()
						{
							Id = primaryHost.GuidHost,
							Name = primaryHost.EngineName,
							Address = primaryHost.Address,
							State = EventServerResources.ResourceManager.GetString("Report_Server_Online", cultureInfo),
							Included = true
						});
						response.Servers = serverList.ToArray();

						lock (_reportResultsLock)
						{
							if (_reportResults.TryGetValue(queueId, out List<IntercommunicationReport> repExists))
							{
								repExists.Add(response);
							}
						}
						#endregion
					}
					else
					{
						#region Report request type is not correct
						string errorMessage = EventServerResources.ResourceManager.GetString("Report_Server_UnknownReportType", cultureInfo);
						// Counts as the local server's one result, so the wait below is not held
						// up by an unknown type.
						AddErrorResultToReportResult(queueId, cultureInfo, primaryServerId, new ConfigHost[] { primaryHost }, errorMessage);
						#endregion
					}
					#endregion
				}
				#endregion
				#endregion

				#region Wait for all request to return

				// Polls every 100 ms until the list holds the expected count or timeout
				// milliseconds have passed since beginTime. With timeout 5000 and a 2000 ms
				// database query, slaves have about 3000 ms left.
				while (beginTime.AddMilliseconds(timeout).CompareTo(DateTime.UtcNow) > 0)
				{
					// Copy current result
					lock (_reportResultsLock)
					{
						if (_reportResults.TryGetValue(queueId, out List<IntercommunicationReport> pendingList))
						{
							#region Check the max time
							if (pendingList.Count == asyncSlaveCommunicationCount)
							{
								// Exit with all result collected
								break;
							}
							#endregion
						}
					}
					Thread.Sleep(100);
				}
				#endregion

				#region Merge result
				// Snapshot taken under the lock so late worker additions do not affect merging.
				IntercommunicationReport[] resultList = new IntercommunicationReport[] { };
				lock (_reportResultsLock)
				{
					if (_reportResults.TryGetValue(queueId, out List<IntercommunicationReport> currList))
					{
						resultList = currList.ToArray();
					}
				}
				// The local report is the one whose first server entry is the local id; only it
				// gets bar keys assigned here.
				IntercommunicationReport primaryCommunicationResult = resultList.FirstOrDefault(rep => rep.Servers.FirstOrDefault()?.Id == primaryServerId);
				if (primaryCommunicationResult != null)
				{
					PopulateReportData(primaryCommunicationResult, localTime, request);
				}
				// Passing every configured host id lets CombineReports add timeout entries for
				// hosts that never answered.
				return CombineReports(resultList, cultureInfo, guidHostConfigDictionary.Keys.ToArray());
				#endregion
			}
			finally
			{
				lock (_reportResultsLock)
				{
					// After removal any late worker result or error for this request is discarded.
					_reportResults.Remove(queueId);
				}
			}
		}

		#endregion
	}
}
