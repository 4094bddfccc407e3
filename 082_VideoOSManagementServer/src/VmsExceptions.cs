using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Thrown when encryption password cannot be verified because an archive is unavailable.
	/// </summary>
	[Serializable]
	public class RecordingStorageEncryptionConfigurationArchiveUnavailableException : AdministrationSubsystemException
	{
		/// <summary>
		/// Default error code
		/// </summary>
		protected override int ErrorCodeDefault
		{
			get
			{
				return 61108;
			}
		}

		/// <summary>
		/// This exception indicates that the specified archive is not ready for recording server to connect to.
		/// </summary>
		public RecordingStorageEncryptionConfigurationArchiveUnavailableException()
		{
		}

		/// <summary>
		/// This exception indicates that the specified archive is not ready for recording server to connect to.
		/// </summary>
		public RecordingStorageEncryptionConfigurationArchiveUnavailableException(string archiveName) : base(FormatMessage(archiveName))
		{
			// The key 0 matches the placeholder index used by FormatMessage, so clients can
			// rebuild the localized text from the archive name.
			MessageParameters.Add(0, new Common.MessageParameter(0, "ArchiveName", archiveName));
		}

		/// <summary>
		/// This exception indicates that the specified archive is not ready for recording server to connect to.
		/// </summary>
		public RecordingStorageEncryptionConfigurationArchiveUnavailableException(string archiveName, Exception inner) : base(archiveName, inner)
		{
		}

		/// <summary>
		/// This exception indicates that the specified archive is not ready for recording server to connect to.
		/// </summary>
		protected RecordingStorageEncryptionConfigurationArchiveUnavailableException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		private static string FormatMessage(string archiveName)
		{
			// Invariant culture keeps the server message independent of the server locale; only
			// the resource string decides the language.
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO61108, archiveName);
		}
	}

	/// <summary>
	/// Thrown when the recording storage was not found by recording server
	/// </summary>
	[Serializable]
	public class RecordingStorageNotFoundException : AdministrationSubsystemException
	{
		/// <summary>
		/// Default error code
		/// </summary>
		protected override int ErrorCodeDefault
		{
			get
			{
				return 60249;
			}
		}

		/// <summary>
		/// This exception indicates that recording storage not found.
		/// </summary>
		[SqlError(60249)]
		public RecordingStorageNotFoundException(DatabaseException ex, DatabaseError databaseError)
			: this(databaseError.FormatMessage(), ex)
		{
			// This check runs only after the chained constructor has already called
			// databaseError.FormatMessage(), so a null argument surfaces there first as a
			// NullReferenceException.
			if (databaseError == null)
			{
				throw new ArgumentNullException("databaseError");
			}

			// Overrides ErrorCodeDefault with the number actually reported by the database, which
			// may differ from 60249.
			ErrorCode = databaseError.Number;
		}

		/// <summary>
		/// This exception indicates that recording storage not found.
		/// </summary>
		public RecordingStorageNotFoundException()
			: base(VmoResources.VMO60249)
		{
		}
		/// <summary>
		/// This exception indicates that recording storage not found.
		/// </summary>
		public RecordingStorageNotFoundException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// This exception indicates that recording storage not found.
		/// </summary>
		public RecordingStorageNotFoundException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// This exception indicates that recording storage not found.
		/// </summary>
		protected RecordingStorageNotFoundException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// Thrown when the recording storage device information couldn't be fetched
	/// </summary>
	[Serializable]
	public class RecordingStorageDeviceException : AdministrationSubsystemException
	{
		/// <summary>
		/// Sql error code
		/// </summary>
		public const int SqlErrorCode = 60335;

		/// <summary>
		/// Default error code
		/// </summary>
		protected override int ErrorCodeDefault
		{
			get
			{
				return SqlErrorCode;
			}
		}

		/// <summary>
		/// This exception indicates that the recording storage device information couldn't be fetched.
		/// </summary>
		public RecordingStorageDeviceException()
		{
		}

		/// <summary>
		/// This exception indicates that the recording storage device information couldn't be fetched.
		/// </summary>
		public RecordingStorageDeviceException(string name) : base(FormatMessage(name))
		{
			// Index 0 lines up with the single placeholder in the VMO60335 resource that
			// FormatMessage fills.
			MessageParameters.Add(0, new Common.MessageParameter(0, "Name", name));
		}

		/// <summary>
		/// This exception indicates that the recording storage device information couldn't be fetched.
		/// </summary>
		[SqlError(SqlErrorCode)]
		public RecordingStorageDeviceException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.ExtractString("Name"))
		{
		}

		/// <summary>
		/// This exception indicates that the recording storage device information couldn't be fetched.
		/// </summary>
		public RecordingStorageDeviceException(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// This exception indicates that the recording storage device information couldn't be fetched.
		/// </summary>
		protected RecordingStorageDeviceException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		private static string FormatMessage(string name)
		{
			// Formatting with the invariant culture keeps the number and date format stable
			// whatever the server locale is.
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60335, name);
		}
	}
}
