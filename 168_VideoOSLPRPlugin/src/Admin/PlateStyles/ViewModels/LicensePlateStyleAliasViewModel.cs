/*
 * Bindable alias entry that pairs a numeric id with its text and records whether the text was
 * edited after construction. Equality and hashing use only the identifier, so two entries with the
 * same id and different text count as equal.
 */
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.LPR.Plugin.Admin.PlateStyles.ViewModels
{
    internal sealed class LicensePlateStyleAliasViewModel : ViewModelBase
    {
        private int _identifier;
        private string _alias;
        public bool HasChanged { get; private set; }

        public int Identifier
        {
            get => _identifier;
            set => SetProperty(ref _identifier, value, nameof(Identifier));
        }

        public string Alias
        {
            get => _alias;
            set
            {
                SetProperty(ref _alias, value, nameof(Alias));
                // The flag is set even when the value does not change, so any assignment through
                // the property marks the entry as edited. The constructor writes the field
                // directly so a freshly loaded alias starts unchanged.
                HasChanged = true;
            }
        }

        internal LicensePlateStyleAliasViewModel(int identifier, string alias)
        {
            _identifier = identifier;
            _alias = alias;
            HasChanged = false;
        }

        public LicensePlateStyleAliasViewModel()
        {
        }

        public override bool Equals(object obj)
        {
            if (obj is LicensePlateStyleAliasViewModel other)
            {
                return other.Identifier.Equals(Identifier);
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Hashes the id's string form, which keeps equal identifiers on equal hashes to match
            // Equals.
            return $"{Identifier}".GetHashCode();
        }
    }
}
