// Stand-in for Infragistics.Win.Appearance: the look of an Infragistics control. Image is an
// Image or an index into the control's ImageList; FontData and ForceApplyResources are what the
// designer code hands to ComponentResourceManager.ApplyResources.
using System.Drawing;

namespace Infragistics.Win
{
    public class Appearance
    {
        public object Image { get; set; }

        public Color ForeColor { get; set; }

        public FontData FontData { get; } = new FontData();

        public string ForceApplyResources { get; set; }
    }

    /// <summary>
    /// Stand-in for Infragistics.Win.FontData: the font settings of an appearance, filled from
    /// resources.
    /// </summary>
    public class FontData
    {
    }
}
