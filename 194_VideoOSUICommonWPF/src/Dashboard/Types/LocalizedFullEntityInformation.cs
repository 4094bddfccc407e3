/*
 * Type names plus an entity name; Readonly marks entities GetLocalizedText could not find.
 */
namespace VideoOS.UI.Common.WPF.Dashboard.Types
{
    public class LocalizedFullEntityInformation : LocalizedTypeNames
    {
        public bool Readonly { get; set; }
        public string EntityName { get; set; }
    }
}
