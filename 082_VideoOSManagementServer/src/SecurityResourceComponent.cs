using System.Data;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The base of the security database component: a GeminiResourceComponent that binds the
    /// security tables' identity and object id parameters.
    /// </summary>
    internal abstract class SecurityResourceComponent : GeminiResourceComponent
    {
        /// <summary>
        /// Binds a user or group security identifier (the server's SID type).
        /// </summary>
        protected void BindSid(string parameterName, string sid)
        {
            BindSIDType(parameterName, sid);
        }

        /// <summary>
        /// Binds a secured object's id, as the security procedures' @object_id parameters are bound.
        /// </summary>
        protected void BindObjectId(string parameterName, string objectId)
        {
            BindString(parameterName, objectId, 260, false, SqlDbType.NVarChar);
        }
    }
}
