// Stand-in for Borland VCL.NET's Borland.Vcl.ComCtrls unit, on Windows Forms' TreeView: only what this program calls.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Borland.Vcl.ComCtrls
{
    public enum TNodeAttachMode { naAdd }

    public class TTreeNode : TreeNode
    {
        public new TTreeNode Parent => (TTreeNode)base.Parent;
    }

    public class TTreeNodes
    {
        private readonly TreeView FOwner;

        public TTreeNodes(TreeView Owner) { FOwner = Owner; }

        // Every node of the tree, each before its children.
        private IEnumerable<TTreeNode> All(TreeNodeCollection Nodes) => Nodes.Cast<TTreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));

        public int Count => All(FOwner.Nodes).Count();
        public TTreeNode this[int Index] => All(FOwner.Nodes).ElementAt(Index);
        public void Clear() { FOwner.Nodes.Clear(); }

        // Adds a new last sibling of Relative, a root node where Relative is null.
        public TTreeNode AddNode(TTreeNode Node, TTreeNode Relative, string S, object Ptr, TNodeAttachMode Method)
        {
            Node = Node ?? new TTreeNode();
            Node.Text = S;
            (Relative?.Parent?.Nodes ?? FOwner.Nodes).Add(Node);
            return Node;
        }

        public TTreeNode AddChild(TTreeNode Parent, string S)
        {
            var Node = new TTreeNode { Text = S };
            Parent.Nodes.Add(Node);
            return Node;
        }
    }

    public class TTreeView : TreeView
    {
        public TTreeView() { Items = new TTreeNodes(this); }

        public TTreeNodes Items { get; }
        public TTreeNode Selected => (TTreeNode)SelectedNode;
        public void FullExpand() { ExpandAll(); }
    }
}
