/*
 * Exception carrying an error code plus detail and parameter strings, each assigned through
 * settable properties after construction.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Command.Exceptions
{
    public class CommandException : Exception
    {
        public int ErrorCode { get; set; }
        public IEnumerable<string> Details { get; set; }
        public IEnumerable<string> Params { get; set; }
    }
}
