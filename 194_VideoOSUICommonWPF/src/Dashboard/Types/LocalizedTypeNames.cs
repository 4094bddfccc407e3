/*
 * Localized category and server-type names, stored per type id in ConfigurableEntitySetBase.
 */
namespace VideoOS.UI.Common.WPF.Dashboard.Types
{
    public class LocalizedTypeNames
    {
        public string CategoryName { get; set; }
        public string ServerTypeName { get; set; }
    }
}
