// Stand-in for the access-control web server's plug-in API (Infinias.EAC.RuleAction.WebServerPlugin):
// the MEF contract of a plug-in, the base of its device controllers and the RADL attributes that
// describe the controllers' methods to the server's rule actions. The server's database is not here:
// a controller's persistent data is kept in memory, under its configuration file's name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using HttpServer.MVC.Controllers;
using Infinias.EAC.RuleAction.Discovery;
using Infinias.EAC.WebSerializer;
using log4net;

namespace Infinias.EAC.RuleAction.WebServerPlugin
{
    /// <summary>A web-server plug-in, exported through MEF: the controllers that answer its requests.</summary>
    public interface IWebServerPlugin
    {
        IList<RequestController> Controllers { get; }
    }

    /// <summary>A controller's configuration: the file under which its data is kept.</summary>
    public class Configuration
    {
        private static readonly Dictionary<string, object> Store = new Dictionary<string, object>();

        public Configuration(object controller, string fileName)
        {
            Controller = controller;
            FileName = fileName;
        }

        public object Controller { get; private set; }

        public string FileName { get; private set; }

        internal T Load<T>()
        {
            lock (Store)
            {
                object data;
                return Store.TryGetValue(FileName, out data) ? (T)data : default(T);
            }
        }

        internal void Save(object data)
        {
            lock (Store)
            {
                Store[FileName] = data;
            }
        }
    }

    public class DeviceContainer<TInstance>
    {
        public DeviceContainer()
        {
            Devices = new List<TInstance>();
        }

        public List<TInstance> Devices { get; private set; }
    }

    public abstract class DevicesControllerBase<TController, TInstance> : ControllerBase<TController>
        where TController : DevicesControllerBase<TController, TInstance>
        where TInstance : DeviceInstance<TInstance>
    {
        protected Serializer _serializer = new Serializer();

        protected DevicesControllerBase()
        {
            DeviceContainer = new DeviceContainer<TInstance>();
            Logfile = LogManager.GetLogger(GetType());
            LoginRetryDelay = 30;
        }

        /// <summary>A clone shares the devices, the configuration and the log of the controller.</summary>
        protected DevicesControllerBase(TController controller) : base(controller)
        {
            Name = controller.Name;
            CreateUIPath = controller.CreateUIPath;
            DeviceConfiguration = controller.DeviceConfiguration;
            DeviceContainer = controller.DeviceContainer;
            Logfile = controller.Logfile;
            LoginRetryDelay = controller.LoginRetryDelay;
        }

        public string Name { get; set; }

        public string CreateUIPath { get; set; }

        public Configuration DeviceConfiguration { get; set; }

        public DeviceContainer<TInstance> DeviceContainer { get; private set; }

        public ILog Logfile { get; set; }

        /// <summary>Seconds to wait before the database is tried again.</summary>
        public int LoginRetryDelay { get; set; }

        public override void BeginDiscoverDevice()
        {
            BeginDiscoverDevices();
        }

        public override void EndDiscoverDevice()
        {
            EndDiscoverDevices();
        }

        public abstract void BeginDiscoverDevices();

        public abstract void EndDiscoverDevices();

        protected T GetPersistentData<T>()
        {
            return DeviceConfiguration.Load<T>();
        }

        protected void SetPersistentData(object data)
        {
            DeviceConfiguration.Save(data);
        }

        protected TInstance GetDeviceFromId(string id)
        {
            return DeviceContainer.Devices.FirstOrDefault(d => d.Id == id);
        }

        /// <summary>The RADL methods of this controller: "index: method: description", one a line.</summary>
        protected string GetRadl()
        {
            var radl = new StringBuilder();
            foreach (var method in GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                foreach (RadlMethodAttribute attribute in method.GetCustomAttributes(typeof(RadlMethodAttribute), false).OrderBy(a => ((RadlMethodAttribute)a).Index))
                    radl.AppendLine(attribute.Index + ": " + method.Name + ": " + attribute.Description);
            return radl.ToString();
        }

        /// <summary>The names and ids of the devices, paged by the request's start and pagesize.</summary>
        protected string GetDevicesInstancesNames(MethodBase method)
        {
            var devices = Page(DeviceContainer.Devices).Select(d => new NameValuePair(d.Name, d.Id));
            return Success(devices);
        }

        /// <summary>The inputs and outputs of the request's device (deviceid).</summary>
        protected string GetDevicesInstancesConfiguration()
        {
            TInstance device = GetDeviceFromId(Request.QueryString["deviceid"].Value);
            if (device == null)
                return "{ \"success\":false, \"data\":null, \"errorList\":\"Unknown device id\" }";
            var configuration = device.DeviceConfiguration;
            var items = new List<NameValuePair>();
            if (configuration != null && configuration.Inputs != null)
                items.AddRange(configuration.Inputs.Items);
            if (configuration != null && configuration.Outputs != null)
                items.AddRange(configuration.Outputs.Items);
            return Success(Page(items));
        }

        /// <summary>The edit page of the request's device (deviceid).</summary>
        protected string GetConfigurationPage<TContract>() where TContract : CustomConfigurationBase<TContract, TInstance>
        {
            TInstance device = GetDeviceFromId(Request.QueryString["deviceid"].Value);
            if (device == null)
                return "Unknown device id";
            return ((TContract)Activator.CreateInstance(typeof(TContract), device)).RenderPage();
        }

        private IEnumerable<T> Page<T>(IEnumerable<T> items)
        {
            int start, pageSize;
            if (!int.TryParse(Request.QueryString["start"].Value, out start))
                start = 0;
            if (!int.TryParse(Request.QueryString["pagesize"].Value, out pageSize))
                pageSize = 100;
            return items.Skip(start).Take(pageSize);
        }

        private static string Success(IEnumerable<NameValuePair> items)
        {
            return "{ \"success\":true, \"data\":[" + string.Join(",", items.Select(i => "{ \"name\":\"" + i.Name + "\", \"value\":\"" + i.Value + "\" }")) + "], \"errorList\":null }";
        }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class RadlMethodAttribute : Attribute
    {
        public RadlMethodAttribute(int index, string description)
        {
            Index = index;
            Description = description;
        }

        public int Index { get; private set; }

        public string Description { get; private set; }
    }

    /// <summary>An argument that the user types in.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class RealizedArgumentAttribute : Attribute
    {
        public RealizedArgumentAttribute(int index, string displayName, string name, bool required, bool multiple, string description, string valuesUri)
        {
            Index = index;
            DisplayName = displayName;
            Name = name;
            Required = required;
            Multiple = multiple;
            Description = description;
            ValuesUri = valuesUri;
        }

        public int Index { get; private set; }

        public string DisplayName { get; private set; }

        public string Name { get; private set; }

        public bool Required { get; private set; }

        public bool Multiple { get; private set; }

        public string Description { get; private set; }

        public string ValuesUri { get; private set; }
    }

    /// <summary>An argument whose values the server fetches from ValuesUri.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class UnrealizedArgumentAttribute : RealizedArgumentAttribute
    {
        public UnrealizedArgumentAttribute(int index, string displayName, string name, bool required, bool multiple, string description, string valuesUri)
            : base(index, displayName, name, required, multiple, description, valuesUri)
        {
        }
    }

    /// <summary>A name=value pair that the server always sends with the method.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class FixedArgumentAttribute : Attribute
    {
        public FixedArgumentAttribute(int index, string argument)
        {
            Index = index;
            Argument = argument;
        }

        public int Index { get; private set; }

        public string Argument { get; private set; }
    }
}
