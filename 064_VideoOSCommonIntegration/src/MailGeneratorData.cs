namespace VideoOS.Common.Integration
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Serializable information required to create a MailGenerator object
    /// </summary>
    [System.Serializable]
    [DataContract]
    public class MailGeneratorData
    {
        /// <summary>
        /// Gets or sets the mail server.
        /// </summary>
        /// <value>The mail server.</value>
        [DataMember]
        public string MailServer { get; set; }

        /// <summary>
        /// Gets or sets the recipients.
        /// </summary>
        /// <value>The recipients.</value>
        [DataMember]
        public string Recipients { get; set; }

        /// <summary>
        /// Gets or sets the sender.
        /// </summary>
        /// <value>The sender.</value>
        [DataMember]
        public string Sender { get; set; }

        /// <summary>
        /// Gets or sets the use SSL.
        /// </summary>
        /// <value>The use SSL.</value>
        [DataMember]
        public bool UseSsl { get; set; }
        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        /// <value>The port.</value>
        [DataMember]
        public int Port { get; set; }
        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        /// <value>The subject.</value>
        [DataMember]
        public string Subject { get; set; }
        /// <summary>
        /// Gets or sets the triggering device name.
        /// </summary>
        /// <value>The triggering device name.</value>
        [DataMember]
        public string TriggeringDeviceName { get; set; }
        /// <summary>
        /// Gets or sets the media device name.
        /// </summary>
        /// <value>The media device name.</value>
        [DataMember]
        public string MediaDeviceName { get; set; }
        /// <summary>
        /// Gets or sets the custom message.
        /// </summary>
        /// <value>The custom message.</value>
        [DataMember]
        public string CustomMessage { get; set; }

        /// <summary>
        /// These three members are serialized with the data contract, so the password is carried
        /// along with the rest of the mail settings.
        /// </summary>
        [DataMember]
        internal bool LoginMode;
        [DataMember]
        internal string Username;
        [DataMember]
        internal string Password;

        /// <summary>
        /// Sets the login mode.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        public void SetLoginMode(string username, string password)
        {
            // Setting the mode is what makes the MailGenerator built from this data apply the
            // credentials; username and password alone are ignored.
            LoginMode = true;
            Username = username;
            Password = password;
        }
    }
}
