/*
 * Declares typed setting lookups by string key, each taking a default value as fallback for the
 * caller.
 */
using System;

namespace VideoOS.UI.Common.Data
{
    public interface ISettings
    {
        string GetString(string key, string defaultValue);
        bool GetBool(string key, bool defaultValue);
        int GetInt(string key, int defaultValue);
        double GetDouble(string key, double defaultValue);
        TimeSpan GetTimeSpan(string key, TimeSpan defaultValue);
    }
}
