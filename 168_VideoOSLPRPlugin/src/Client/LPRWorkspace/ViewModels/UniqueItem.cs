/*
 * An Item whose equality rests on a Guid created in its constructor, so each instance equals only
 * itself even when text and selection match; Equals compares the hash codes of the Guids.
 */
using System;
using VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels;
using VideoOS.UI.Common.WPF.MultipleSelectComboBoxControl;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels
{
    public class UniqueItem: Item
    {
        private readonly Guid _identifier;

        public UniqueItem()
        {
            _identifier = Guid.NewGuid();
        }

        public override int GetHashCode()
        {
            return _identifier.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is UniqueItem item)
            {
                return item.GetHashCode().Equals(GetHashCode());
            }
            return false;
        }
    }
}
