/*
 * Implements IFileSystemLoader for the recording server whose id is given to the constructor. Each
 * method builds a ServerFileSystemOperationCommand and passes it to Send; the queries cast the
 * successful response to its specific type to return its drives or directories. Send waits for the
 * reply synchronously and listens to the shared ServerCommandResponse events only during that
 * wait, matching replies by the command's token. Every failure becomes an exception formatted from
 * the five texts its caller passes.
 */
using System;
using System.Globalization;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Controls;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using static VideoOS.Administration.Client.StaticApp;

namespace VideoOS.Administration.AddIn.RecorderAddIn.MediaStorage
{
    /// <summary>
    /// A recording server's drives and folders for the server folder browser, read and created
    /// through the management server's file system commands. A failure is thrown as a
    /// FileSystemLoaderLocalizedException with its FileSystemLoaderResources text, which the
    /// FileSystemTree shows.
    /// </summary>
    internal class RecordingServerFileSystemLoader : IFileSystemLoader
    {
        private readonly Guid _recorderId;

        public RecordingServerFileSystemLoader(Guid recorderId)
        {
            _recorderId = recorderId;
        }

        public string[] QueryDrives()
        {
            var command = new ServerFileSystemOperationCommand();
            command.QueryRecorderDrives(_recorderId);
            // Drives have no path, so null is passed and these texts take only the server's
            // detail.
            return ((ServerFileSystemResponseQueryDrives)Send(command, null, FileSystemLoaderResources.QueryDrivesFailedConnectionError,
                FileSystemLoaderResources.QueryDrivesFailedTimeout, FileSystemLoaderResources.QueryDrivesFailedError,
                FileSystemLoaderResources.QueryDrivesFailedException, FileSystemLoaderResources.QueryDrivesFailedUnknownError)).Drives;
        }

        public string[] QueryDirectories(string path)
        {
            var command = new ServerFileSystemOperationCommand();
            command.QueryRecorderDirectories(_recorderId, path);
            return ((ServerFileSystemResponseQueryDirectories)Send(command, path, FileSystemLoaderResources.QueryDirectoriesFailedConnectionError,
                FileSystemLoaderResources.QueryDirectoriesFailedTimeout, FileSystemLoaderResources.QueryDirectoriesFailedError,
                FileSystemLoaderResources.QueryDirectoriesFailedException, FileSystemLoaderResources.QueryDirectoriesFailedUnknownError)).Directories;
        }

        public void CreateDirectory(string path)
        {
            var command = new ServerFileSystemOperationCommand();
            command.CreateRecorderDirectory(_recorderId, path);
            Send(command, path, FileSystemLoaderResources.CreateDirectoryFailedConnectionError,
                FileSystemLoaderResources.CreateDirectoryFailedTimeout, FileSystemLoaderResources.CreateDirectoryFailedError,
                FileSystemLoaderResources.CreateDirectoryFailedException, FileSystemLoaderResources.CreateDirectoryFailedUnknownError);
        }

        /// <summary>
        /// Sends the command and returns its successful response. The texts take the path (when
        /// there is one) and then the server's detail.
        /// </summary>
        private static ServerFileSystemResponse Send(ServerFileSystemOperationCommand command, string path, string connectionError,
            string timeout, string error, string exception, string unknownError)
        {
            // Written by the event handlers below and read only after the wait has returned.
            ResponseBase response = null;
            bool failed = false;
            // Filters by token so that replies to other commands on the same shared object are
            // ignored.
            EventHandler<ResponseReceivedEventArgs> received = (s, e) => { if (e.Response?.Token == command.Token) response = e.Response; };
            EventHandler<ResponseReceivedEventArgs> commandFailed = (s, e) => { if (e.Response?.Token == command.Token) failed = true; };
            // Subscribed before sending, so a reply that arrives at once is not missed.
            App.ServerCommandResponse.ResponseReceived += received;
            App.ServerCommandResponse.CommandFailed += commandFailed;
            try
            {
                App.ServerCommandResponse.SendCommand(command);
                // A false result from the wait is reported with the timeout text.
                if (!App.ServerCommandResponse.WaitForServerResponse(command.Token))
                    throw Failure(timeout, path, null);
            }
            finally
            {
                // Unsubscribed in finally, even when the timeout is thrown, so handlers do not
                // pile up on the shared object.
                App.ServerCommandResponse.ResponseReceived -= received;
                App.ServerCommandResponse.CommandFailed -= commandFailed;
            }

            var fileSystemResponse = response as ServerFileSystemResponse;
            // The checks run in order: a failed command uses the connection text; Success returns
            // the response; any other file system status uses the error text with the server's
            // message; an ExceptionResponse uses the exception text with its message; anything
            // else, including no response at all, uses the unknown text with the response's
            // ToString or null.
            if (failed)
                throw Failure(connectionError, path, null);
            if (fileSystemResponse?.Status == ServerFileSystemResponseStatus.Success)
                return fileSystemResponse;
            if (fileSystemResponse != null)
                throw Failure(error, path, fileSystemResponse.Message);
            if (response is ExceptionResponse exceptionResponse)
                throw Failure(exception, path, exceptionResponse.Exception?.Message);
            throw Failure(unknownError, path, response?.ToString());
        }

        /// <summary>
        /// Without a path the detail is argument {0}; with one the path is {0} and the detail {1}.
        /// For example, path D:\Video and detail "Access denied" become format(D:\Video, Access
        /// denied).
        /// </summary>
        private static FileSystemLoaderLocalizedException Failure(string format, string path, string detail)
        {
            return new FileSystemLoaderLocalizedException(path == null
                ? string.Format(CultureInfo.CurrentCulture, format, detail)
                : string.Format(CultureInfo.CurrentCulture, format, path, detail));
        }
    }
}
