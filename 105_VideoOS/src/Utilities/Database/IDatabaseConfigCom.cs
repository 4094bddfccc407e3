using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace VideoOS.Utilities.Database
{
    [Guid("62A33D7D-0F76-41FC-88A9-342C11049AF2")]
    [ComVisible(true)]
    public interface IDatabaseConfigCOM
    {
        /// <summary>
        /// DispIds fix late-bound dispatch numbers, so existing script callers break if these are
        /// renumbered.
        /// </summary>
        [DispId(1)]
        /* <summary>
         * Enables CLR
         * </summary>
         * <param name="dbupdatePath">dbupdate path</param>
         * <param name="serverName">server name</param>
         * <returns>Returns 0 on success
         *  1 when dbupdate exits with code 3
         *  3 when dbupdate exits with code 2 or on other errors
         *  4 when dbupdate exits with code 4
         *  100 on any other exit code</returns>
         */
        int setClrEnabled(string dbupdatePath, string serverName);
        
        /// <summary>
        /// The string "0", not null, signals that the registry read failed or found no value.
        /// </summary>
        [DispId(2)]
        /*
         * <summary>Get connection string from Server Common</summary>
         * <returns>"0" on error</returns>
         */
        string GetConnectionString();
    }
}
