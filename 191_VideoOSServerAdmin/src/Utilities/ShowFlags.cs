/*
 * Bit flags that combine with |; None (0) selects no option.
 */
using System;

namespace VideoOS.Server.Admin.Utilities
{
    [Flags]
    enum ShowFlags
    {
        None = 0,
        Date = 2,
        Time = 4,
        Size = 8,
        Extension = 16,
        LongDate = 32
    }
}
