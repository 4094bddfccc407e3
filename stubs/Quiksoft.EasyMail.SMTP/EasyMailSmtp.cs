// Stand-in for the Quiksoft EasyMail SMTP component: an e-mail message (recipients, sender,
// subject, HTML body parts, inline images by content id, attachments) and the SMTP object that
// sends it to the first configured server through System.Net.Mail, with LOGIN authentication when
// the server asks for it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;

namespace Quiksoft.EasyMail.SMTP
{
    /// <summary>The component's licence key; the stand-in keeps it and checks nothing.</summary>
    public static class License
    {
        public static string Key { get; set; }
    }

    public enum SMTPAuthMode
    {
        None,
        LOGIN
    }

    public enum RecipientType
    {
        To,
        CC,
        BCC
    }

    public enum BodyPartFormat
    {
        Plain,
        HTML
    }

    public class SMTPServer
    {
        public SMTPServer(string name)
        {
            Name = name;
            Port = 25;
        }

        public string Name { get; set; }

        public int Port { get; set; }

        public SMTPAuthMode AuthMode { get; set; }

        public string Account { get; set; }

        public string Password { get; set; }
    }

    public class SMTPServerCollection : List<SMTPServer>
    {
        /// <summary>A server name may carry a port ("host:port").</summary>
        public SMTPServer Add(string name)
        {
            var server = new SMTPServer(name);
            int colon = name == null ? -1 : name.LastIndexOf(':');
            if (colon > 0 && int.TryParse(name.Substring(colon + 1), out int port))
            {
                server.Name = name.Substring(0, colon);
                server.Port = port;
            }
            Add(server);
            return server;
        }
    }

    public class Address
    {
        public string Email { get; set; }

        public string Name { get; set; }
    }

    public class Recipient : Address
    {
        public RecipientType Type { get; set; }
    }

    public class RecipientCollection : List<Recipient>
    {
        /// <summary>Adds each address of a list separated by ';' or ','.</summary>
        public void Parse(string addresses, RecipientType type)
        {
            if (string.IsNullOrEmpty(addresses))
                return;
            foreach (string address in addresses.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (address.Trim().Length > 0)
                    Add(new Recipient { Email = address.Trim(), Type = type });
            }
        }
    }

    public class CustomHeader
    {
        public CustomHeader(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; }
    }

    public class CustomHeaderCollection : List<CustomHeader>
    {
        public void Add(string name, string value)
        {
            Add(new CustomHeader(name, value));
        }
    }

    /// <summary>An inline item of the body (an image), referred to from the HTML by its content id.</summary>
    public class BodyPartItem
    {
        public Stream Stream { get; set; }

        public string ContentID { get; set; }

        public CustomHeaderCollection CustomHeaders { get; } = new CustomHeaderCollection();
    }

    public class BodyPartItemCollection : List<BodyPartItem>
    {
    }

    public class BodyPart
    {
        public string Body { get; set; }

        public BodyPartFormat Format { get; set; }
    }

    public class BodyPartCollection : List<BodyPart>
    {
    }

    public class AttachmentCollection : List<System.Net.Mail.Attachment>
    {
        public void Add(Stream stream, string name)
        {
            Add(new System.Net.Mail.Attachment(stream, name));
        }

        public void Add(string fileName)
        {
            Add(new System.Net.Mail.Attachment(fileName));
        }
    }

    public class EmailMessage
    {
        public RecipientCollection Recipients { get; } = new RecipientCollection();

        public Address From { get; } = new Address();

        public string Subject { get; set; }

        public BodyPartCollection BodyParts { get; } = new BodyPartCollection();

        public BodyPartItemCollection BodyPartItems { get; } = new BodyPartItemCollection();

        public AttachmentCollection Attachments { get; } = new AttachmentCollection();

        internal MailMessage ToMailMessage()
        {
            var message = new MailMessage();
            message.From = new MailAddress(From.Email, From.Name);
            foreach (Recipient recipient in Recipients)
            {
                var address = new MailAddress(recipient.Email, recipient.Name);
                switch (recipient.Type)
                {
                    case RecipientType.CC: message.CC.Add(address); break;
                    case RecipientType.BCC: message.Bcc.Add(address); break;
                    default: message.To.Add(address); break;
                }
            }
            message.Subject = Subject;
            foreach (BodyPart part in BodyParts)
            {
                bool html = part.Format == BodyPartFormat.HTML;
                var view = AlternateView.CreateAlternateViewFromString(part.Body ?? string.Empty, null,
                    html ? MediaTypeNames.Text.Html : MediaTypeNames.Text.Plain);
                if (html)
                {
                    foreach (BodyPartItem item in BodyPartItems)
                    {
                        view.LinkedResources.Add(new LinkedResource(item.Stream, MediaTypeNames.Image.Jpeg) { ContentId = item.ContentID });
                    }
                }
                message.AlternateViews.Add(view);
            }
            foreach (System.Net.Mail.Attachment attachment in Attachments)
            {
                message.Attachments.Add(attachment);
            }
            return message;
        }
    }

    public class SMTP
    {
        public SMTPServerCollection SMTPServers { get; } = new SMTPServerCollection();

        /// <summary>Sends the message to the first server; a failure throws the System.Net.Mail error.</summary>
        public void Send(EmailMessage message)
        {
            if (SMTPServers.Count == 0)
                throw new InvalidOperationException("No SMTP server is set.");
            SMTPServer server = SMTPServers[0];
            using (var client = new SmtpClient(server.Name, server.Port))
            using (MailMessage mail = message.ToMailMessage())
            {
                if (server.AuthMode == SMTPAuthMode.LOGIN)
                    client.Credentials = new NetworkCredential(server.Account, server.Password);
                client.Send(mail);
            }
        }
    }
}
