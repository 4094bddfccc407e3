/*
 * Force variants of three table adapters that override the DataRow-array Update overload to throw
 * NotSupportedException instead of writing rows. Any attempt to push changed rows through one of
 * these adapters fails, and the message names the concrete adapter type and states that its table
 * holds changes. All other adapter behaviour comes from the base adapter classes unchanged.
 */
namespace VideoOS.Common.Integration.Configuration.ConfigurationDataSetTableAdapters
{
    public class ClientProfileTableAdapterForce:  ClientProfileTableAdapter
    {
        /// <summary>
        /// GetType().Name reads the runtime type, so a subclass of this adapter would be named in
        /// the message instead of this class.
        /// </summary>
        public override int Update(System.Data.DataRow[] dataRows)
        {
            string message = string.Format("The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.", GetType().Name);
            throw new System.NotSupportedException(message);
        }
    }

    public class ClientProfileRoleRelationTableAdapterForce:  ClientProfileRoleRelationTableAdapter
    {
        /// <summary>
        /// Same refusal as ClientProfileTableAdapterForce, naming this adapter's runtime type.
        /// </summary>
        public override int Update(System.Data.DataRow[] dataRows)
        {
            string message = string.Format("The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.", GetType().Name);
            throw new System.NotSupportedException(message);
        }
    }

    public class RecorderPluginRecorderTableAdapterForce:  RecorderPluginRecorderTableAdapter
    {
        /// <summary>
        /// Same refusal as the other Force adapters; no rows are written before the throw.
        /// </summary>
        public override int Update(System.Data.DataRow[] dataRows)
        {
            string message = string.Format("The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.", GetType().Name);
            throw new System.NotSupportedException(message);
        }
    }
}
