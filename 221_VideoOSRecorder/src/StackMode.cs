/*
 * Enumerates the two stack modes; SimpleList is value zero, the default.
 */
namespace VideoOS.Recorder
{
    internal enum StackMode
    {
        SimpleList,
        SortedList
    }
}
