#pragma warning disable 1591
namespace VideoOS.Management.Common
{
    /// <summary>
    /// Property keys for DRARIVEL actions. Numbered pairs (PickerDefaultText2, DRARIVELKinds2) describe a
    /// second picker.
    /// </summary>
    public static class DRARIVELActionPropertyName
    {
        /// <summary>
        /// Definining PluginId property.
        /// </summary>
        public const string DefiningPluginId = @"DefiningPluginId";
        /// <summary>
        /// Definining PluginName property.
        /// </summary>
        public const string DefiningPluginName = @"DefiningPluginName";
        /// <summary>
        /// SelectionText property.
        /// </summary>
        public const string SelectionText = @"SelectionText";
        /// <summary>
        /// DescriptionText property.
        /// </summary>
        public const string DescriptionText = @"DescriptionText";
        /// <summary>
        /// PickerDefaultText property.
        /// </summary>
        public const string PickerDefaultText = @"PickerDefaultText";
        /// <summary>
        /// DRARIVELKinds property.
        /// </summary>
        public const string DRARIVELKinds = @"DRARIVELKinds";
        /// <summary>
        /// PickerDefaultText2 property.
        /// </summary>
        public const string PickerDefaultText2 = @"PickerDefaultText2";
        /// <summary>
        /// DRARIVELKinds2 property.
        /// </summary>
        public const string DRARIVELKinds2 = @"DRARIVELKinds2";
    }
}
#pragma warning restore
