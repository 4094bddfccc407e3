using System;
using System.Reflection;
using VideoOS.Common.Services;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Display texts of service types, device types and failover nodes in the administration's trees
    /// and dialogs. The source holds no texts for them: the name of what is mapped stands for its
    /// text, and a name to be numbered is a format with {0}.
    /// </summary>
    public static class Localization
    {
        /// <summary>
        /// The kinds of text that a node can ask for.
        /// </summary>
        public enum StringNodeType
        {
            PLURAL,
            NodeDefaultName,
            NewDeviceGroup,
            Failover,
            FailoverGroup,
            FailoverServerGroup
        }

        /// <summary>
        /// The name of the <see cref="ServiceTypes"/> field that holds the service type, without its
        /// prefix; an unknown type gives its ID.
        /// </summary>
        public static string MapServiceTypeToString(Guid serviceType)
        {
            foreach (FieldInfo field in typeof(ServiceTypes).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (serviceType.Equals(field.GetValue(null)))
                {
                    return field.Name.Replace("ServiceType_", "");
                }
            }
            return serviceType.ToString();
        }

        public static string MapServiceTypeToGroupName(Guid serviceType)
        {
            return MapServiceTypeToString(serviceType);
        }

        public static string MapServiceTypeToNameWithType(string name, Guid serviceType)
        {
            return String.Format("{0} ({1})", name, MapServiceTypeToString(serviceType));
        }

        /// <summary>
        /// The device type for its node; a format numbering the new group names of that type.
        /// </summary>
        public static string MapDeviceTypeToString(string deviceType, StringNodeType nodeType)
        {
            return nodeType == StringNodeType.PLURAL ? deviceType : deviceType + " {0}";
        }

        /// <summary>
        /// The name of the failover node; a format numbering the new group names.
        /// </summary>
        public static string MapFailoverToString(StringNodeType nodeType)
        {
            return nodeType == StringNodeType.Failover ? nodeType.ToString() : nodeType + " {0}";
        }
    }
}
