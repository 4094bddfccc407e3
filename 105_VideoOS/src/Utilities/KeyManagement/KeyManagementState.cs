using System.Security;
using VideoOS.Utilities.KeyManagement.Encryption;
using VideoOS.Utilities.KeyManagement.KeyProvider;

namespace VideoOS.Utilities.KeyManagement
{
    /// <summary>
    /// Indicates the state of the key and passwords
    /// </summary>
    public enum KeyManagementState
    {
        /// <summary>
        /// State in which key exists and passwords in db and file exists and are consistent 
        /// </summary>
        PasswordConsistent,
        /// <summary>
        /// State in which key exists and passwords in db and file exists but are inconsistent 
        /// </summary>
        PasswordInconsistent,
        /// <summary>
        /// State in which key is missing from database or missing from the file system 
        /// </summary>
        KeyMissing,
    }
}
