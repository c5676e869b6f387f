/*
 * Turns a flat list of key-info records into a tree of categories, optional groups and leaves.
 * ParseData merges each record into existing nodes by key, then ProcessData sorts every level by
 * Text and marks a branch advanced only when all of its children are advanced.
 */
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.UI.RichObject.KeyInfoSelector
{
    public class KeyInfosSelectTreeNode : ITreeNode<KeyInfosSelectTreeNode>
    {
        public IList<KeyInfosSelectTreeNode> Children { get; set; }

        public TreeNodeType NodeType { get; set; }

        public string Text { get; set; }

        public string Description { get; set; }

        public bool IsSelected { get; set; }

        public bool IsAdvanced { get; set; }

        public string Key { get; set; }

        public KeyInfosSelectTreeNode()
        {
            Children = new List<KeyInfosSelectTreeNode>();
        }

        /// <summary>
        /// The fragment shows only this node's Children, which are the categories.
        /// </summary>
        public KeyInfosSelectTreeNode(IEnumerable<KeyInfosSelectionView> data)
        {
            Children = new List<KeyInfosSelectTreeNode>();
            ParseData(data);
        }

        public void ParseData(IEnumerable<KeyInfosSelectionView> data)
        {
            foreach (var keyinfo in data)
            {
                //parse category
                var category = Children.FirstOrDefault(c => c.Key == keyinfo.Category);
                // Categories are matched by key, so records with the same Category share one
                // branch whatever order they arrive in.
                if (category == null)
                {
                    category = new KeyInfosSelectTreeNode()
                    {
                        Key = keyinfo.Category,
                        Text = keyinfo.DisplayCategory,
                        NodeType = TreeNodeType.Branch
                    };
                    Children.Add(category);
                }

                //parse group
                KeyInfosSelectTreeNode parent = category;
                // A null or empty Group puts the leaf directly under its category, so one category
                // can hold both leaves and groups.
                if (!string.IsNullOrEmpty(keyinfo.Group))
                {
                    var group = category.Children.FirstOrDefault(g => g.Key == keyinfo.Group);
                    if (group == null)
                    {
                        group = new KeyInfosSelectTreeNode()
                        {
                            Key = keyinfo.Group,
                            Text = keyinfo.DisplayGroup,
                            NodeType = TreeNodeType.Branch
                        };
                        category.Children.Add(group);
                    }
                    parent = group;
                }

                //parse keyinfo
                var info = parent.Children.FirstOrDefault(k => k.Key == keyinfo.Id);
                // If an Id repeats under the same parent, the first record's name and flags are
                // kept.
                if (info == null)
                {
                    info = new KeyInfosSelectTreeNode()
                    {
                        Key = keyinfo.Id,
                        Text = keyinfo.DisplayName,
                        NodeType = TreeNodeType.Leaf,
                        IsSelected = keyinfo.IsSelected,
                        IsAdvanced = keyinfo.Advanced
                    };
                    parent.Children.Add(info);
                }
            }

            //按名称排序
            ProcessData(this);
        }

        /// <summary>
        /// 按名称进行排序
        /// 判断高级项
        /// </summary>
        /// <param name="data"></param>
        private void ProcessData(KeyInfosSelectTreeNode data)
        {
            // Starts true and ANDs in each child's flag, so children with flags true and false
            // give false, and a branch with no children stays true. Leaves are not visited, so
            // they keep the flag from their record. Children is replaced with a new sorted list.
            var isAdvanced = true;
            data.Children = data.Children.OrderBy(i => i.Text).ToList();
            foreach (var item in data.Children)
            {
                if (item.NodeType != TreeNodeType.Leaf)
                {
                    ProcessData(item);
                }
                isAdvanced &= item.IsAdvanced;
            }
            data.IsAdvanced = isAdvanced;
        }
    }
}
