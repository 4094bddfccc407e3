using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Has no SqlError mapping, so it is only raised directly, with code 61107.
	/// </summary>
	[Serializable]
	public class RecordingStorageEncryptionConfigurationStorageUnavailableException : AdministrationSubsystemException
	{
		/// <summary>
		/// The code must stay the same as the VMO61107 resource used by the parameterless
		/// constructor.
		/// </summary>
		protected override int ErrorCodeDefault
		{
			get { return 61107; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RecordingStorageEncryptionConfigurationStorageUnavailableException"/> class.
		/// </summary>
		public RecordingStorageEncryptionConfigurationStorageUnavailableException()
			: base(Properties.VmoResources.VMO61107)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RecordingStorageEncryptionConfigurationStorageUnavailableException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public RecordingStorageEncryptionConfigurationStorageUnavailableException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RecordingStorageEncryptionConfigurationStorageUnavailableException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="inner">The inner exception.</param>
		public RecordingStorageEncryptionConfigurationStorageUnavailableException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RecordingStorageEncryptionConfigurationStorageUnavailableException"/> class.
		/// </summary>
		/// <param name="info">The serialization info.</param>
		/// <param name="context">The streaming context.</param>
		protected RecordingStorageEncryptionConfigurationStorageUnavailableException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
