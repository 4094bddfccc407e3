using System.Data;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.Events.Infrastructure.Repository
{
    public static class DatabaseParameterExtentions
    {
        /// <summary>
        /// Copies only name, type and value; Direction and other settings fall back to defaults, so
        /// output parameters must not be cloned.
        /// </summary>
        public static DatabaseParameter Clone(this DatabaseParameter parameter)
        {
            return new DatabaseParameter(parameter.ParameterName, parameter.SqlDbType)
            {
                // DataTable parameters contain references to other 
                // objects, so we can't make deep copies...
                Value = parameter.Value,
            };
        }
    }
}
