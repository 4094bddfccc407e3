namespace VideoOS.Platform.ConfigurationItems
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using VideoOS.ConfigurationApi.ClientService;

    [ExcludeFromCodeCoverage]
    public class ToolOptionMailServer : IConfigurationItem
    {
        public ToolOptionMailServer(ServerId serverId, ConfigurationItem toolOptionMailServer) : base(serverId, toolOptionMailServer)
        {
        }


        public ToolOptionMailServer(ServerId serverId, string path) : base(serverId, path)
        {
        }


        public ToolOptionMailServer(FQID fqid) : base(fqid)
        {
        }
        #region Properties
        /// <summary>
        /// Gets and sets the "SmtpSender" parameter
        /// </summary>		
        public string SmtpSender
        {
            get { return Wrapper.GetPropertyValue("SmtpSender"); }
            set { Wrapper.SetPropertyValue("SmtpSender", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Gets and sets the "SmtpServer" parameter
        /// </summary>		
        public string SmtpServer
        {
            get { return Wrapper.GetPropertyValue("SmtpServer"); }
            set { Wrapper.SetPropertyValue("SmtpServer", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Gets and sets the "SmtpPort" parameter
        /// </summary>		
        public int SmtpPort
        {
            // A missing or unparsable port reads as 0, so 0 means "not set or invalid" rather than
            // a real port. Parsing uses the current culture.
            get { if (int.TryParse(Wrapper.GetPropertyValue("SmtpPort"), out var result)) return result; return 0; }
            // The port is written with the invariant culture, so 25 is always stored as "25",
            // whatever the locale.
            set { Wrapper.SetPropertyValue("SmtpPort", value.ToString(CultureInfo.InvariantCulture)); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Gets and sets the "SmtpUseSsl" parameter
        /// </summary>		
        public bool SmtpUseSsl
        {
            // A missing or unparsable value reads as false.
            get { if (bool.TryParse(Wrapper.GetPropertyValue("SmtpUseSsl"), out var result)) return result; return false; }
            set { Wrapper.SetPropertyValue("SmtpUseSsl", value.ToString()); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Gets and sets the "SmtpLogOn" parameter
        /// </summary>		
        public bool SmtpLogOn
        {
            // When this reads false, SmtpUsername and SmtpPassword are still stored but are
            // returned as is.
            get { if (bool.TryParse(Wrapper.GetPropertyValue("SmtpLogOn"), out var result)) return result; return false; }
            set { Wrapper.SetPropertyValue("SmtpLogOn", value.ToString()); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Gets and sets the "SmtpUsername" parameter
        /// </summary>		
        public string SmtpUsername
        {
            get { return Wrapper.GetPropertyValue("SmtpUsername"); }
            set { Wrapper.SetPropertyValue("SmtpUsername", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Gets and sets the "SmtpPassword" parameter
        /// </summary>		
        public string SmtpPassword
        {
            // The password is kept as a plain string parameter on the wrapper, just like the other
            // fields.
            get { return Wrapper.GetPropertyValue("SmtpPassword"); }
            set { Wrapper.SetPropertyValue("SmtpPassword", value); Wrapper.IsDirty = true; }
        }
        #endregion
    }
}
