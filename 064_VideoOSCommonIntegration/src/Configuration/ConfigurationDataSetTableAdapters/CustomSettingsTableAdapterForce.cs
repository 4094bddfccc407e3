using System;

namespace VideoOS.Common.Integration.Configuration.ConfigurationDataSetTableAdapters
{
    /// <summary>
    /// A table adapter which always throw for any updated rows - to tell the caller that the T-SQL stored procedures DOES NOT SUPPORT forcing updates.
    /// </summary>
    public class CustomSettingsTableAdapterForce : CustomSettingsTableAdapter
    {
        /// <inheritdoc/>
        public override int Update(System.Data.DataRow[] dataRows)
        {
            // The invariant culture keeps the text the same on every machine; the message names
            // the runtime type, so subclasses report their own name.
            var message = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                        "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
                                        GetType().Name);
            // Always throws, even for an empty array, so no rows are ever written through this
            // adapter.
            throw new NotSupportedException(message);
        }
    }
}
