/*
 * Answers a ping-device command by sending one ICMP echo to the command's address and reporting
 * the result through the response sink. A Success status becomes a SuccessResponse, any other
 * status becomes a TimeoutResponse, and an exception from sending becomes an ExceptionResponse.
 * Bad arguments throw instead of producing a response.
 */
using System;
using System.Net.NetworkInformation;
using System.Text;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
	internal sealed class PingDeviceCommandHandler : ICommandHandler
	{
		public PingDeviceCommandHandler(IRecorderEnvironment recorderEnvironment)
		{
			if (recorderEnvironment == null)
			{
				throw new ArgumentNullException(nameof(recorderEnvironment));
			}
		}

		/// <inheritdoc/>
		public ICommandHandler Clone()
		{
			// The handler keeps no per-call state, so one instance serves every caller.
			return this;
		}

		/// <inheritdoc/>
		public void Execute(CommandBase command, object state, IResponseSink responseSink)
		{
			if (!(command is PingDeviceCommand pingDeviceCommand))
			{
				throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
			}

			if (responseSink == null)
			{
				throw new ArgumentNullException(nameof(responseSink));
			}

			using (Ping ping = new Ping())
			{
				PingOptions pingOptions = new PingOptions
				{
					DontFragment = true
				};

				string data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
				byte[] buffer = Encoding.ASCII.GetBytes(data);

				try
				{
					// The timeout is cut to whole milliseconds, so 1.5 s becomes 1500.
					// DontFragment sends the fixed ASCII payload as one packet that must not be
					// split on the way.
					PingReply pingReply = ping.Send(pingDeviceCommand.DeviceAddress, (int)pingDeviceCommand.Timeout.TotalMilliseconds, buffer, pingOptions);

					if (pingReply.Status == IPStatus.Success)
					{
						responseSink.AddResponse(new SuccessResponse());
					}
					else
					{
						responseSink.AddResponse(new TimeoutResponse());
					}
				}
				catch (Exception ex)
				{
					responseSink.AddResponse(new ExceptionResponse(ex));
					return;
				}
			}
		}
	}
}
