/*
 * Builds and sends an HTML notification e-mail about a device event through the Quiksoft EasyMail
 * SMTP component. The constructors set the license key and a single SMTP server, then create the
 * message. Callers set addresses, texts and media, and report media failures through SetError.
 * SendMail then calls GenerateMail, which writes the HTML body from the device names, the custom
 * message, the collected error text and any embedded images, and sends the message. The SMTP
 * client and the message are kept in fields for the whole life of the instance.
 */
using Quiksoft.EasyMail.SMTP;
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using VideoOS.Shared.Configuration;
using VideoOS.Shared.Properties;

namespace VideoOS.Shared.Notification
{
    using License = Quiksoft.EasyMail.SMTP.License;
    public class MailGenerator
    {
        private bool _imageError;
        private bool _videoError;
        private Hashtable _streamList;
        private string _triggeringDeviceName;
        private string _mediaDeviceName;
        private string _customMessage;
        private bool _embedImages;
        private EmailMessage _emailMessage;
        private string _errorMessage = string.Empty;
        /// <summary>
        /// The server list of this client is replaced as a whole by the MailServer setter.
        /// </summary>
        private SMTP _smtp = new SMTP();
        public string MailServer
        {
            // Returns null unless exactly one server is configured, so an empty list or several
            // servers both read as null.
            get
            {
                if (_smtp.SMTPServers.Count != 1)
                {
                    return null; ;
                }
                return _smtp.SMTPServers[0].Name;
            }
            set
            {
                // Clearing first keeps the list at one entry, which SetLoginMode and
                // ClearLoginMode reach as index 0.
                _smtp.SMTPServers.Clear();
                _smtp.SMTPServers.Add(value);
            }
        }

        public string Recipients
        {
            // Joins the recipient addresses with semicolons and drops the trailing one; for two
            // recipients a and b the loop yields "a;b;" and the result is "a;b".
            get
            {
                string s = string.Empty;
                foreach (Recipient r in _emailMessage.Recipients)
                {
                    s += string.Format(CultureInfo.InvariantCulture, "{0};", r.Email);
                }
                if (s.Length > 0 && s[s.Length - 1] == ';')
                {
                    s = s.Substring(0, s.Length - 1);
                }
                return s;
            }
            set
            {
                _emailMessage.Recipients.Parse(value, RecipientType.To);
            }
        }
        public string Sender
        {
            get
            {
                return _emailMessage.From.Email;
            }
            set
            {
                _emailMessage.From.Email = value;
            }
        }
        public string Subject
        {
            get
            {
                return _emailMessage.Subject;
            }
            set
            {
                _emailMessage.Subject = value;
            }
        }
        public string TriggeringDeviceName
        {
            // Falls back to the localized Undefined text when the name is null or empty, so the
            // mail body never shows a blank device name.
            get
            {
                string undefined = Resources.Undefined;
                if (_triggeringDeviceName != null && _triggeringDeviceName.Length != 0)
                {
                    return _triggeringDeviceName;
                }
                return undefined;
            }
            set
            {
                _triggeringDeviceName = value;
            }
        }
        public string MediaDeviceName
        {
            get
            {
                string undefined = Resources.Undefined;
                if (_mediaDeviceName != null && _mediaDeviceName.Length != 0)
                {
                    return _mediaDeviceName;
                }
                return undefined;
            }
            set
            {
                _mediaDeviceName = value;
            }
        }
        public string CustomMessage
        {
            get
            {
                return _customMessage;
            }
            set
            {
                _customMessage = value;
            }
        }
        public bool EmbedImages
        {
            get
            {
                return _embedImages;
            }
            set
            {
                _embedImages = value;
            }
        }

        /// <summary>
        /// Sets the license key and the server before creating the message and stream table; the
        /// properties that touch the message need _emailMessage to exist first.
        /// </summary>
        public MailGenerator(string mailServer)
        {
            License.Key = SystemSettings.Decrypt("ENCRYPTED_LICENSE_KEY_PLACEHOLDER", "DECRYPTION_KEY_PLACEHOLDER");

            MailServer = mailServer;
            _emailMessage = new EmailMessage();
            _streamList = new Hashtable();
        }

        /// <summary>
        /// Chaining to the server constructor guarantees a server at index 0 before SetLoginMode
        /// writes to it. EmbedImages is not taken from the data object, so it stays false unless
        /// set afterwards.
        /// </summary>
        public MailGenerator(MailGeneratorData mailGeneratorData)
            : this(mailGeneratorData.MailServer)
        {
            Recipients = mailGeneratorData.Recipients;
            Sender = mailGeneratorData.Sender;
            Subject = mailGeneratorData.Subject;
            TriggeringDeviceName = mailGeneratorData.TriggeringDeviceName;
            MediaDeviceName = mailGeneratorData.MediaDeviceName;
            CustomMessage = mailGeneratorData.CustomMessage;
            if (mailGeneratorData.LoginMode)
            {
                SetLoginMode(mailGeneratorData.Username, mailGeneratorData.Password);
            }
        }
        /// <summary>
        /// Switches the only configured server to LOGIN authentication; the stored password is
        /// decrypted before use.
        /// </summary>
        public void SetLoginMode(string username, string password)
        {
            _smtp.SMTPServers[0].AuthMode = SMTPAuthMode.LOGIN;
            _smtp.SMTPServers[0].Account = username;
            _smtp.SMTPServers[0].Password = SystemSettings.Decrypt(password, "");
        }
        public void ClearLoginMode()
        {
            _smtp.SMTPServers[0].AuthMode = SMTPAuthMode.None;
        }
        /// <summary>
        /// EmbedImages is read here, so it must be set before images are added. Embedded images
        /// become body parts with an upper-case GUID content ID and a Timestamp header, which
        /// GenerateMail uses as the caption and the cid reference. Otherwise the image is attached
        /// as a file named from the same day.month.year - hour.minute.second.millisecond text plus
        /// ".jpg".
        /// </summary>
        public void AddImage(byte[] imageData, DateTime timestamp)
        {
            string test = string.Format(CultureInfo.InvariantCulture, "{0:dd.MM.yyyy - HH.mm.ss.fff}", timestamp);
            MemoryStream ms = new MemoryStream(imageData);
            if (_embedImages)
            {
                string contentId = Guid.NewGuid().ToString().ToUpper(CultureInfo.InvariantCulture);
                BodyPartItem part = new BodyPartItem();
                part.Stream = ms;
                part.ContentID = contentId;
                part.CustomHeaders.Add("Timestamp", test);
                _emailMessage.BodyPartItems.Add(part);
            }
            else
            {
                string name = string.Format(CultureInfo.InvariantCulture, "{0}.jpg", test);
                _emailMessage.Attachments.Add(ms, name);
            }
        }
        public void ClearImages()
        {
            _emailMessage.BodyPartItems.Clear();
        }
        public void AddVideo(string filename)
        {
            _emailMessage.Attachments.Add(filename);
        }
        /// <summary>
        /// Errors accumulate: each call appends its localized text to _errorMessage, so two
        /// failures show both messages in the body. Values outside the three cases are ignored.
        /// </summary>
        public void SetError(MailMediaError mailGeneratorError)
        {
            switch (mailGeneratorError)
            {
                case MailMediaError.ImageCreateError:
                    _imageError = true;
                    _errorMessage += Resources.ImageCreateError;
                    break;
                case MailMediaError.VideoCreateError:
                    _videoError = true;
                    _errorMessage += Resources.VideoCreateError;
                    break;
                case MailMediaError.VideoCodecError:
                    _videoError = true;
                    _errorMessage += Resources.VideoCodecError;
                    break;
            }
        }
        public void ClearVideo()
        {
        }

        /// <summary>
        /// Each call adds another HTML body part to the message, so it should run once per message;
        /// SendMail already calls it.
        /// </summary>
        public void GenerateMail()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat(Resources.Mail1, TriggeringDeviceName);
            sb.AppendFormat(Resources.Mail2, MediaDeviceName);

            // The third paragraph is written only when a non-empty custom message is set.
            if(_customMessage != null && _customMessage.Length > 0)
                sb.AppendFormat(Resources.Mail3, _customMessage);

            if (_imageError || _videoError)
                sb.Append(_errorMessage);

            // An image error leaves out the inline image tags, although the image body parts stay
            // on the message. A video error only adds its text.
            if (!_imageError)
                foreach (BodyPartItem bpi in _emailMessage.BodyPartItems)
                {
                    sb.Append("<P>");
                    // The caption is the first custom header, which AddImage always sets to the
                    // timestamp.
                    sb.Append(bpi.CustomHeaders[0].Value);
                    sb.Append("<br>");
                    sb.AppendFormat("<IMG src=\"cid:{0}\">", bpi.ContentID);
                    sb.Append("</P>");
                }

            BodyPart cbp = new BodyPart();
            cbp.Body = sb.ToString();
            cbp.Format = BodyPartFormat.HTML;
            _emailMessage.BodyParts.Add(cbp);
        }

        /// <summary>
        /// Builds the body and sends the message in one step, so callers should set all fields and
        /// media first.
        /// </summary>
        public void SendMail()
        {
            GenerateMail();

            _smtp.Send(_emailMessage);

            foreach (object o in _streamList.Values)
            {
                if (o is MemoryStream ms)
                {
                    ms.Close();
                }
            }
        }
    }
}
