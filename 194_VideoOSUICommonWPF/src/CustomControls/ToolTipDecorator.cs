/*
 * A decorator that gives its child a tooltip showing the child's text or content when no tooltip
 * is set or bound. MeasureOverride enables that tooltip only when the child's size under the real
 * constraint differs from its unconstrained size.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VideoOS.UI.Common.WPF.CustomControls
{
    /// <summary>
    /// Renders a tool tip isn create for a text block or text bos if not already existing
    /// </summary>
    public class ToolTipDecorator : Decorator
    {
        /// <summary>
        /// Overrides MeasureOverride
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            // The unconstrained measure comes first so that the second, constrained measure leaves
            // the child with its real desired size. A text needing 300 wide in a 200-wide slot
            // gives different sizes, so the tooltip is enabled.
            var unreachableSize = base.MeasureOverride(new Size(double.PositiveInfinity, double.PositiveInfinity));
            var childSize = base.MeasureOverride(constraint);
            ToolTipService.SetIsEnabled(this, (unreachableSize != childSize));

            return childSize;
        }

        /// <summary>
        /// Overrides Child
        /// </summary>
        public override UIElement Child
        {
            get
            {
                return base.Child;
            }
            set
            {
                if(base.Child == value)
                    return;

                base.Child = value;

                BindingExpression bindingExpression = GetBindingExpression(ToolTipProperty);
                // An existing local tooltip or tooltip binding is left as it is.
                if ((ToolTip == null) && bindingExpression == null)
                {
                    DependencyProperty dp = null;

                    // TextBlock and TextBox bind their Text, while CheckBox and Button bind their
                    // Content. Any other child type gets no tooltip.
                    if (Child is TextBlock)
                        dp = TextBlock.TextProperty;
                    else if (Child is TextBox)
                        dp = TextBox.TextProperty;
                    else if (Child is CheckBox)
                        dp = ContentControl.ContentProperty;
                    else if (Child is Button)
                        dp = ContentControl.ContentProperty;

                    if(dp != null)
                    {
                        SetBinding(ToolTipProperty, new Binding { Source = Child, Path = new PropertyPath(dp)});
                    }
                }
            }
        } 
    }
}
