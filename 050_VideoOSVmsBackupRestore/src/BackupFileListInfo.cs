/*
 * Pairs a logical name with a physical name as two settable strings, without checks.
 */
namespace VideoOS.Vms.BackupRestore
{
    public class BackupFileListInfo
    {
        public string LogicalName { get;  set;  }
        public string PhysicalName { get;  set;  }
    }
}
