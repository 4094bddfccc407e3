using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Describes a setting to be changed as a part of ReplaceHardwareCommand
	/// </summary>
	[System.Serializable]
	[DataContract]
	public class RHSettingValue
	{
		#region Fields, properties

		/// <summary>
		/// Section name of setting to be changed - matches input field SectionName in IConfigurationService2.SetItems
		/// </summary>
		[DataMember]
		public string SectionName { get; private set; }

        /// <summary>
        /// Setting name in section to be changed - matches SetItemCollection.SetItem()
        /// </summary>
        [DataMember]
        public string SettingName { get; private set; }

        /// <summary>
        /// New value of setting in xml format - 'pre' divided settings will be converted to null if empty and 'post' divided settings will be converted to [empty] if empty.
        /// </summary>
        [DataMember]
        public string SettingValue { get; private set; }

        #endregion Fields, properties

        #region Constructor


		/// <summary>
        /// Initializes an instance of <see cref="RHSettingValue" />.
        /// </summary>
        /// <param name="sectionName"><see cref="SectionName" /></param>
        /// <param name="settingName"><see cref="SettingName" /></param>
        /// <param name="settingValue"><see cref="SettingValue" /></param>
        public RHSettingValue(string sectionName, string settingName, string settingValue)
        {
            // All three values are stored without checks. SettingValue can be null or empty, and
            // its meaning then depends on how the consumer treats 'pre' and 'post' divided
            // settings.
            this.SectionName = sectionName;
            this.SettingName = settingName;
            this.SettingValue = settingValue;
        }

        #endregion Constructor
    }
}
