using System;

namespace VideoOS.Management.Server.RestApi.Models
{
    /// <summary>
    /// DTO class for security namespace API
    /// </summary>
    public class SecurityNamespaceModel
    {
        /// <summary>
        /// Name
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// Display Name
        /// </summary>
        public string displayName { get; set; }
        /// <summary>
        /// Id
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// ResourceType
        /// </summary>
        public string resourceType { get; set; }
        /// <summary>
        /// Is it user defined definition
        /// </summary>
        public bool userDefined { get; set; }
        /// <summary>
        /// Definitions structure mask
        /// </summary>
        public int structure { get; set; }
        /// <summary>
        /// Static actions
        /// </summary>
        public SecurityAction[] securityActions { get; set; }
        /// <summary>
        /// Relations data
        /// </summary>
        public RelationsDataModel relations { get; set; }
        /// <summary>
        /// Related securities structures timespan mask
        /// </summary>
        public ulong relatedTimeprofileMask { get; set; }

        /// <summary>
        /// Default ctor for JSON serializer
        /// </summary>
        public SecurityNamespaceModel() { }
    }

    /// <summary>
    /// SecurityAction DTO class
    /// </summary>
    public class SecurityAction
    {
        /// <summary>
        /// Action name
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// Display Name
        /// </summary>
        public string displayName { get; set; }
        /// <summary>
        /// Is Visible
        /// </summary>
        public bool visible { get; set; }
        /// <summary>
        /// Security mask
        /// </summary>
        public ulong securityMask { get; set; }

        /// <summary>
        /// Default ctor for JSON serializer
        /// </summary>
        public SecurityAction() { }
    }
}
