namespace VideoOS.Common.Integration
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Net.Mail;
    using System.Net.Mime;
    using System.Text;
    using System.Threading;
    using VideoOS.Common.Integration.Properties;

    /// <summary>
    /// The types of errors the Mail and SMS system can report
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "Future")]
    public enum MailMediaError
    {
        /// <summary>
        /// No Mail and media configuration found
        /// </summary>
        MailMediaNoConfiguration,
        /// <summary>
        /// Invalid Mail and media configuration found
        /// </summary>
        MailMediaErrorInConfiguration,
        /// <summary>
        /// The media is not found by the codecs, normally a wrong or no codec selected
        /// </summary>
        MailMediaErrorCodecDoesNotSupportThisMedia,
        /// <summary>
        /// No media is not available for the timestamp given
        /// </summary>
        MailMediaErrorNoImagesAvailable,
        /// <summary>
        /// The error is unknown
        /// </summary>
        MailMediaErrorUnknownError,
        /// <summary>
        /// No Data is selected for the media
        /// </summary>
        MailMediaErrorNoCodecSelected,
        /// <summary>
        /// The connection to the media are broken, and video can not be obtained
        /// </summary>
        MailMediaErrorConnectionBroken
    }

    /// <summary>
    /// Class to generate Mails with image and / or video attachments
    /// </summary>
    public class MailGenerator
    {
        private MailMessage _emailMessage;
        private readonly SmtpClient _smtpClient = new SmtpClient();
        private List<EmbeddedImage> _embeddedImageList;
        private bool _imageError;
        private bool _videoError;
        private string _errorMessage = string.Empty;
        private string _triggeringDeviceName;
        private string _mediaDeviceName;
        private string _customMessage;
        private bool _embedImages;

        internal class EmbeddedImage
        {
            public string TimeStamp;
            public LinkedResource LinkedImage;

            public EmbeddedImage(string timeStamp, LinkedResource linkedImage)
            {
                TimeStamp = timeStamp;
                LinkedImage = linkedImage;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MailGenerator"/> class.
        /// </summary>
        /// <param name="mailServer">The mail server.</param>
        /// <param name="sender">The sender.</param>
        /// <param name="recipients">The recipients.</param>
        /// <param name="useSsl">if set to <c>true</c> [use SSL].</param>
        /// <param name="port">The port.</param>
        /// <exception cref="ArgumentNullException"><paramref name="recipients"/> is null</exception>
        public MailGenerator(string mailServer, string sender, string recipients, bool useSsl, int port)
        {
            // Checked up front because the Replace call below would otherwise fail on null.
            if (recipients == null)
                throw new ArgumentNullException("recipients");

            MailServer = mailServer;
            UseSsl = useSsl;
            Port = port;

            // The recipient list accepts semicolons as separators; they are turned into commas,
            // which MailMessage parses as an address list, so "a@x;b@x" yields two recipients.
            _emailMessage = new MailMessage(sender, recipients.Replace(';', ','))
            {
                SubjectEncoding = Encoding.UTF8,
            };

            _embeddedImageList = new List<EmbeddedImage>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MailGenerator"/> class.
        /// </summary>
        /// <param name="mailGeneratorData">The mail generator data.</param>
        public MailGenerator(MailGeneratorData mailGeneratorData)
            : this(mailGeneratorData.MailServer, mailGeneratorData.Sender, mailGeneratorData.Recipients, mailGeneratorData.UseSsl, mailGeneratorData.Port)
        {
            Subject = mailGeneratorData.Subject;
            TriggeringDeviceName = mailGeneratorData.TriggeringDeviceName;
            MediaDeviceName = mailGeneratorData.MediaDeviceName;
            CustomMessage = mailGeneratorData.CustomMessage;

            if (mailGeneratorData.LoginMode)
                SetLoginMode(mailGeneratorData.Username, mailGeneratorData.Password);
        }

        /// <summary>
        /// Gets or sets the mail server.
        /// </summary>
        /// <value>The mail server.</value>
        public string MailServer { get => _smtpClient.Host; set => _smtpClient.Host = value; }

        /// <summary>
        /// Gets or sets a value indicating whether to use SSL.
        /// </summary>
        /// <value><c>true</c> if use SSL; otherwise, <c>false</c>.</value>
        public bool UseSsl { get => _smtpClient.EnableSsl; set => _smtpClient.EnableSsl = value; }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        /// <value>The port.</value>
        public int Port { get => _smtpClient.Port; set => _smtpClient.Port = value; }

        /// <summary>
        /// Gets or sets the recipients.
        /// </summary>
        /// <value>The recipients.</value>
        public string Recipients
        {
            get
            {
                string recipients = string.Empty;
                foreach (MailAddress address in _emailMessage.To)
                {
                    recipients += string.Format(CultureInfo.InvariantCulture, "{0};", address.Address);
                }
                // Throws when the To list is empty, because the string is then empty and index -1
                // is read.
                if (recipients[recipients.Length - 1] == ';')
                    recipients = recipients.Substring(0, recipients.Length - 1);
                return recipients;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                // Adds to the existing recipients rather than replacing them, so assigning twice
                // keeps both lists.
                _emailMessage.To.Add(value.Replace(';', ','));
            }
        }

        /// <summary>
        /// Gets the sender.
        /// </summary>
        /// <value>The sender.</value>
        public string Sender => _emailMessage.From.Address;

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        /// <value>The subject.</value>
        public string Subject { get => _emailMessage.Subject; set => _emailMessage.Subject = value; }

        /// <summary>
        /// Gets or sets the name of the triggering device.
        /// </summary>
        /// <value>The name of the triggering device.</value>
        public string TriggeringDeviceName
        {
            get
            {
                string def = MailGeneratorResources.Undefined;
                // A null or empty name falls back to the localized "undefined" text, so the mail
                // body never shows a blank device name.
                return _triggeringDeviceName != null && _triggeringDeviceName.Length > 0 ? _triggeringDeviceName : def;
            }
            set { _triggeringDeviceName = value; }
        }

        /// <summary>
        /// Gets or sets the name of the media device.
        /// </summary>
        /// <value>The name of the media device.</value>
        public string MediaDeviceName
        {
            get
            {
                string def = MailGeneratorResources.Undefined;
                return _mediaDeviceName != null && _mediaDeviceName.Length > 0 ? _mediaDeviceName : def;
            }
            set { _mediaDeviceName = value; }
        }

        /// <summary>
        /// Gets or sets the custom message.
        /// </summary>
        /// <value>The custom message.</value>
        public string CustomMessage { get => _customMessage; set => _customMessage = value; }

        /// <summary>
        /// Gets or sets a value indicating whether the images shall be embedded in the mail or included as an attachment.
        /// </summary>
        /// <value><c>true</c> if embed images; otherwise, <c>false</c>.</value>
        public bool EmbedImages { get => _embedImages; set => _embedImages = value; }

        /// <summary>
        /// Uses a login mode to setup the connection to the mail server.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        public void SetLoginMode(string username, string password)
        {
            _smtpClient.Credentials = new NetworkCredential(username, password);
        }

        /// <summary>
        /// Add an image to the attachments
        /// </summary>
        /// <param name="imageData">Array of bytes containing the JPEG image</param>
        /// <param name="timestamp">Timestamp of the image</param>
        public void AddImage(byte[] imageData, DateTime timestamp)
        {
            // This exact format is parsed back in GenerateMail to show a nicer time; both places
            // must change together.
            string timeStamp = string.Format(CultureInfo.InvariantCulture, "{0:dd.MM.yyyy - HH.mm.ss.fff}", timestamp);

            MemoryStream ms = new MemoryStream(imageData);
            // EmbedImages must be set before images are added; it decides per image whether it
            // goes inline or as an attachment.
            if (_embedImages)
            {
                // A fresh GUID gives each inline image a unique content id that the HTML body
                // refers to as "cid:".
                Guid savedImageName = Guid.NewGuid();
                string imageId = savedImageName.ToString().ToUpperInvariant();
                LinkedResource linkedPicture = new LinkedResource(ms,
                    System.Net.Mime.MediaTypeNames.Image.Jpeg);
                linkedPicture.ContentId = imageId;
                _embeddedImageList.Add(new EmbeddedImage(timeStamp, linkedPicture));

                return;
            }

            string savedImageFilename = string.Format(CultureInfo.InvariantCulture, "{0}.jpg", timeStamp);
            //Create attachment for image
            Attachment imageAttachment = new Attachment(ms, savedImageFilename, System.Net.Mime.MediaTypeNames.Image.Jpeg);

            ContentDisposition disposition = imageAttachment.ContentDisposition;
            // The thread culture is switched to en-US only while the creation date is set and then
            // restored; an exception in between would leave it switched.
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            disposition.CreationDate = timestamp;
            Thread.CurrentThread.CurrentCulture = currentCulture;

            _emailMessage.Attachments.Add(imageAttachment);
        }

        /// <summary>
        /// Add a image to the attachment
        /// </summary>
        /// <param name="fileName">Name of the file to be inserted</param>
        public void AddImage(string fileName)
        {
            if (_embedImages)
            {
                Guid savedImageName = Guid.NewGuid();
                string imageId = savedImageName.ToString().ToUpperInvariant();
                LinkedResource linkedPicture = new LinkedResource(fileName,
                    System.Net.Mime.MediaTypeNames.Image.Jpeg);
                linkedPicture.ContentId = imageId;
                // The file name without extension serves as the caption, and it gets the nicer
                // format only if it matches the timestamp pattern used above.
                _embeddedImageList.Add(new EmbeddedImage(Path.GetFileNameWithoutExtension(fileName), linkedPicture));
                return;
            }

            //Create attachment for image
            Attachment imageAttachment = new Attachment(fileName, System.Net.Mime.MediaTypeNames.Image.Jpeg);
            ContentDisposition disposition = imageAttachment.ContentDisposition;
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            disposition.CreationDate = File.GetCreationTime(fileName);
            Thread.CurrentThread.CurrentCulture = currentCulture;

            _emailMessage.Attachments.Add(imageAttachment);
        }

        /// <summary>
        /// Add a  video file to the attachment
        /// </summary>
        /// <param name="fileName">Name of the file to be inserted</param>
        public void AddVideo(string fileName)
        {
            //Create attachment for video
            Attachment videoAttachment = new Attachment(fileName);
            ContentDisposition disposition = videoAttachment.ContentDisposition;
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            disposition.CreationDate = File.GetCreationTime(fileName);
            Thread.CurrentThread.CurrentCulture = currentCulture;

            _emailMessage.Attachments.Add(videoAttachment);
        }

        /// <summary>
        /// Set which error is to be reported.
        /// </summary>
        /// <param name="mailGeneratorError">The error.</param>
        public void SetError(MailMediaError mailGeneratorError)
        {
            switch (mailGeneratorError)
            {
                case MailMediaError.MailMediaNoConfiguration:
                    // Every error except missing images counts as a video error; messages
                    // accumulate in call order.
                    _videoError = true;
                    _errorMessage += MailGeneratorResources.MailMediaErrorNoConfiguration;
                    break;
                case MailMediaError.MailMediaErrorInConfiguration:
                    _videoError = true;
                    _errorMessage += MailGeneratorResources.MailMediaErrorInConfiguration;
                    break;
                case MailMediaError.MailMediaErrorCodecDoesNotSupportThisMedia:
                    _videoError = true;
                    _errorMessage += MailGeneratorResources.MailMediaErrorCodecDoesNotSupportThisMedia;
                    break;
                case MailMediaError.MailMediaErrorNoImagesAvailable:
                    // Only this error sets the image flag, which suppresses all inline images in
                    // the body.
                    _imageError = true;
                    _errorMessage += MailGeneratorResources.MailMediaErrorNoImagesAvailable;
                    break;
                case MailMediaError.MailMediaErrorUnknownError:
                    _videoError = true;
                    _errorMessage += MailGeneratorResources.MailMediaErrorUnknownError;
                    break;
                case MailMediaError.MailMediaErrorNoCodecSelected:
                    _videoError = true;
                    _errorMessage += MailGeneratorResources.MailMediaErrorNoCodecSelected;
                    break;
                case MailMediaError.MailMediaErrorConnectionBroken:
                    _videoError = true;
                    _errorMessage += MailGeneratorResources.MailMediaErrorConnectionBroken;
                    break;
            }
        }

        /// <summary>
        /// Generates the mail.
        /// </summary>
        public void GenerateMail()
        {
            //Create main body section of email message and display the packed date / time images within.
            StringBuilder mailBody = new StringBuilder();

            mailBody.AppendFormat(CultureInfo.CurrentCulture, MailGeneratorResources.Mail1, TriggeringDeviceName);
            mailBody.AppendFormat(CultureInfo.CurrentCulture, MailGeneratorResources.Mail2, MediaDeviceName);
            if (!string.IsNullOrEmpty(_customMessage))
                mailBody.AppendFormat(CultureInfo.CurrentCulture, MailGeneratorResources.Mail3, _customMessage);

            // The error text is appended to the HTML body as is.
            if (_imageError || _videoError)
            {
                mailBody.Append(_errorMessage);
            }

            if (!_imageError)
            {
                foreach (EmbeddedImage img in _embeddedImageList)
                {
                    System.DateTime dt;
                    //Beautify time stamp for mail if possible
                    string timestamp = (DateTime.TryParseExact(img.TimeStamp, "dd.MM.yyyy - HH.mm.ss.fff", null, System.Globalization.DateTimeStyles.None, out dt)) ?
                                    string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}", dt, dt.ToString("fff", System.Globalization.CultureInfo.InvariantCulture)) : img.TimeStamp;
                    mailBody.Append("<P>");
                    mailBody.Append(timestamp);
                    mailBody.Append("<br>");

                    mailBody.AppendFormat(CultureInfo.InvariantCulture, "<IMG src=\"cid:{0}\">", img.LinkedImage.ContentId);
                    mailBody.Append("</P>");
                }
            }

            // Although named plain, this view is HTML, and the linked images must be attached to
            // it for the cid references to resolve.
            AlternateView plainView = AlternateView.CreateAlternateViewFromString(mailBody.ToString(), null, MediaTypeNames.Text.Html);
            foreach (EmbeddedImage img in _embeddedImageList)
            {
                // Images are linked even when the image error hides them from the body text.
                plainView.LinkedResources.Add(img.LinkedImage);
            }
            _emailMessage.AlternateViews.Add(plainView);
            _emailMessage.IsBodyHtml = true;
            _emailMessage.BodyEncoding = Encoding.UTF8;
        }

        /// <summary>
        /// Send the generated mail.
        /// </summary>
        public void SendMail()
        {
            // Generating inside Send means calling GenerateMail first as well adds a second view;
            // the message is disposed afterwards, so one instance sends only once.
            GenerateMail();
            _smtpClient.Send(_emailMessage);
            // Disposing the message also releases the image streams and attachment files it holds.
            _emailMessage.Dispose();
        }
    }
}
