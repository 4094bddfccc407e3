/*
 * Reads and writes the VMS database's type and system settings, and checks the settings table's
 * layout.
 */
using VideoOS.SqlUpdate.Core.Common;

namespace VideoOS.SqlUpdate.Core.Operations
{
    public interface IVmsDbOperations
    {
        VmsDbType GetVmsDbType();
        void SetVmsDbType(VmsDbType vmsDbType, bool isDbBeforeVersion7);
        string GetSystemSetting(string name);
        void SetSystemSetting(string name, string value);
        bool IsDatabaseBeforeVersion7();
    }
}
