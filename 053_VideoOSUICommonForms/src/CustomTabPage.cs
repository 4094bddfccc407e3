/*
 * Tab page that only stores an ItemPadding size; nothing shown here applies that padding.
 */
using System.Windows.Forms;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Tab page with a configurable item padding.
    /// </summary>
    public class CustomTabPage:TabPage
    {
        System.Drawing.Size _itemSize = System.Drawing.Size.Empty;

        /// <summary>
        /// RefreshProperties.All makes the designer's property grid requery every property after
        /// this one changes.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public System.Drawing.Size ItemPadding
        {
            get { return _itemSize;} 
            set{ _itemSize=value;} 
        }

        public CustomTabPage() : base()
        {
        }

        public CustomTabPage(string text): base(text)
        {
        }

    }
    
}
