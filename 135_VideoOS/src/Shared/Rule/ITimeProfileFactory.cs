/*
 * A factory builds a named time profile from XML, and the profile evaluates a DateTime to true or
 * false.
 */
using System;

namespace VideoOS.Shared.Rule
{
    public interface ITimeProfile
    {
        bool EvaluateTime(DateTime dateTime);
    }

    public interface ITimeProfileFactory
    {
        ITimeProfile CreateTimeProfile(string name, string timeXml);
    }
}
