/*
 * Holds a single namespace URI string constant for shared use.
 */
namespace VideoOS.LPR.Common.WCF
{
    public static class WebService
    {
        public const string Namespace = "http://videoos.net/2/LPRCommand"; 
    }
}
