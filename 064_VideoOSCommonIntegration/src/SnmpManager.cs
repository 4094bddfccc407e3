/*
 * Serves a local SNMP agent over a TCP remoting channel bound to the loopback address. Start
 * publishes an SNMPAgentRemotingCommObject built around this manager as "SNMPAgentComm.rem" and
 * requires the Windows "SNMP" service to be running. AddSNMPTrap queues trap XML and signals a
 * global named event. ProcessSNMPTrapRequest hands out one queued trap per call, and KeepAlive
 * refreshes a timestamp; the code's comments mark these as reached from remoting threads. A timer
 * clears the queue and stops accepting traps once no keep-alive has come for five minutes.
 * _agentAlive and _keepAliveTimestamp are guarded by lock(this), the queue by its SyncRoot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Collections.Specialized;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.ServiceProcess;
using System.Threading;

using VideoOS.Diagnostics.Logging;
using VideoOS.SNMPCOMCommBridge;

namespace VideoOS.Common.Integration
{
	/// <summary>
	/// Relays SNMP traps to the local SNMP agent over a loopback remoting channel.
	/// </summary>
	public class SnmpManager: ISNMPManager, IDisposable
	{
		/// <summary>
		/// Default listening port; Start reads it, so a change made through Port after Start does
		/// not affect the registered channel.
		/// </summary>
		int _port = 6474;
		private readonly SNMPAgentRemotingCommObject _snmpAgentCommObject;
		TcpServerChannel _tc;
		bool _ipv6;
		EventWaitHandle	_trapNamedEvent;
		Queue<string> _trapQueue = new Queue<string>();
		Timer _checAgentAlivenessTimer;
		bool _agentAlive;
		/// <summary>
		/// _agentAlive starts false, so traps added before Start or a first KeepAlive are dropped.
		/// </summary>
		DateTime _keepAliveTimestamp = System.DateTime.Now;
		readonly ILog _logger;
		
		/// <summary>
		/// Creates a SnmpManager.
		/// </summary>
		/// <param name="ipv6">Set to true to use ipv6 communication.</param>
		/// <param name="snmpConfig">The SnmpConfig object.</param>
		/// <param name="logger">Where to report errors.</param>
		public SnmpManager(bool ipv6, SnmpConfig snmpConfig, ILog logger)
		{
			if (snmpConfig == null)
				throw new ArgumentNullException("snmpConfig");
				
			_ipv6 = ipv6;
			_snmpAgentCommObject = new SNMPAgentRemotingCommObject(this);

			// A due time of 0 runs the first check at once on a thread-pool thread, then every
			// 60000 ms.
			_checAgentAlivenessTimer = new Timer(CheckAgentAliveness, this,  0, 60000); // Check aliveness intervals with a minute

			// The "Global\\" prefix puts the event in the machine-wide namespace so another
			// process can open it by the configured name; AutoReset releases one waiter per Set
			// and then resets.
			_trapNamedEvent = new EventWaitHandle(false, EventResetMode.AutoReset, "Global\\" + snmpConfig.SnmpTrapNamedEvent);
			_logger = logger;
		}
		
		private void CheckAgentAliveness(object state)
		{
			lock (this)
			{
				// With the last keep-alive at t and a tick at t+5:30, the gap is over five
				// minutes, so the queue is cleared and traps are refused until KeepAlive;
				// one-minute ticks mean this happens five to six minutes after the last
				// keep-alive.
				if (_agentAlive && System.DateTime.Now - _keepAliveTimestamp > new TimeSpan(0, 5, 0))
				{
					_trapQueue.Clear();
					_agentAlive = false;
					_logger.LogInfo("The SNMP agent has not checked in for 5 min");
				}
			}
		}
		
		/// <summary>
		/// Sets the port number that the TCP connection will be made to and from
		/// </summary>
		public int Port
		{
			get{ return _port; }
			set{ _port = value; }
		}

		/// <summary>
		/// Start the TCP listener, registers the channel and make category available
		/// </summary>
		public void Start()
		{
			// The following lines of code sets up the remoting channel we will be using
			var properties = new ListDictionary();
			properties.Add("name", "VideoOS.Recorder.Service.SNMPAgentComm");
			properties.Add("port", _port);
			if (_ipv6)
			{
				// Binding to loopback together with rejectRemoteRequests limits the channel to
				// callers on this machine.
				properties.Add("bindTo",System.Net.IPAddress.IPv6Loopback.ToString());
			}
			else
			{
				properties.Add("bindTo",IPAddress.Loopback.ToString());
			}
			properties.Add("rejectRemoteRequests", "true");
			properties.Add("suppressChannelData", "true");

			_tc = new TcpServerChannel(properties, new BinaryServerFormatterSinkProvider());

			// The following line of code registers a previously created channel.
			ChannelServices.RegisterChannel(_tc, false);

			// rem - (remotable)
			RemotingServices.Marshal(_snmpAgentCommObject, "SNMPAgentComm.rem");
            // The service check runs after the channel is registered and the object marshaled, so
            // when it throws, _tc is already set and Stop will still unregister the channel.
            using (System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController("SNMP"))
            {
                try
                {
                    // A stopped or paused service throws SnmpServiceNotStartedException, which the
                    // catches below do not match; lookup failures, such as a missing service,
                    // become SnmpServiceNotInstalledException.
                    if (sc.Status != ServiceControllerStatus.Running)
                    {
                        throw new SnmpServiceNotStartedException();
                    }
                    lock (this) // _keepAliveTimestamp and _agentAlive will be accessed from remoting call (another thread)
                    {
                        // Marking the agent alive here lets traps queue at once and gives the
                        // agent five minutes for its first keep-alive.
                        _agentAlive = true;
                        _keepAliveTimestamp = System.DateTime.Now;
                    }
                }
                catch (InvalidOperationException ioe)
                {
                    throw new SnmpServiceNotInstalledException(ioe.Message, ioe);
                }
                catch (Win32Exception w32e)
                {
                    throw new SnmpServiceNotInstalledException(w32e.Message, w32e);
                }
            }
		}

		/// <summary>
		/// Stop the TCP listener and unregisters the channel
		/// </summary>
		public void Stop()
		{
            // The null check lets Stop run even if Start never created the channel.
            if (_tc != null)
            {
                _tc.StopListening(null);
                ChannelServices.UnregisterChannel(_tc);
            }
			_checAgentAlivenessTimer.Dispose();
		}

		public string ProcessSNMPRequest(string request)
		{
			_logger.LogInfo("SNMPmanager: Received SNMP request");
			
			return String.Empty;
		}
		
		public string ProcessSNMPTrapRequest()
		{			
			// An empty string tells the caller that no trap was queued; traps leave in the order
			// they were added.
			string trapXml = String.Empty;
			lock(((ICollection)_trapQueue).SyncRoot)
			{
				if (_trapQueue.Count > 0)
					trapXml = _trapQueue.Dequeue();
			}
			
			_logger.LogInfo("SNMPmanager: Received SNMP trap request, trap exist: {0}", String.IsNullOrEmpty(trapXml) ? "No" : "Yes");

			return trapXml;
		}		
		
		public void AddSNMPTrap(string trapXml)
		{
			lock(this)
			{
				// While the agent is marked dead, traps are discarded and not kept for later.
				if( !_agentAlive)
				{	
					// Not ready for trapQueue
					return;
				}
			}
			lock(((ICollection)_trapQueue).SyncRoot)
			{
				// enqueue trap notification
				_trapQueue.Enqueue(trapXml);
				_logger.LogInfo("SNMPmanager: Added trap to queue");
			}
			
			// Signalled after the queue lock is released, so a woken reader can dequeue without
			// waiting on that lock.
			_trapNamedEvent.Set();
		}

		public void KeepAlive()
		{
			lock(this)
			{
				// _keepAliveTimestamp and _agentAlive is accessed from CheckAgentAliveness (another thread)
				_agentAlive = true;
				// Refreshing the timestamp restarts the five-minute window checked by
				// CheckAgentAliveness.
				_keepAliveTimestamp = System.DateTime.Now;
				_logger.LogDebug("SNMPmanager: Keep alive received");
			}
		}

		#region IDisposable
		/// <summary>
		/// Dispose the object
		/// </summary>
		public void Dispose()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~SnmpManager()
		{
			Dispose(false);
		}
		#endregion

		/// <summary>
		/// Dispose the object
		/// </summary>
		/// <param name="disposing">whether or not to release the resources
		/// this is true if initiated by a call to Dispose()</param>
		protected virtual void Dispose(bool disposing)
		{
			// Only an explicit Dispose releases the event and timer; the finalizer path does
			// nothing, and the remoting channel is left for Stop to unregister.
			if (disposing)
			{
				_trapNamedEvent.Dispose();
				_checAgentAlivenessTimer.Dispose();
				_trapNamedEvent = null;
				_checAgentAlivenessTimer = null;
			}
		}
	}
}
