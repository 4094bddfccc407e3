using System;
using System.Collections.Generic;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model;

/// <summary>
/// A hardware manufacturer of the firmware wizard's selection, with its hardware models. Two are
/// the same when their names are.
/// </summary>
public class Manufacturer
{
    public Manufacturer(string name)
    {
        Name = name;
    }

    public string Name { get; }

    public SortedSet<string> Models { get; } = new SortedSet<string>(StringComparer.CurrentCulture);

    public override bool Equals(object obj) => obj is Manufacturer other && string.Equals(Name, other.Name, StringComparison.Ordinal);

    public override int GetHashCode() => Name?.GetHashCode() ?? 0;

    public override string ToString() => Name;
}
