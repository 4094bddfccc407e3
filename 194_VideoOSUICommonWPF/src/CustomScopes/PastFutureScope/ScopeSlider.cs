/*
 * Extends Slider with one flag that tells whether the slider is the past slider or the future
 * slider, so styles can tell the two apart.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.CustomScopes.PastFutureScope
{
    /// <summary>
    /// 继承自 Slider
    /// 需要判断是历史轴还是未来轴滑块，方便判断是历史还是未来滑块，调正不同的ThumbStyle
    /// </summary>
    public class ScopeSlider : Slider
    {
        /// <summary>
        /// 标记滑块是历史轴还是未来轴
        /// true： 历史轴滑块
        /// false： 未来轴滑块
        /// </summary>
        public bool IsPastSlider
        {
            get { return (bool)GetValue(IsPastSliderProperty); }
            set { SetValue(IsPastSliderProperty, value); }
        }

        /// <summary>
        /// Registered with no metadata, so the default is false and a slider counts as a future
        /// slider unless the flag is set.
        /// </summary>
        public static readonly DependencyProperty IsPastSliderProperty =
            DependencyProperty.Register("IsPastSlider", typeof(bool), typeof(ScopeSlider));
    }
}
