/*
 * Dispatches a server file-system command to one of three operations on the recorder's media
 * database: listing drives, listing the subdirectories of a path, or creating a directory. The
 * outcome is reported through the response sink. Any exception other than OutOfMemoryException is
 * traced and turned into an error-status response carrying its message. OutOfMemoryException
 * propagates. An unknown operation throws before any response is added.
 */
using System;
using System.Diagnostics;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Recorder.Media.Database;

namespace VideoOS.Recorder
{
    internal sealed class ServerFileSystemOperationCommandHandler : CommandHandlerBase
    {
        public ServerFileSystemOperationCommandHandler()
        {
        }

        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            ServerFileSystemOperationCommand cmd = command as ServerFileSystemOperationCommand;
            if (cmd == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");

            // The state must implement ICallContextInfo or the command is rejected before any
            // file-system work starts.
            ICallContextInfo callContext = state as ICallContextInfo;
            if (callContext == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            switch (cmd.Operation)
            {
                case ServerFileSystemOperation.QueryDrives:
                    HandleQueryDrives(responseSink);
                    break;
                case ServerFileSystemOperation.QueryDirectories:
                    HandleQueryDirectories(cmd, responseSink);
                    break;
                case ServerFileSystemOperation.CreateDirectory:
                    HandleCreateDirectory(cmd, responseSink);
                    break;
                // No response is added on this path; the caller receives only the exception.
                default:
                    throw new NotSupportedException("The specified ServerFileSystemOperation was not supported.");
            }
        }

        private static void HandleQueryDrives(IResponseSink responseSink)
        {
            try
            {
                // Drives come from the same directory-listing call used for QueryDirectories, with
                // an empty path instead of cmd.Path.
                string[] drives = Recorder.Instance.MediaDbManager.MediaDb.ListDirectories(String.Empty);

                responseSink.AddResponse(new ServerFileSystemResponseQueryDrives(drives));
            }
            catch (OutOfMemoryException)
            {
                throw; //rethrow without loosing callstack
            }
            catch (Exception ex)
            {
                // The full exception goes to the trace output, while the response carries only the
                // message.
                Trace.WriteLine(ex.ToString());
                responseSink.AddResponse(new ServerFileSystemResponseQueryDrives(ServerFileSystemResponseStatus.Error, ex.Message));
            }
        }

        private static void HandleQueryDirectories(ServerFileSystemOperationCommand cmd, IResponseSink responseSink)
        {
            try
            {
                // The requested path is passed to the media database unchanged.
                string[] directories = Recorder.Instance.MediaDbManager.MediaDb.ListDirectories(cmd.Path);

                responseSink.AddResponse(new ServerFileSystemResponseQueryDirectories(directories));
            }
            catch (OutOfMemoryException)
            {
                throw; //rethrow without loosing callstack
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                responseSink.AddResponse(new ServerFileSystemResponseQueryDirectories(ServerFileSystemResponseStatus.Error, ex.Message));
            }

        }

        /// <summary>
        /// Success produces a response with no payload; failure produces one with Error status and
        /// the exception message.
        /// </summary>
        private static void HandleCreateDirectory(ServerFileSystemOperationCommand cmd, IResponseSink responseSink)
        {
            try
            {
                Recorder.Instance.MediaDbManager.MediaDb.CreateDirectory(cmd.Path);

                responseSink.AddResponse(new ServerFileSystemResponseCreateDirectory());
            }
            catch (OutOfMemoryException)
            {
                throw; //rethrow without loosing callstack
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                responseSink.AddResponse(new ServerFileSystemResponseCreateDirectory(ServerFileSystemResponseStatus.Error, ex.Message));
            }
        }
    }
}
