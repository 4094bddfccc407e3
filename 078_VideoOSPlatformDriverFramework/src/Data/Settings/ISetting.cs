/*
 * A keyed string value that can recognise its counterpart and take new values.
 */
namespace VideoOS.Platform.DriverFramework.Data.Settings
{
    public interface ISetting
    {
        string Key { get; }

        string Value { get; }

        bool Matches(ISetting setting);

        void Update(string value);
    }
}
