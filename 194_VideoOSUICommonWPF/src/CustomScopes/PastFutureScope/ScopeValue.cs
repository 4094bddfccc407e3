namespace VideoOS.UI.Common.WPF.CustomScopes.PastFutureScope
{
    /// <summary>
    /// One step of a <see cref="PastFutureScope"/> slider: its display name and its offset in hours from
    /// the center time (int.MinValue and int.MaxValue stand for no limit).
    /// </summary>
    public class ScopeValue
    {
        public ScopeValue(string name, int value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public int Value { get; }
    }
}
