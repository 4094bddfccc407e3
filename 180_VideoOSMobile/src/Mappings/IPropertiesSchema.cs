using System.Collections.Generic;

namespace VideoOS.Mobile.Mappings
{
    /// <summary>
    /// The settings of one group (a tab of the mobile server's admin plug-in) as the configuration
    /// report and the audit log name them: single settings, indexed arrays and groups keyed by an id.
    /// </summary>
    public interface IPropertiesSchema
    {
        IEnumerable<Mapping> SingleProperties { get; }
        IEnumerable<ArrayMapping> ArrayProperties { get; }
        IEnumerable<IdGroupMapping> IdGroupProperties { get; }
    }
}
