/*
 * Generic tree node with a child list of TNode, text, a description and a Branch or Leaf kind.
 */
using System.Collections.Generic;

namespace VELSANIA.Core.ResourcesData.Model
{
    public interface ITreeNode<TNode>
    {
        IList<TNode> Children { get; set; }

        TreeNodeType NodeType { get; set; }

        string Text { get; set; }

        string Description { get; set; }
    }

    // Internal Use for Exceptionally, Not Serialized
    public enum TreeNodeType
    {
        Branch,
        Leaf,

        // Other names
        Node = Branch,
        /// <summary>
        /// These aliases share values 0 and 1, so ToString on either value may return any of the
        /// matching names.
        /// </summary>
        Expandable = Branch,
        List = Leaf,
        Selectable = Leaf
    }
}
