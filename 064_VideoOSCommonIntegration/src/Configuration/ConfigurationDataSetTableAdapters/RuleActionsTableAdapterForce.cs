using System;

namespace VideoOS.Common.Integration.Configuration.ConfigurationDataSetTableAdapters {
    /// <summary>
    /// Represents the connection and commands used to retrieve and save data.
    /// </summary>
    public class RuleActionsTableAdapterForce : RuleActionsTableAdapter {

        /// <summary>
        /// Update function not supported by the current table adapter.
        /// </summary>
        public override int Update(System.Data.DataRow[] dataRows) { throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.", this.GetType().Name)); }
    }
}
