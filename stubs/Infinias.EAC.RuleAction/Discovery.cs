// Stand-in for the access-control web server's discovery API (Infinias.EAC.RuleAction.Discovery):
// controllers, device instances with their credentials and inputs/outputs, and the contracts of the
// server's add/edit pages, which are drawn here as plain HTML forms instead of the server's templates.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using HttpServer.MVC.Controllers;

namespace Infinias.EAC.RuleAction.Discovery
{
    public enum RenderMode
    {
        Add,
        Update,
    }

    public abstract class ControllerBase<T> : RequestController, ICloneable where T : ControllerBase<T>
    {
        protected ControllerBase()
        {
        }

        protected ControllerBase(T controller) : base(controller)
        {
        }

        /// <summary>The web server answers each request on a clone of the controller that it loaded.</summary>
        public abstract object Clone();

        /// <summary>Called once by the web server after it loaded the controller.</summary>
        public virtual void BeginDiscoverDevice()
        {
        }

        public virtual void EndDiscoverDevice()
        {
        }
    }

    public class Credentials
    {
        public Credentials()
        {
        }

        public Credentials(string username, string password, string domain)
        {
            Username = username;
            Password = password;
            Domain = domain;
        }

        public string Username { get; set; }

        public string Password { get; set; }

        public string Domain { get; set; }
    }

    public class NameValuePair
    {
        public NameValuePair(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public string Value { get; set; }
    }

    public class IOConfiguration
    {
        public IOConfiguration(List<NameValuePair> items)
        {
            Items = items ?? new List<NameValuePair>();
        }

        public List<NameValuePair> Items { get; private set; }
    }

    public class DeviceConfiguration
    {
        public DeviceConfiguration(IOConfiguration inputs, IOConfiguration outputs, string configurationPageUri)
        {
            Inputs = inputs;
            Outputs = outputs;
            ConfigurationPageUri = configurationPageUri;
        }

        public IOConfiguration Inputs { get; private set; }

        public IOConfiguration Outputs { get; private set; }

        public string ConfigurationPageUri { get; private set; }
    }

    public abstract class DeviceInstance<T> where T : DeviceInstance<T>
    {
        private Credentials _credentials = new Credentials();

        protected DeviceInstance()
        {
        }

        protected DeviceInstance(string name, string ipAddress, string macAddress, int port, DeviceConfiguration configuration)
        {
            Name = name;
            IPAddress = ipAddress;
            MacAddress = macAddress;
            Port = port;
            DeviceConfiguration = configuration;
        }

        public string Id { get; set; }

        public string Name { get; set; }

        public string IPAddress { get; set; }

        public string MacAddress { get; set; }

        public int Port { get; set; }

        public DeviceConfiguration DeviceConfiguration { get; set; }

        public Credentials GetCredentials()
        {
            return _credentials;
        }

        public void SetCredentials(Credentials credentials)
        {
            _credentials = credentials;
        }
    }

    /// <summary>The model of a device's add or edit page.</summary>
    public abstract class CustomConfigurationBase<TContract, TInstance> : Credentials
        where TContract : CustomConfigurationBase<TContract, TInstance>
        where TInstance : DeviceInstance<TInstance>
    {
        protected CustomConfigurationBase(RenderMode mode)
        {
            Create = mode == RenderMode.Add ? "1" : "0";
        }

        public string Id { get; set; }

        /// <summary>"1" on the add page, "0" on the edit page; the page posts it back.</summary>
        public string Create { get; set; }

        public string ErrorText { get; set; }

        public string DefaultHtmlPage { get; set; }

        public virtual void CopyFrom(TInstance instance)
        {
            Id = instance.Id;
            var credentials = instance.GetCredentials() ?? new Credentials();
            Username = credentials.Username;
            Password = credentials.Password;
            Domain = credentials.Domain;
        }

        public abstract bool Validate();

        public string RenderPage()
        {
            return RenderPage(DefaultHtmlPage);
        }

        public string RenderPage(string page)
        {
            return Page.Render(page, this);
        }

        public string RenderConfigCompletetPage(RenderMode mode)
        {
            return Page.Render(mode == RenderMode.Add ? "ConfigAdded" : "ConfigUpdated", this);
        }
    }

    /// <summary>The page that the browser polls while a device is being created.</summary>
    public class CreatePendingContract
    {
        public CreatePendingContract()
        {
        }

        public CreatePendingContract(RenderMode mode)
        {
            Mode = mode;
        }

        public RenderMode Mode { get; set; }

        public string PendingDeviceId { get; set; }

        /// <summary>Milliseconds after which the page posts to ProgressMethod again.</summary>
        public int RefreshRate { get; set; }

        public string ProgressMessage { get; set; }

        public string ProgressMethod { get; set; }

        public string BackgroundColor { get; set; }

        public string Watermark { get; set; }

        /// <summary>An image embedded in the controller's assembly (as folder.file) as a data URI.</summary>
        public string ImageToBase64(object controller, string file, string imageType, string folder)
        {
            var assembly = controller.GetType().Assembly;
            string name = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("." + folder + "." + file, StringComparison.OrdinalIgnoreCase));
            if (name == null)
                throw new System.IO.FileNotFoundException("No embedded image " + folder + "/" + file);
            using (var stream = assembly.GetManifestResourceStream(name))
            using (var memory = new System.IO.MemoryStream())
            {
                stream.CopyTo(memory);
                return "data:image/" + imageType + ";base64," + Convert.ToBase64String(memory.ToArray());
            }
        }

        public string RenderPage()
        {
            return RenderPage(Mode);
        }

        public string RenderPage(RenderMode mode)
        {
            Mode = mode;
            return Page.Render("CreatePending", this);
        }
    }

    public class CreatePendingContractContainer<T>
    {
        public T DeviceContract { get; set; }

        public CreatePendingContract PendingContract { get; set; }

        public Thread Thread { get; set; }

        public bool Success { get; set; }
    }

    public static class DeviceIdExtensions
    {
        /// <summary>The id under which a device of this address is pending: the address with its dots and colons as dashes.</summary>
        public static string ToDeviceId(this string address)
        {
            return (address ?? string.Empty).Replace('.', '-').Replace(':', '-');
        }
    }

    /// <summary>Draws a page as an HTML form of the model's public properties (the error text as a paragraph).</summary>
    internal static class Page
    {
        public static string Render(string page, object model)
        {
            var html = new StringBuilder();
            html.AppendFormat("<form data-page=\"{0}\">", WebUtility.HtmlEncode(page));
            foreach (var property in model.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).OrderBy(p => p.Name))
            {
                object value = property.GetValue(model, null);
                if (property.Name == "ErrorText")
                    html.AppendFormat("<p class=\"error\">{0}</p>", WebUtility.HtmlEncode(Convert.ToString(value)));
                else if (property.Name != "Password")
                    html.AppendFormat("<input name=\"{0}\" value=\"{1}\"/>", property.Name, WebUtility.HtmlEncode(Convert.ToString(value)));
            }
            return html.Append("</form>").ToString();
        }
    }
}
