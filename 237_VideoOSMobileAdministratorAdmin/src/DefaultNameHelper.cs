/*
 * Builds a default server display name from a fixed base name, adding " - " and the server id only
 * when the id is neither null nor empty.
 */
namespace VideoOS.Mobile.Administrator.Admin
{
    public static class DefaultNameHelper
    {
        public static string GetDefultServerName(string serverId)
        {
            var defaultSrvName = "Contoso Mobile Server";
            if (!string.IsNullOrEmpty(serverId))
            {
                defaultSrvName = string.Format("{0} - {1}", defaultSrvName, serverId);
            }

            return defaultSrvName;
        }
    }

}
