using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The whole number of a roles tree node that is edited as text (EditorWithText), within its
    /// range, with its default, and the permission node it belongs to.
    /// </summary>
    public class GenericNumericValueTextBox : EmbeddableEditorOwnerBase
    {
        private readonly UltraTreeNode _parentNode;
        private readonly int _defaultValue;
        private readonly int _minValue;
        private readonly int _maxValue;
        private int _partialValue;

        public GenericNumericValueTextBox(UltraTreeNode parentNode, int defaultValue, int partialValue, int minValue, int maxValue)
        {
            _parentNode = parentNode;
            _defaultValue = defaultValue;
            _partialValue = partialValue;
            _minValue = minValue;
            _maxValue = maxValue;
        }

        public override object GetValue(object ownerContext)
        {
            return _partialValue;
        }

        public int GetPartialValue()
        {
            return _partialValue;
        }

        public void SetPartialValue(int value)
        {
            _partialValue = value;
        }

        public int GetDefaultValue()
        {
            return _defaultValue;
        }

        public int GetMinValue()
        {
            return _minValue;
        }

        public int GetMaxValue()
        {
            return _maxValue;
        }

        public UltraTreeNode GetParentNode()
        {
            return _parentNode;
        }
    }

    /// <summary>The PTZ priority of a role on a camera.</summary>
    public class PtzPriorityTextBox : GenericNumericValueTextBox
    {
        public PtzPriorityTextBox(UltraTreeNode parentNode, int defaultValue, int partialValue, int minValue, int maxValue)
            : base(parentNode, defaultValue, partialValue, minValue, maxValue)
        {
        }
    }
}
