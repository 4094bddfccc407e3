/*
 * Declares an internal contract for a display sort key and a public collection contract that finds
 * configuration items by Guid, lists them by name, and checks auto groups for a given item.
 */
using System;
using System.Collections;

namespace VideoOS.Shared.Configuration
{
	#region internal interface ICollectionSort

	internal interface ICollectionSort
	{
        string DisplaySortKey { get; }
	}

	#endregion

    #region Exposed interface IConfigurationCollection

    public interface IConfigurationCollection
    {
        ICollection ValuesByName { get; }

        IConfigurationItem GetItem(Guid ID);

        void VerifyAutoGroups(IConfigurationItem item);
    }

    #endregion
}
