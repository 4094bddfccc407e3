/*
 * Holds one failure description as an equatable value; the private constructor forces creation
 * through Failure, which supplies a default message.
 */
using System;

namespace VideoOS.DataCollector.Service.Common.ResultResponse
{
    public readonly record struct Error : IEquatable<Error>
    {
        public string Description { get; }

        private Error(string description)
        {
            Description = description;
        }

        public static Error Failure(string description = "A failure has occurred.")
            => new(description);
    }
}
