/*
 * Reads and edits bit flags packed into an int of layer modifiers, where bit 0x01 marks a
 * geographic layer.
 */
using System;

namespace VideoOS.GisMapSharedData.DataContracts.Utility
{
    public static class LayerModifiersUtil
    {
        [Flags]
        public enum LayerModifierMasks
        {
            IsGeographicMask = 0x01
        }

        public static bool IsGeographic(int modifiers)
        {
            return (modifiers & (int)LayerModifierMasks.IsGeographicMask) != 0;
        }

        public static LayerModifierMasks Set(int modifiers, LayerModifierMasks modifier)
        {
            return (LayerModifierMasks)(modifiers | (int)modifier);
        }

        /// <summary>
        /// Other bits pass through unchanged: Set(6, IsGeographicMask) gives 7 and Unset(7,
        /// IsGeographicMask) gives 6, both returned as the enum type.
        /// </summary>
        public static LayerModifierMasks Unset(int modifiers, LayerModifierMasks modifier)
        {
            return (LayerModifierMasks)(modifiers & ~(int)modifier);
        }
    }
}
