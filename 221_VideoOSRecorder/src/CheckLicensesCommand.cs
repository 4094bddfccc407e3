/*
 * Runs a license check over every hardware listed in the configuration dataset by sending one
 * CheckHardwareLicenseCommand per hardware, synchronously. The queue works as a one-slot gate: if
 * a request is already waiting, a new one returns success at once. The waiting request removes
 * itself as soon as it holds the type-wide lock. So at most one full pass waits behind the running
 * one. Example: A runs and B waits; C arrives and returns success at once, and B's later pass
 * covers C's request.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Licensing;

namespace VideoOS.Recorder
{
    internal sealed class CheckLicensesCommand : CommandBase
    {
        public CheckLicensesCommand()
        {
        }

		public override string ToString()
		{
			return GetType().Name;
		}
	}

    internal sealed class CheckLicensesCommandHandler : ICommandHandler
    {
        private Recorder recorder;
		private Queue<CheckLicensesCommand> commandQueue = new Queue<CheckLicensesCommand>();

        public CheckLicensesCommandHandler(Recorder recorder)
        {
            this.recorder = recorder;
        }

        public ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            CheckLicensesCommand checkLicensesCommand = command as CheckLicensesCommand;
            if (checkLicensesCommand == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            // The call context must be an ICallContextInfo; it is passed on to every per-hardware
            // command.
            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            if (responseSink == null)
                throw new ArgumentNullException("responseSink");

			lock(commandQueue)
			{
				if (commandQueue.Count > 0)
				{
					responseSink.AddResponse(new SuccessResponse());
					return;
				}
				commandQueue.Enqueue(checkLicensesCommand);
			}

			try
            {
                // Locking the type object serializes passes across all instances, not just this
                // one.
                lock (typeof(CheckLicensesCommandHandler))
                {
					lock (commandQueue)
					{
						// Dequeuing right after taking the lock reopens the slot, so a request
						// arriving mid-pass queues a fresh full pass.
						commandQueue.Dequeue();
					}

                    Recorder.Instance.Logger.LogDebug("Begin executing CheckLicensesCommand.");

                    var hardwareConfigurationInfos = recorder.ConfigurationDatasetHolder.QueryHardware();
                    foreach (HardwareConfigurationInfo hwInfo in hardwareConfigurationInfos)
                    {
                        // Sub-commands write their responses into this same sink, ahead of this
                        // handler's own response.
                        CommandProcessor.ProcessSync(new CheckHardwareLicenseCommand(hwInfo.Id), callContextInfo, responseSink);
                    }
                }

                // Exceptions other than OutOfMemoryException become an ExceptionResponse instead
                // of the SuccessResponse.
                responseSink.AddResponse(new SuccessResponse());
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                responseSink.AddResponse(new ExceptionResponse(e));
            }
        }
    }
}
