/*
 * Draws tool strip item text with the system renderer, except for ToolStripStatusLabel items,
 * whose text it draws itself and cuts short with an ellipsis when it does not fit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RdClient
{
    /// <summary>
    /// Used to render tool strip items as text.
    /// </summary>
    internal class ToolStripTextRenderer : ToolStripSystemRenderer
    {
        #region Overridden methods

        /// <summary>
        /// Overridden render method.
        /// </summary>
        /// <param name="e">Describes various aspects of how a tool strip has been painted and the context in which is was painted.</param>
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // Item is the tab in a pad.
            ToolStripStatusLabel item = e.Item as ToolStripStatusLabel;

            if (item != null)
            {
                // EndEllipsis trims the end of the text to fit e.TextRectangle, so a long label in
                // a narrow tab shows its start followed by an ellipsis.
                TextRenderer.DrawText(
                    e.Graphics,
                    item.Text,
                    item.Font,
                    e.TextRectangle,
                    item.ForeColor,
                    TextFormatFlags.EndEllipsis);
            }
            else
            {
                // Every other item type keeps the system renderer's drawing.
                base.OnRenderItemText(e);
            }
        }
        #endregion
    }
}
