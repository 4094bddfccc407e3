using System;

namespace VideoOS.Management.Server.RestApi.Models
{
    /// <summary>
    /// DTO class for effective permissions API
    /// </summary>
    public class EffectivePermissionsModel
    {
        /// <summary>
        /// Id for the user/role
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// Is it Administrator
        /// </summary>
        public bool isAdministrator { get; set; }
        /// <summary>
        /// Object permissions for the role/user
        /// </summary>
        public ObjectPermissionsModel[] objectPermissions { get; set; }
        /// <summary>
        /// Default ctor for JSON serializer
        /// </summary>
        public EffectivePermissionsModel() { }
    }

    /// <summary>
    /// DTO class for the object permissions for the role/user
    /// </summary>
    public class ObjectPermissionsModel
    {
        /// <summary>
        /// Id for the object e.g. camera Id, recording server Id
        /// </summary>
        public Guid id { get; set; }
        /// <summary>
        /// Mask for the permission
        /// </summary>
        public ulong mask { get; set; }
        /// <summary>
        /// Default ctor for JSON serializer
        /// </summary>
        public ObjectPermissionsModel() { }
    }
}
