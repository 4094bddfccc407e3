namespace VideoOS.Analytics.Events.Admin
{
    using VideoOS.Analytics.Events.Settings;
    using VideoOS.Platform;

    /// <summary>
    /// Represents a <see cref="Item"/> which represents an <see cref="IGeneralSettings"/>
    /// </summary>
    public class GeneralSettingsItem : BaseItem, IGeneralSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralSettingsItem"/> class.
        /// </summary>
        public GeneralSettingsItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralSettingsItem "/> class.
        /// </summary>
        /// <param name="item">The <see cref="Item"/>. Must represent the general settings.</param>
        /// <exception cref="ArgumentNullException">Is thrown if the item is null.</exception>
        public GeneralSettingsItem(Item item)
            : base(item)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralSettingsItem "/> class.
        /// </summary>
        /// <param name="fqid">The <see cref="FQID"/>. Must represent the general settings.</param>
        /// <exception cref="ArgumentNullException">Is thrown if the item is null.</exception>
        public GeneralSettingsItem(FQID fqid)
            : base(new Item(fqid, string.Empty))
        {
        }

        /// <summary>
        /// The property name strings are the stored keys. Renaming one leaves values saved under
        /// the old key unread.
        /// </summary>
        public bool ServiceEnabled
        {
            get { return GetPropertyBool("ServiceEnabled"); }
            set { SetProperty("ServiceEnabled", value);  }
        }

        public int Port
        {
            get { return GetPropertyInt("Port"); }
            set { SetProperty("Port", value); }
        }

        public bool SecurityEnabled
        {
            get { return GetPropertyBool("SecurityEnabled"); }
            set { SetProperty("SecurityEnabled", value); }
        }

        /// <summary>
        /// Stored as a string array. The admin grid writes its hosts here as entered, not
        /// normalized.
        /// </summary>
        public string[] AllowedHosts
        {
            get { return GetPropertyStringArray("AllowedHosts"); }
            set { SetProperty("AllowedHosts", value); }
        }

    }
}
