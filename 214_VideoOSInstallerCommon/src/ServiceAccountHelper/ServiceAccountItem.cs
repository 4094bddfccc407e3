using System.ServiceProcess;

namespace VideoOS.Installer.Common.ServiceAccountHelper
{
    /// <summary>
    /// A built-in account the services can run as: the name shown to the user (localised) and the
    /// name Windows knows it by in every language, which the installer stores as
    /// SERVICEACCOUNT_NONLOC.
    /// </summary>
    public class ServiceAccountItem
    {
        public ServiceAccountItem(string accountName, ServiceAccount account)
        {
            AccountName = accountName;
            switch (account)
            {
                case ServiceAccount.NetworkService:
                    NonLocalisedAccountName = @"NT AUTHORITY\NetworkService";
                    break;
                case ServiceAccount.LocalService:
                    NonLocalisedAccountName = @"NT AUTHORITY\LocalService";
                    break;
                case ServiceAccount.LocalSystem:
                    NonLocalisedAccountName = "LocalSystem";
                    break;
                default:
                    // A user account has no localised form.
                    NonLocalisedAccountName = accountName;
                    break;
            }
        }

        public string AccountName { get; }

        public string NonLocalisedAccountName { get; }

        /// <summary>
        /// The combo box of the service account page shows the localised name.
        /// </summary>
        public override string ToString()
        {
            return AccountName;
        }
    }

    /// <summary>
    /// The outcome of a service account check; SuccessMessage and noError are the same value.
    /// </summary>
    public enum ServiceAccountErrorString
    {
        noError,
        SuccessMessage = noError,
        accessDenied,
        addAccountRightFailed,
        nameNotFound,
        passwordInvalid,
        unknownError,
    }
}
