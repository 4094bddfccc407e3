using System;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.resources.ContextMenu
{
    /// <summary>
    /// Holds a factory method to create a levels context menu
    /// </summary>
    public static class LevelsContextMenuFactory
    {
        /// <summary>
        /// Creates an instance of menu controller for levels context menu with the given behavior.
        /// </summary>
        /// <param name="header">The Resx translated string that will be used for the levels context menu item.</param>
        /// <param name="item">The map item to create a levels context menu to.</param>
        /// <param name="model">The current gis map model.</param>
        /// <returns>the instance of levels menu controller.</returns>
        public static ILevelsContextMenu Create([NotNull] string header, [NotNull] MapItem item, [NotNull] IGisMapModel model)
        {
            // This rejects the empty string as well, which the constructor's null check alone
            // would not.
            if (string.IsNullOrEmpty(header))
            {
                throw new ArgumentException("header must not be null or empty");
            }

            item.NullCheck();
            model.NullCheck();

            // Only point items can carry level visibility. Any other MapItem throws an
            // ArgumentException naming the parameter and the actual value.
            PointMapItem point = item.ValidateCast<MapItem, PointMapItem>(nameof(item));

            return new LevelsContextMenu(header, point, model);
        }

        /// <summary>
        /// An `as` cast is used so a type mismatch gives an ArgumentException with context rather
        /// than an InvalidCastException.
        /// </summary>
        private static TTo ValidateCast<TFrom, TTo>(this TFrom val, string name) where TTo : class where TFrom : class
        {
            var returnVal = val as TTo;
            if (returnVal == null)
            {
                throw new ArgumentException(name + " must be " + typeof(TTo).Name + ": " + val);
            }

            return returnVal;
        }
    }
}
