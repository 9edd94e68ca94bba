/*
 * A TreeView whose node list is wrapped in RdNodeCollection and exposed through typed RdNode
 * accessors. It starts with one root node, already selected. Selected nodes are owner-drawn with
 * highlight colors and a focus rectangle, and every other node falls back to default drawing.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RdClient.RdTreeView
{
    public sealed class RdView : TreeView
    {
        private RdNodeCollection collection;
        
        public RdView()
	    {
            collection = new RdNodeCollection(base.Nodes);
            
            RdNode root = new RdNode(NodeType.Root, true);
            Nodes.Add(root);
            SelectedNode = root;

		    DrawMode = TreeViewDrawMode.OwnerDrawText;
		    DrawNode += new DrawTreeNodeEventHandler(OnDrawNode);
	    }

        /// <summary>
        /// The cast assumes every node is an RdNode; if no node is at the point, the result is
        /// null.
        /// </summary>
        public RdNode GetNodeAt(Point point)
        {
            return (RdNode)base.GetNodeAt(point);
        }

        internal RdNode RootNode
        {
		    get
            {
                RdNode node = null;
                // The root is taken as the first top-level node, and the result is null when the
                // collection is empty.
                if (collection.Count > 0) node = collection[0];
                return node;
            }
	    }

	    public new RdNode SelectedNode
 	    {
		    get { return (RdNode)base.SelectedNode; }
		    set { base.SelectedNode = value; }
	    }

	    /// <summary>
	    /// This hides the base Nodes only for callers that use an RdView reference; code that holds
	    /// it as a TreeView gets the base collection.
	    /// </summary>
	    internal new RdNodeCollection Nodes
	    {
		    get { return collection; }
	    }

	    private void OnDrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            if ((e.State & TreeNodeStates.Selected) != 0)
            {
                Brush brush = SystemBrushes.FromSystemColor(SystemColors.Highlight);
                e.Graphics.FillRectangle(brush, e.Bounds);

                ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds, ForeColor, SystemColors.Highlight);
                
                // The text box is moved down one pixel and made one pixel taller before the
                // highlighted text is drawn.
                Rectangle bounds = e.Bounds;
                bounds.Y += 1;
                bounds.Height += 1;

                TextRenderer.DrawText(e.Graphics, e.Node.Text, Font, bounds, SystemColors.HighlightText);
            }
            else
            {
                e.DrawDefault = true;
            }
        }
    }
}
