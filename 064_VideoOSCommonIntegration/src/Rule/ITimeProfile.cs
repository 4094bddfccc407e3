/*
 * A factory builds named time profiles from XML, each testing whether a time matches.
 */
using System;

namespace VideoOS.Common.Integration.Rule
{
    public interface ITimeProfileFactory
    {
        ITimeProfile CreateTimeProfile(string name, string timeXml);
    }

    public interface ITimeProfile
    {
        bool EvaluateTime(DateTime dateTime);
    }
}
