/*
 * Holds an immutable name and value pair tagged with a login provider Guid; all three are set once
 * by the constructor and exposed read-only.
 */
using System;
using System.Diagnostics;

namespace VideoOS.Management.Server
{
    [DebuggerDisplay("Claim, {LoginProviderId} : {Name} = {Value}")]
    public class Claim
	{
        public Claim(Guid loginProviderId, string name, string value)
        {
            LoginProviderId = loginProviderId;
            Name = name;
            Value = value;
        }

        public Guid LoginProviderId { get; }
        public string Name { get; }
        public string Value { get; }
    }
}
