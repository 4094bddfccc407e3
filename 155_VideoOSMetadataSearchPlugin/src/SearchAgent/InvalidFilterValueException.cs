/*
 * Exception for a named filter holding an invalid value. For the name Color, the message reads
 * 'Color' filter has an invalid value.
 */
using System;
using System.Security.Permissions;

namespace VideoOS.MetadataSearch.Plugin.SearchAgent
{
    [Serializable]
    internal class InvalidFilterValueException : Exception
    {
        private const string MessageTemplate = "'{0}' filter has an invalid value.";

        public InvalidFilterValueException(string filterName)
            : base(string.Format(MessageTemplate, filterName))
        {
        }
    }
}
