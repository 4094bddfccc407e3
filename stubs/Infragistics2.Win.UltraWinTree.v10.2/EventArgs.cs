// Stand-in for the event arguments and handlers of Infragistics.Win.UltraWinTree.UltraTree.
using System.ComponentModel;
using System.Drawing;

namespace Infragistics.Win.UltraWinTree
{
    public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);

    public delegate void BeforeNodeChangedEventHandler(object sender, CancelableNodeEventArgs e);

    public delegate void BeforeNodeSelectEventHandler(object sender, BeforeSelectEventArgs e);

    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);

    public delegate void BeforeCheckEventHandler(object sender, BeforeCheckEventArgs e);

    public class NodeEventArgs : System.EventArgs
    {
        public NodeEventArgs(UltraTreeNode node)
        {
            TreeNode = node;
        }

        public UltraTreeNode TreeNode { get; }
    }

    public class CancelableNodeEventArgs : CancelEventArgs
    {
        public CancelableNodeEventArgs(UltraTreeNode node)
        {
            TreeNode = node;
        }

        public UltraTreeNode TreeNode { get; }
    }

    /// <summary>The check state a node is about to take, which a handler may change, or refuse with Cancel.</summary>
    public class BeforeCheckEventArgs : CancelableNodeEventArgs
    {
        public BeforeCheckEventArgs(UltraTreeNode node, System.Windows.Forms.CheckState newValue)
            : base(node)
        {
            NewValue = newValue;
        }

        public System.Windows.Forms.CheckState NewValue { get; set; }
    }

    public class BeforeSelectEventArgs : CancelEventArgs
    {
        public BeforeSelectEventArgs(SelectedNodesCollection newSelections)
        {
            NewSelections = newSelections;
        }

        public SelectedNodesCollection NewSelections { get; }
    }

    public class SelectEventArgs : System.EventArgs
    {
        public SelectEventArgs(SelectedNodesCollection newSelections)
        {
            NewSelections = newSelections;
        }

        public SelectedNodesCollection NewSelections { get; }
    }

    /// <summary>The edited text of a node, which a handler may change, or refuse with Cancel.</summary>
    public class ValidateLabelEditEventArgs : CancelEventArgs
    {
        public ValidateLabelEditEventArgs(UltraTreeNode node, string labelEditText)
        {
            Node = node;
            OriginalText = node.Text;
            LabelEditText = labelEditText;
        }

        public UltraTreeNode Node { get; }

        public string OriginalText { get; }

        public string LabelEditText { get; set; }
    }

    /// <summary>The part of the tree that shows a node.</summary>
    public class TreeNodeUIElement : UIElement
    {
        public TreeNodeUIElement(UltraTreeNode node) : base(node.Bounds)
        {
            Node = node;
        }

        public UltraTreeNode Node { get; }
    }
}
