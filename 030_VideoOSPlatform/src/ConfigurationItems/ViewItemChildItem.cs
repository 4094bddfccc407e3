namespace VideoOS.Platform.ConfigurationItems {
    /// <summary>
    /// Represents the Configuration ViewItemChildItem object
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class ViewItemChildItem : IConfigurationChildItem
    {
        /// <summary>
        /// This is internal so that only parent items can build children over their own wrapper.
        /// </summary>
        internal ViewItemChildItem(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem viewItemChildItem, VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper parentWrapper) : base(serverId, viewItemChildItem, parentWrapper) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewItemChildItem" /> class.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="path">The unique path for this item in the configuration.</param>
        public ViewItemChildItem(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewItemChildItem" /> class.
        /// </summary>
        /// <param name="fqid"></param>
        public ViewItemChildItem(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Position in layout
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int ViewItemPosition
        {
            get
            {
                // The position is stored as a string on the server side.
                string strPos = Wrapper.GetPropertyValue("ViewItemPosition");
                int iPos = 0;
                // A missing or non-numeric value reads as 0. That cannot be told apart from a real
                // position of 0.
                if (int.TryParse(strPos, out iPos))
                    return iPos;
                return 0;
            }
        }

        /// <summary>
        /// Detailed definition for already existing ViewItem in ViewGroup.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ViewItemDefinitionXml
        {
            get
            {
                return Wrapper.GetPropertyValue("ViewItemDefinitionXml");
            }
            set
            {
                // This only marks the item dirty; the change is sent when the item is saved.
                Wrapper.SetPropertyValue("ViewItemDefinitionXml", value);
                Wrapper.IsDirty = true;
            }
        }

    }
}
