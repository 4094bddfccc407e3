/*
 * Read-only name and description pair for a match operator; only code in this assembly can create
 * one.
 */
using System.ServiceModel;
using VideoOS.SCH.Base;
using VideoOS.SCH.Clients.Generic.Contracts;

namespace VideoOS.SCH.Clients.Generic
{
    public class MatchOperator
    {
        public string Name { get; private set; }
        public string Description { get; private set; }

        internal MatchOperator(string name, string desciption)
        {
            Name = name;
            Description = desciption;
        }
    }
}
