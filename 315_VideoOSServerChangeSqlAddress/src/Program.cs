using System;
using System.Windows.Forms;

namespace VideoOS.Server.ChangeSqlAddress
{
    static class Program
    {
        /// <summary>
        /// Runs the wizard that points the servers at another SQL Server or database.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ChangeSqlAddressForm());
        }
    }
}
