/*
 * Exposes one SQL selection wizard page to the installer. The provider creates that page once and
 * returns the same instance both in the install page list and from a lookup by name. It supplies
 * no pages for uninstallation.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;
using VideoOS.Installer.Interfaces;
using EventServerSQLSelectWizardPage.Resources;

namespace EventServerSQLSelectWizardPage
{
    #region public class SQLSelectWizardPageParameterKeys

    public class SQLSelectWizardPageParameterKeys
    {
        /// <summary>
        /// Key under which the page's CollectParameters stores the selected connection string; the
        /// page writes the same literal.
        /// </summary>
        public const string SQL_CONNECTION_STRING = "SQL_CONNECTION_STRING";
    }

    #endregion

    #region public class EventServerSQLWizardPageProvider: IWizardPageProvider

    /// <summary>
    /// WizardPageProvider implementation
    /// </summary>
    public class EventServerSQLWizardPageProvider : IWizardPageProvider
    {
        private readonly SQLSelectWizardPage _sqlSelectWizardPage = new SQLSelectWizardPage();

        public List<IWizardPage> GetWizardPages()
        {
            return new List<IWizardPage>{_sqlSelectWizardPage};
        }

        public List<IWizardPage> GetWizardPagesUninstallation()
        {
            return null;
        }

        /// <summary>
        /// Only the exact name "SQLSelectWizardPage" matches; any other name, including null,
        /// yields null.
        /// </summary>
        public IWizardPage CreateInstance(string name)
        {
            switch (name)
            {
                case "SQLSelectWizardPage":
                    return _sqlSelectWizardPage;
            }
            return null;
        }

        public void Release() { }
    }

    #endregion

}
