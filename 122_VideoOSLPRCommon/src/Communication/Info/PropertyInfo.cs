/*
 * Plain string key and value pair; both properties default to null.
 */
namespace VideoOS.LPR.Common.Communication.Info
{
    public class PropertyInfo
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
