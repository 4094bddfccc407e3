/*
 * Enumerates two table-opening choices, open-or-create and create-new; the enum itself carries no
 * behavior.
 */
using System.Data.OleDb;

using VideoOS.Platform.Database;
using VideoOS.Platform.Database.Utils;
using VideoOS.Recorder.MirrorSQL;
using CSCore;

namespace VideoOS.Recorder
{
    internal enum TableOption
    {
        OpenOrCreate,
        CreateNew
    }
}
