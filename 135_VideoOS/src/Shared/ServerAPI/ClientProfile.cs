/*
 * Copies a client profile from the admin API interface into a plain object with public setters.
 * Each setting is copied into a new ClientProfileSetting, so the result no longer refers to the
 * source's setting objects. The parameterless constructor leaves every property at its default,
 * with ClientProfileSettings null.
 */
using System;
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Client profile with its settings
    /// </summary>
    public class ClientProfile
    {
        #region Wrapped properties

        /// <summary>
        /// Id of the client profile
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name of the client profile
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Description of the client profile
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Time of the latest modification of the profile
        /// </summary>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Time of the latest modification of the settings
        /// </summary>
        public DateTime SettingsLastModified { get; set; }

        /// <summary>
        /// Settings of the client profile
        /// </summary>
        public ClientProfileSetting[] ClientProfileSettings { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="clientProfile">client profile from admin API</param>
        public ClientProfile(IClientProfile clientProfile)
        {
            Id = clientProfile.Id;
            Name = clientProfile.Name;
            Description = clientProfile.Description;
            LastModified = clientProfile.LastModified;
            SettingsLastModified = clientProfile.SettingsLastModified;
            // The source array must not be null, because reading its Length throws a
            // NullReferenceException. The copy keeps the source order, so element i here came from
            // element i there. An empty source array gives an empty array.
            ClientProfileSettings = new ClientProfileSetting[clientProfile.ClientProfileSettings.Length];
            for (int i = 0; i < clientProfile.ClientProfileSettings.Length; i++)
            {
                ClientProfileSettings[i] = new ClientProfileSetting(clientProfile.ClientProfileSettings[i]);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ClientProfile()
        {
        }

        #endregion
    }
}
