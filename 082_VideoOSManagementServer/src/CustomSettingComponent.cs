#pragma warning disable 1591 

namespace VideoOS.Management.Server
{
    using System;
    using System.Text;
    using System.Data;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    using VideoOS.Utilities.Database;
    using System.IdentityModel.Tokens.Jwt;

	/// <summary>
	/// CustomSettingComponent implementation.
	/// </summary>
    internal sealed class CustomSettingComponent : GeminiResourceComponent, ICustomSettingComponent
	{
        /// <summary>
        /// Gets the specified custom setting of the user
        /// </summary>
        /// <param name="userSid">The user's SID</param>
        /// <param name="customSettingId">The custom setting's GUID</param>
        /// <returns>The custom setting</returns>
        public CustomSetting GetCustomSetting(string userSid, Guid customSettingId)
        {
            return Connection.ExecuteRetryable(delegate
            {
                PrepareStoredProcedure("get_custom_setting");
                BindSIDType("@user_sid", userSid);
				BindGuidType("@setting_id", customSettingId.ToString());
                DatabaseDataReader reader = ExecuteReader();

                // An absent setting returns null rather than throwing, so callers must handle
                // null.
                if (!reader.Read())
                    return null;
            
                // The request context is passed in so the stored XML can be decrypted with the
                // same encryption service that wrote it.
                CustomSetting result = CustomSettingColumns.Bind(reader, this.RequestContext);         
            
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return result;
            }
            );
        }

        /// <summary>
        /// Updates the specified custom setting of the user
        /// </summary>
        /// <param name="userSid">The user's SID</param>
        /// <param name="customSettingId">The custom setting's GUID</param>
        /// <param name="dataVersion">The data version for the user customization</param>
        /// <param name="settingDataXml">The custom setting's XML data that should be 
        /// customizable for the user</param>
        /// <param name="modifiedUser">The user who modified the setting.</param>
        /// <param name="forceOverride">Whether the custom setting requested to be saved should override any other instance</param>
        public void UpdateCustomSetting(string userSid, Guid customSettingId,
            Int32 dataVersion, string settingDataXml, string modifiedUser, bool forceOverride)
        {
            Connection.ExecuteRetryable(delegate
            {
                PrepareStoredProcedure("update_custom_setting");
                BindSIDType("@user_sid", userSid);
				BindGuidType("@setting_id", customSettingId.ToString());
                BindInt("@data_version", dataVersion);
                // The XML is encrypted before binding; the column therefore holds ciphertext and
                // must only be read back through CustomSettingColumns.Bind, which decrypts it.
                BindStringMax("@setting_data_xml", RequestContext.GetEncryptionService().Encrypt(settingDataXml));
                BindString("@modified_user", modifiedUser, 256, false, SqlDbType.VarChar);
                // The stored procedure decides what forceOverride does when another instance
                // already exists; this code only passes the flag.
                BindBoolean("@force_override", forceOverride);
                
                ExecuteNonQuery();
            }
            );
        }

        /// <summary>
        /// Private class for binding database columns to custom setting data
        /// </summary>
        static class CustomSettingColumns
        {
            public static CustomSetting Bind(DatabaseDataReader reader, IGeminiRequestContext requestContext)
            {
                return new CustomSetting
                {
                    Id = new Guid(IDCustomSetting.GetGuid(reader)),
                    LastModifiedUser = ModifiedUser.GetString(reader),
                    LastModifiedTime = ModifiedDate.GetDateTime(reader),
                    DataVersion = DataVersion.GetInt32(reader),
                    CustomSettingDataXml = requestContext.GetEncryptionService().Decrypt(SettingDataXml.GetString(reader))
                };
            }

            static DatabaseColumnBinder IDCustomSetting = new DatabaseColumnBinder("IDCustomSetting");
            static DatabaseColumnBinder ModifiedUser = new DatabaseColumnBinder("ModifiedUser");
            static DatabaseColumnBinder ModifiedDate = new DatabaseColumnBinder("ModifiedDate");
            static DatabaseColumnBinder DataVersion = new DatabaseColumnBinder("DataVersion");
            static DatabaseColumnBinder SettingDataXml = new DatabaseColumnBinder("SettingDataXml");
        }        
    }
}
#pragma warning restore 1591 
