// Stand-in for cccdll.net.ControlChecker: checks a product licence code against the two check
// values that SmartLic derives from the system's software licence code; 1 means it passes. A
// licence check stays in force, so the stand-in refuses every code.
namespace cccdll.net
{
    public static class ControlChecker
    {
        public static int Control(string productLicenseCode, string first, string second)
        {
            return 0;
        }
    }
}
