namespace VideoOS.Administration.WpfControls.FilterSelection.Model;

/// <summary>
/// A filter value that is applied (selected in a filter selection control).
/// </summary>
public class Filter
{
    public string Value { get; set; }
}
