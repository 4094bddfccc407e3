/*
 * Borderless drop-down base that anchors its context menu to the template's text-and-chevron grid
 * instead of the whole control. The menu gets a 2-unit vertical offset and no desired width.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    public abstract class VideoOSDropDownBorderlessBase : VideoOSDropDownBase
    {
        #region Fields
        private Grid _textAndChevron;
        #endregion

        #region Constructors
        internal VideoOSDropDownBorderlessBase()
        {
        }
        #endregion

        #region Properties
        internal override double? ContextMenuDesiredWidth => null;

        internal override double? ContextMenuVerticalOffset => 2;

        internal override UIElement ContextMenuPlacementTarget => _textAndChevron;
        #endregion

        #region Base class overrides
        public override void OnApplyTemplate()
        {
            // The part is looked up again on each template application, so the placement target
            // always refers to the current template's grid.
            _textAndChevron = this.GetTemplateChild<Grid>("PART_TextAndChevron");
        }
        #endregion
    }
}
