/*
 * Rebuilds server file-system responses from their transported parts: a DTO status, a message and,
 * for the queries, a string array. Each method converts the status through DtoConvert, calls the
 * response constructor and sets the matching Operation value in an object initializer.
 */
using System;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication.Internal;

namespace VideoOS.Common.Integration.Communication
{
    public static class ServerFileSystemResponseDtoConvert
    {
		/// <summary> CreateServerFileSystemResponseQueryDrives </summary>
        public static ServerFileSystemResponseQueryDrives CreateServerFileSystemResponseQueryDrives(ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, String message, String[] drives)
        {
            // Operation is fixed by each method rather than taken from input, so each factory
            // always returns its own operation. The drives array is stored as passed, including a
            // null array.
            return new ServerFileSystemResponseQueryDrives(DtoConvert.ToServerFileSystemResponseStatus(serverFileSystemResponseStatusDto), message)
            {
                Operation = ServerFileSystemOperation.QueryDrives,
                Drives = drives
            };
        }

		/// <summary> CreateServerFileSystemResponseQueryDirectories </summary>
		public static ServerFileSystemResponseQueryDirectories CreateServerFileSystemResponseQueryDirectories(ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories)
		{
			return new ServerFileSystemResponseQueryDirectories(DtoConvert.ToServerFileSystemResponseStatus(serverFileSystemResponseStatusDto), message)
			{
				Operation = ServerFileSystemOperation.QueryDirectories,
				Directories = directories
			};
		}

		/// <summary> CreateServerFileSystemResponseCreateDirectory </summary>
		public static ServerFileSystemResponseCreateDirectory CreateServerFileSystemResponseCreateDirectory(ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, String message)
        {
            // Creating a directory carries no payload beyond the status and the message.
            return new ServerFileSystemResponseCreateDirectory(DtoConvert.ToServerFileSystemResponseStatus(serverFileSystemResponseStatusDto), message)
            {
                Operation = ServerFileSystemOperation.CreateDirectory
            };
        }
    }
}
