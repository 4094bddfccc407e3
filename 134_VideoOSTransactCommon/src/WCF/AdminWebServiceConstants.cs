/*
 * Holds the service principal names and relative paths of the Transact admin service, with one
 * pair for access by credentials and one for access by token.
 */
namespace VideoOS.Transact.Common.WCF 
{
    public static class AdminWebServiceConstants
    {
        public const string AdminServiceSpnName = "TransactAdminService";
        
        public const string AdminServicePathCredentials = "Transact/AdminServiceCredentials";
        
        public const string AdminServicePathToken = "Transact/AdminServiceToken";
        
        public const string AdminServiceTokenSpnName = "TransactTokenAdminService";
    }
}
