/*
 * Holds per-connection state for one client: its socket, the data source it arrived on, an
 * optional communicator, an exit flag and a text encoding taken from the data source. A static
 * counter hands out wrapping sequence numbers shared by all instances.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace VideoOS.Generic.Events.Background.Communication
{
	// Summary:
	//     Encapsulated Client details.
	public class ClientDetails
	{
		private static Int32 _recordCount;

		public Guid Id { get; }
		public Socket Socket { get; }
		public DataSource DataSource { get; }
		public ISocketCommunicator Communicator { get; private set; }

		public bool ExitRequested { get; set; }

		public String IPAddress => ((IPEndPoint)Socket.RemoteEndPoint).Address.ToString();

		public Encoding Encoder { get; }
		/// <summary>
		/// Every read advances the shared counter and returns the new value; once it passes
		/// Int32.MaxValue - 2 it restarts at 1.
		/// </summary>
		public static Int32 RecordCount
		{
			get
			{
				Interlocked.Increment(ref _recordCount);

				if (_recordCount > Int32.MaxValue - 2)
				{
					_recordCount = 1;
				}

				return _recordCount;
			}
		}

		public ClientDetails(Socket socket, DataSource dataSource)
		{
			Id = Guid.NewGuid();
			Socket = socket;
			DataSource = dataSource;
			Encoder = Encoding.GetEncoding(dataSource.Encoding);
		}

		/// <summary>
		/// Only this overload sets Communicator, which IsValidClient reads.
		/// </summary>
		public ClientDetails(Socket socket, DataSource dataSource, ISocketCommunicator communicator)
		{
			Id = Guid.NewGuid();
			Socket = socket;
			DataSource = dataSource;
			Communicator = communicator;
			Encoder = Encoding.GetEncoding(dataSource.Encoding);
		}
	}
}
