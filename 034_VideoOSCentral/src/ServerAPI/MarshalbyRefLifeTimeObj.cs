/*
 * Gives remote objects a two-minute lease and publishes the server's entry point over .NET
 * Remoting. ServerConnectionPoint registers itself under a random object URI when constructed.
 * Through Authenticate it builds, logs in and publishes a new ServerProxy per client, handing it
 * back by reference. Both classes inherit the lease settings, so a published object is released
 * after two minutes without calls or sponsor renewal. The string constructor stores a server
 * address in the call context slot that ServerTrackingHandler, registered by the static
 * constructor, reads to rewrite channel URIs.
 */
using System;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Services;

namespace VideoOS.Central.ServerAPI
{
	#region MarshalByRefObjectLifeTime
	/// <summary>
	/// Simple inhereted implementation of the MarshalByRefObject class, that handles the
	/// server connectivity allowing the server to handle requests trhough its interfaces.
	/// </summary>
	public class MarshalByRefObjectLifeTime : MarshalByRefObject
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public MarshalByRefObjectLifeTime() : base()
		{
		}

		/// <summary>
		/// Implementation of the virtual base.InitializeLifetimeService method, which defines
		/// the given lifetime services used for handling a Marshal By Reference server implementation.
		/// </summary>
		/// <returns></returns>
		public override object InitializeLifetimeService() 
		{
			// Takes the lease the runtime creates for this object and sets its timeouts before
			// activation. Every subclass, including ServerProxy and ServerConnectionPoint,
			// therefore gets the same two-minute behaviour.
			return SetLeaseTimeOuts((ILease) base.InitializeLifetimeService());
		}

		/// <summary>
		/// Defines the default lease time outs for the remoting service and objects.
		/// </summary>
		/// <param name="lease">A Lease type object that needs to get the timeouts defined.</param>
		/// <returns>Returns the same lease as given as parameter.</returns>
		public static ILease SetLeaseTimeOuts(ILease lease)
		{
			// Lease properties may only be changed while the lease is in its Initial state;
			// setting them later raises a RemotingException, so an active lease is returned
			// untouched.
			if (lease.CurrentState == LeaseState.Initial)
			{
				// Example: an object that is marshaled and never called is released two minutes
				// after activation unless a sponsor renews it within the two-minute sponsorship
				// timeout. Each incoming call raises the remaining lease time back to at least two
				// minutes.
				lease.InitialLeaseTime = TimeSpan.FromMinutes(2);
				lease.SponsorshipTimeout = TimeSpan.FromMinutes(2);
				lease.RenewOnCallTime = TimeSpan.FromMinutes(2);
			}
			return lease;
		}
	}
	#endregion

	#region ServerConnectionPoint
	/// <summary>
	/// Work this class as an intermediate between the client API and the Server. As well it
	/// allows to disconnect the inordinate remote connections to the server.
	/// </summary>
	public class ServerConnectionPoint : MarshalByRefObjectLifeTime, IDisposable
	{
		#region Class Constructor and static Routines

		/// <summary>
		/// Register tracking service handler.
		/// </summary>
		static ServerConnectionPoint()
		{
			// Register version specific information in the tracking handler.
			TrackingServices.RegisterTrackingHandler(new ServerTrackingHandler());
		}
		#endregion
		#region Class Constructor
		/// <summary>
		/// Default constructor for object.
		/// </summary>
		public ServerConnectionPoint()
		{
			// Simple registration of the connection point. Generate a guid constuct as the 
			// object URI. However, the object is never to be requested by the clients.
			// Only the client connections are to go through this object.
			string ObjectUri = Guid.NewGuid().ToString() + ".rem";
			// Publishing under a fresh Guid-based URI makes each instance a distinct endpoint
			// reached through its ObjRef rather than a fixed well-known name. The static
			// constructor has already registered the tracking handler, which runs inside this
			// call.
			RemotingServices.Marshal(this, ObjectUri);
			// Clearing the slot means later marshals in this call context find no address, so
			// ServerTrackingHandler leaves their channel URIs as the channel produced them.
			CallContext.FreeNamedDataSlot("RequestedServerIP"); // Free possible still assigned slot data, mark it to be collected at first GC.
		}

		/// <summary>
		/// Constuctor able to take the location of the server as a string data.
		/// </summary>
		/// <param name="requestServerIP">The connection ip for the server given as a string.</param>
		public ServerConnectionPoint(string requestServerIP) : base()
		{
			string ObjectUri = Guid.NewGuid().ToString() + ".rem";
			// The slot is written only after Marshal returns, so the tracking handler running
			// inside this call still sees whatever value the slot held before. The new address
			// applies to objects marshaled later in the same call context.
			RemotingServices.Marshal(this, ObjectUri); // Initialize the server connectionpoint for handling remote requests.
			// A plain string is not ILogicalThreadAffinative, so it is stored in the illogical
			// call context and is not sent along with outgoing remote calls.
			CallContext.SetData("RequestedServerIP", requestServerIP);
		}
		#endregion

		#region Class Methods

		/// <summary>
		/// Authenticate the client requesting access to the server with a plugin identificator.
		/// </summary>
		/// <param name="ApplicationID">Plugin identificator as receive from the plugin registration server.</param>
		/// <returns>A marshalled ServerProxy object to have the client authenticated.</returns>
		public ServerProxy Authenticate(string ApplicationID)
		{
			// The ServerProxy constructor already connects to the command service; if that fails,
			// the exception leaves this method and nothing is published.
			ServerProxy sp = new ServerProxy();
			// Throws when the server returns no SID, so an unauthenticated proxy is never
			// marshaled.
			sp.Authenticate(ApplicationID);
			string ObjectUri = Guid.NewGuid().ToString() + ".rem";
			// Each client gets its own proxy under a random URI. It is subject to the two-minute
			// lease, so a client idle longer than that loses it.
			RemotingServices.Marshal(sp, ObjectUri); // Initialize the server proxy for handling remote requests.
			// ServerProxy is a MarshalByRefObject, so the remote caller receives a reference to
			// this server-side instance, whose SessionId and SID stay here.
			return sp;
		}

		#endregion
		#region IDisposable Members

		/// <summary>
		/// Dispose function; there are no resources to release.
		/// </summary>
		public void Dispose()
		{
		}
		#endregion
	}
	#endregion
}
