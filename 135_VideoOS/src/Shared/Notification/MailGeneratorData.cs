using System;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Shared.Notification
{
	/// <summary>
	/// This class provides a container for data for sending emails
	/// </summary>
	[Serializable]
	public class MailGeneratorData
	{
		/// <summary>
		/// Indicates if the authentication method is LOGIN
		/// </summary>
		internal bool LoginMode = false;
		/// <summary>
		/// The SMTP user name
		/// </summary>
		internal string Username;
		/// <summary>
		/// The SMTP password
		/// </summary>
		internal string Password;
        /// <summary>
        /// Each backing field is read and written only through its matching public property; no
        /// value is checked or trimmed on assignment.
        /// </summary>
        private string m_MailServer;
        private string m_Recipients;
        private string m_Sender;
        private string m_Subject;

        /// <summary>
        /// Names of the triggering and media devices travel with the mail data so the message can
        /// say what caused it and which device supplied the media.
        /// </summary>
        private string _triggeringDeviceName;
        private string _mediaDeviceName;
        private string _customMessage;

        /// <summary>
		/// Sets SMTP login credentials to be used if the authentication method is LOGIN
		/// </summary>
		/// <param name="username">The SMTP user name</param>
		/// <param name="password">The SMTP password</param>
		public void SetLoginMode (String username, String password)
		{
			// Setting the credentials also switches LoginMode on, and nothing here switches it
			// back off; a later call only replaces the user name and password.
			LoginMode = true;
			Username = username;
			Password = password;
		}

        /// <summary>
        /// Gets or sets the mail server name
        /// </summary>
        public string MailServer
        {
            get { return m_MailServer; }
            set { m_MailServer = value; }
        }
        /// <summary>
        /// Gets or sets the list of recipiets
        /// </summary>
        public string Recipients
        {
            get { return m_Recipients; }
            set { m_Recipients = value; }
        }
        /// <summary>
        /// Gets or sets the email address to the sender
        /// </summary>
        public string Sender
        {
            get { return m_Sender; }
            set { m_Sender = value; }
        }
        /// <summary>
        /// Get or sets the email subject
        /// </summary>
        public string Subject
        {
            get { return m_Subject; }
            set { m_Subject = value; }
        }
        /// <summary>
        /// Get or sets the name of the device that triggered this
        /// </summary>
        public string TriggeringDeviceName
        {
            // Null is accepted and stored as given; any caller that formats these values must
            // handle a missing device name.
            get { return _triggeringDeviceName; }
            set { _triggeringDeviceName = value; }
        }
        /// <summary>
        /// Get or sets the of the device generating the media content
        /// </summary>
        public string MediaDeviceName
        {
            get { return _mediaDeviceName; }
            set { _mediaDeviceName = value; }
        }
        /// <summary>
        /// An optional custom message to include
        /// </summary>
        public string CustomMessage
        {
            // Null or empty means no custom message; the property stores whatever it is given.
            get { return _customMessage; }
            set { _customMessage = value; }
        }
    }
	
}
