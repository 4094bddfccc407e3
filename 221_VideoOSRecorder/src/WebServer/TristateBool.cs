/*
 * Boolean with an explicit NotSet; since False is zero, an unassigned value reads False, not
 * NotSet.
 */
namespace VideoOS.Recorder.WebServer
{
    internal enum TristateBool
    {
        False = 0,
        True = 1,
        NotSet = 2,
    }
}
