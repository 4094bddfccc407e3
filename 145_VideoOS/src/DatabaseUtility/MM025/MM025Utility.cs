using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace VideoOS.DatabaseUtility.MM025
{
	/// <summary>
	/// This class handles MM025 decryption of both video and audio.
	/// </summary>
	public class MM025Decryption  
	{
		/// <summary>
		/// Values run 0 to 3, and EncryptedAndCompressed equals Compressed (1) combined with
		/// Encrypted (2), so keep the numbers in step if any value changes.
		/// </summary>
		public enum EncryptionType
		{
			NotEncrypted = 0,
			Compressed = 0 + 1,
			Encrypted = 0 + 2,
			EncryptedAndCompressed = 0 + 3
		};

		IList<string> m_InputIndexFiles;

		public MM025Decryption(IList<string> indexFiles)
		{
			m_InputIndexFiles = indexFiles;
		}

		/// <summary>
		/// Delegate declaration used for making a callback to the parent thread for updating UI elements.
		/// </summary>
		/// <param name="percentCompleted">The percent completed.</param>
		/// <param name="lastFileProcessed">The last file processed.</param>
		/// <param name="cancelEvent">The cancel event.</param>
		public delegate void OnProgressDelegate(int percentCompleted, string lastFileProcessed, CancelEventArgs cancelEvent);

		/// <summary>
		/// Determines the type of the encryption.
		/// </summary>
		public MM025Decryption.EncryptionType GetEncryptionType()
		{
			// An empty list counts as not encrypted rather than failing.
			if (m_InputIndexFiles.Count == 0)
				return MM025Decryption.EncryptionType.NotEncrypted;

			// The first file with a recognized extension decides the result and later files are
			// not examined, so a mixed list is classified by its order. For example, [a.mzi,
			// b.men] gives Compressed.
			foreach (string file in m_InputIndexFiles)
			{
				Path.GetExtension(file);
				// Extensions compare case-insensitively under the current culture, so ".MEN"
				// matches too. Files with any other extension are skipped.
				if (Path.GetExtension(file).Equals(".men", StringComparison.CurrentCultureIgnoreCase))
					return MM025Decryption.EncryptionType.Encrypted;
				if (Path.GetExtension(file).Equals(".mzi", StringComparison.CurrentCultureIgnoreCase))
					return MM025Decryption.EncryptionType.Compressed;
				if (Path.GetExtension(file).Equals(".mze", StringComparison.CurrentCultureIgnoreCase))
					return MM025Decryption.EncryptionType.EncryptedAndCompressed;
			}
			return MM025Decryption.EncryptionType.NotEncrypted;
		}

		private static bool IsEncrypted(string path)
		{
			return Path.GetExtension(path).Equals(".men", StringComparison.CurrentCultureIgnoreCase);
		}

		private static bool IsEncryptedAndZipped(string path)
		{
			return Path.GetExtension(path).Equals(".mze", StringComparison.CurrentCultureIgnoreCase);
		}

		private static bool IsZipped(string path)
		{
			return Path.GetExtension(path).Equals(".mzi", StringComparison.CurrentCultureIgnoreCase);
		}

	}
}

namespace VideoOS.DatabaseUtility.MM025
{
    public class MM025UtilityException : UtilityException
    {
        ErrorCode m_ErrorCode;

        /// <summary>
        /// Codes run from 0 to 8 in declaration order, so inserting one shifts every later number
        /// seen through Error.
        /// </summary>
        public enum ErrorCode
        {
            MissingIndexFile = 0,
            CorruptedIndexFile = 0 + 1,
            IllegalIndexFile = 0 + 2,
            DecryptionFailed = 0 + 3,
            UncompressFailed = 0 + 4,
            DecryptionAndUncompressFailed = 0 + 5,
            RepairFailed = 0 + 6,
            DatabaseStateException = 0 + 7,
            SystemException = 0 + 8
        };

        public MM025UtilityException(String message, ErrorCode errorCode, Exception inner)
            : base(message, inner)
        {
            m_ErrorCode = errorCode;
        }

        public MM025UtilityException(String message, ErrorCode errorCode)
            : base(message)
        {
            m_ErrorCode = errorCode;
        }

        /// <summary>
        /// The error code stays at its default, 0, which reads as MissingIndexFile.
        /// </summary>
        public MM025UtilityException()
        {
        }

        public ErrorCode Error { get { return m_ErrorCode; } }
    }
}

namespace VideoOS.DatabaseUtility.MM025 
{
	/// <summary>
	/// This class handles MM025 repair.
	/// </summary>
	public class MM025Repair 
	{
        IList<string> m_InputIndexFiles;

        /// <summary>
        /// Initializes a new instance of the <see cref="MM025Repair"/> class.
        /// </summary>
        /// <param name="indexFiles">Index files to repair</param>
        public MM025Repair(IList<string> indexFiles)
        {
            m_InputIndexFiles = indexFiles;
        }

		/// <summary>
		/// Delegate declaration used for making a callback to the parent thread for updating UI elements.
		/// </summary>
		/// <param name="percentCompleted">The percent completed.</param>
		/// <param name="lastFileProcessed">The last file processed.</param>
		/// <param name="cancelEvent">The cancel event.</param>
		public delegate void OnProgressDelegate(int percentCompleted, string lastFileProcessed, CancelEventArgs cancelEvent);
	} // class MM025Repair
} // namespace VideoOS.DatabaseUtility.MM025
