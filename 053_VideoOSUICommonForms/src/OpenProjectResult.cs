/*
 * Holds the outcome of opening a project: a result value plus a list of database errors pairing
 * device text with a message.
 */
using System.Collections.Generic;

namespace VideoOS.UI.Common.Forms
{
    public class DatabaseErrors
    {
        public string Devices { get; set; }

        public string Message { get; set; }
    }

    public class OpenProjectResult
    {
        public ResultTypes Result { get; set; }

        public List<DatabaseErrors> DatabaseErrors { get; set; }
    }
}
