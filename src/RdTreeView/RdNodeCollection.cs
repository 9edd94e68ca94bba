/*
 * Wraps a Windows Forms TreeNodeCollection and hands every call straight to it, so changes show in
 * the tree at once. The indexers, Find and Insert return each TreeNode cast to RdNode. Add and
 * Insert accept only RdNode, and the casts rely on no other node type ever being added.
 */
using System.Collections;
using System.Linq;
using System.Windows.Forms;

namespace RdClient.RdTreeView
{
    /// <summary>
    /// Typed view over a TreeNodeCollection whose nodes are all RdNode.
    /// </summary>
    public sealed class RdNodeCollection : IEnumerable
    {
        private TreeNodeCollection nodes;

        internal RdNodeCollection(TreeNodeCollection nodes)
        {
            this.nodes = nodes;
        }

        public int Count
        {
            get { return this.nodes.Count; }
        }

        public RdNode this[int index]
        {
            get { return (RdNode)this.nodes[index]; }
        }

        /// <summary>
        /// The node with this name (key), or null
        /// </summary>
        public RdNode this[string key]
        {
            // TreeNodeCollection finds the node by its Name key; a missing key gives null, which
            // casts to a null RdNode.
            get { return (RdNode)this.nodes[key]; }
        }

        public int Add(RdNode node)
        {
            return this.nodes.Add(node);
        }

        /// <summary>
        /// Inserts the node at index and returns it
        /// </summary>
        public RdNode Insert(int index, RdNode node)
        {
            this.nodes.Insert(index, node);
            // Returns the node it was given, so a caller can insert a node and keep using it in
            // one expression.
            return node;
        }

        public void Remove(RdNode node)
        {
            // This goes through the node itself, so the node is removed from whichever parent
            // holds it, even when that parent is not this collection.
            node.Remove();
        }

        public void RemoveAt(int index)
        {
            // An index outside 0 to Count-1 throws from the indexer before anything is removed.
            this[index].Remove();
        }

        public void Clear()
        {
            this.nodes.Clear();
        }

        public bool Contains(RdNode node)
        {
            return this.nodes.Contains(node);
        }

        public bool ContainsKey(string key)
        {
            return this.nodes.ContainsKey(key);
        }

        public void CopyTo(RdNode[] array, int index)
        {
            this.nodes.CopyTo(array, index);
        }

        public RdNode[] Find(string key, bool searchAllChildren)
        {
            // With searchAllChildren true, the search covers the whole subtree below this level;
            // Cast throws if any match is not an RdNode.
            return this.nodes.Find(key, searchAllChildren).Cast<RdNode>().ToArray();
        }

        public IEnumerator GetEnumerator()
        {
            // The enumerator yields the underlying TreeNode items untyped, so a foreach over
            // RdNode casts each one.
            return this.nodes.GetEnumerator();
        }
    }
}
