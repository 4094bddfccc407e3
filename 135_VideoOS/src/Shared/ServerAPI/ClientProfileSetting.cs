/*
 * Holds one client profile setting as a key, a value and a lock flag. Values are either copied
 * from an IClientProfileSetting or filled in after the parameterless constructor.
 */
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// A single setting of a client profile
    /// </summary>
    public class ClientProfileSetting
    {
        #region Wrapped properties

        /// <summary>
        /// Key of the setting
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Value of the setting
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Whether the setting is locked
        /// </summary>
        public bool Locked { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="clientProfileSetting">client profile setting from admin API</param>
        public ClientProfileSetting(IClientProfileSetting clientProfileSetting)
        {
            // Copies the three values once, so later changes to the source object are not seen
            // here. A null argument throws on this first read.
            Key = clientProfileSetting.Key;
            Value = clientProfileSetting.Value;
            Locked = clientProfileSetting.Locked;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ClientProfileSetting()
        {
        }

        #endregion
    }
}
