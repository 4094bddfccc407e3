using System;

namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Describes essential parts of a system license
    /// </summary>
    public interface ISystemLicenseInfo
    {
        /// <summary>
        /// False means no licence was found; the remaining fields then carry no licence data.
        /// </summary>
        bool HasLicense { get; set; }
        /// <summary>
        /// A trial licence can still expire; check Expires and ExpiryDate too.
        /// </summary>
        bool IsTrialLicense { get; set; }
        /// <summary>
        /// Care+ license
        /// </summary>
        bool HasCarePlus { get; set; }
        /// <summary>
        /// Software licence code as sent by the server.
        /// </summary>
        string SLC { get; set; }
        /// <summary>
        /// Product code of the licensed edition, kept as the server's string.
        /// </summary>
        string ProductSku { get; set; }
        /// <summary>
        /// Flag indicating whether the license will expire at some point (true) or a Care+ subscription (false)
        /// </summary>
        bool Expires { get; set; }
        /// <summary>
        /// Date when the license expires, only valid if 'Expires' = true.
        /// </summary>
        DateTime ExpiryDate { get; set; }
        /// <summary>
        /// Array containing the license features
        /// </summary>
        string[] Features { get; set; }
        /// <summary>
        /// Essential
        /// </summary>
        bool IsEssential { get; set; }
    }
}
