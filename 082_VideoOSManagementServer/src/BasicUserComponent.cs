using System;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Contains SQL methods for BasicUser without the ManagementDataSet.
    /// </summary>
    internal sealed class BasicUserComponent : GeminiResourceComponent, IBasicUserComponent
    {
        #region remove BasicUser

        /// <summary>
        /// Remove a Basic User
        /// </summary>
        /// <param name="id">The id</param>
        public void DeleteBasicUser(string id, string sid, string userName, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("delete_basic_user");

                    BindGuidType("@id", id);
                    BindSIDType("@sid", sid);
                    // The user name is upper-cased with the invariant culture so matching does not
                    // depend on case; a null name throws a NullReferenceException before any
                    // database call.
                    BindNameType("@user_name", userName.ToUpperInvariant());
                    BindGuidType("@session_id", sessionId.ToString());

                    ExecuteNonQuery();
                }
            );
        }

        #endregion
    }
}
