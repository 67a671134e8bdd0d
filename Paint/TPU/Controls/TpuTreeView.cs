/*
 * Keeps a tree of TpuTreeNode roots and shows its expanded part as rows: VisibleNodes flattens the
 * roots depth first, descending only into expanded nodes, and key handling, scrolling and painting
 * each rebuild and index that list. m_Selected changes only through SelectedNode, which expands
 * the ancestors and calls EnsureVisible to move m_FirstRow. Expand calls the overridable
 * LoadChildren once per node before marking it expanded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using DRAVEVIO.Robotics.Paint.Drawing;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
    /// <summary>
    /// A tree of text lines driven by the pendant keys: Up/Down move the selection through the
    /// visible nodes, Right expands (or enters the first child), Left collapses (or goes to the
    /// parent), Enter raises OnEnter.
    /// </summary>
    public class TpuTreeView : TpuControlBase
    {
        /// <summary>
        /// Parent is set only by Add, so a node put straight into Children has a null Parent,
        /// counts as level 0 and cannot be left with the Left key.
        /// </summary>
        protected class TpuTreeNode
        {
            private readonly List<TpuTreeNode> m_Children = new List<TpuTreeNode>();

            public TpuTreeNode(string text, object tag)
            {
                Text = text;
                Tag = tag;
            }

            public string Text { get; set; }

            public object Tag { get; set; }

            public TpuTreeNode Parent { get; private set; }

            public IList<TpuTreeNode> Children
            {
                get { return m_Children; }
            }

            /// <summary>
            /// Expanded alone decides whether VisibleNodes lists the children; Expand also loads
            /// them first, setting this directly does not.
            /// </summary>
            public bool Expanded { get; set; }

            /// <summary>
            /// False until LoadChildren ran for the node; until then it shows the "+" marker.
            /// Set it true for a node built with all its children.
            /// </summary>
            public bool ChildrenLoaded { get; set; }

            public int Level
            {
                // Walks up the parents on each call; painting indents the row by Indent pixels per
                // level.
                get { return Parent == null ? 0 : Parent.Level + 1; }
            }

            public void Add(TpuTreeNode child)
            {
                child.Parent = this;
                m_Children.Add(child);
            }
        }

        private const int Indent = 12;
        private const int MarkerSize = 8;

        private static readonly StringFormat s_Format = new StringFormat(StringFormatFlags.NoWrap) { Trimming = StringTrimming.EllipsisCharacter, LineAlignment = StringAlignment.Center };

        private List<TpuTreeNode> m_Nodes = new List<TpuTreeNode>();
        private TpuTreeNode m_Selected;
        /// <summary>
        /// Index into the visible rows of the top row painted; EnsureVisible keeps it between 0 and
        /// the row count minus the rows that fit.
        /// </summary>
        private int m_FirstRow;
        private bool m_Border;
        private bool m_ReadOnly;

        /// <summary>
        /// Raised for Enter only while a node is selected; the handler gets this tree.
        /// </summary>
        public new event Handler<TpuTreeView> OnEnter;

        /// <summary>
        /// Draws a frame around the tree, like BorderFrame.Frame.
        /// </summary>
        public bool Border
        {
            get { return m_Border; }
            set { m_Border = value; Invalidate(); }
        }

        /// <summary>
        /// Kept only; the tree never edits its nodes.
        /// </summary>
        public bool ReadOnly
        {
            get { return m_ReadOnly; }
            set { m_ReadOnly = value; }
        }

        /// <summary>
        /// Replaces the root nodes; the first one becomes the selection.
        /// </summary>
        protected void SetRootNodes(params TpuTreeNode[] nodes)
        {
            // Resetting m_FirstRow before the selection is set lets EnsureVisible scroll from the
            // top of the new tree; with no nodes the selection is null and keys go to the base
            // handler.
            m_Nodes = new List<TpuTreeNode>(nodes);
            m_FirstRow = 0;
            SelectedNode = m_Nodes.Count > 0 ? m_Nodes[0] : null;
        }

        /// <summary>
        /// The selected node; setting it expands its ancestors and scrolls it into view.
        /// </summary>
        protected TpuTreeNode SelectedNode
        {
            get { return m_Selected; }
            set
            {
                m_Selected = value;
                // Each ancestor is expanded, loading its children if needed, so the node is among
                // the visible rows before EnsureVisible looks for it.
                for (TpuTreeNode parent = value == null ? null : value.Parent; parent != null; parent = parent.Parent)
                {
                    Expand(parent);
                }
                EnsureVisible();
                Invalidate();
            }
        }

        /// <summary>
        /// Fills node.Children (with node.Add) the first time the node is expanded.
        /// </summary>
        protected virtual void LoadChildren(TpuTreeNode node)
        {
        }

        protected void Expand(TpuTreeNode node)
        {
            if (!node.ChildrenLoaded)
            {
                node.ChildrenLoaded = true;
                // ChildrenLoaded is set before LoadChildren runs, so the loader runs once per node
                // even if it adds nothing or throws.
                LoadChildren(node);
            }
            node.Expanded = true;
            Invalidate();
        }

        public override bool OnTpuKeyChar(TpuKeyEventArgs tpuKey)
        {
            if (m_Selected == null)
            {
                return base.OnTpuKeyChar(tpuKey);
            }
            List<TpuTreeNode> rows = VisibleNodes();
            int index = rows.IndexOf(m_Selected);
            switch (tpuKey.KeyData)
            {
                case enumKeys.Up:
                    if (index > 0)
                    {
                        SelectedNode = rows[index - 1];
                    }
                    return true;
                case enumKeys.Down:
                    if (index < rows.Count - 1)
                    {
                        SelectedNode = rows[index + 1];
                    }
                    return true;
                case enumKeys.Right:
                    // Right on a collapsed node expands it in place; on an expanded node it steps
                    // to the first child, and on an expanded leaf it does nothing.
                    if (!m_Selected.Expanded)
                    {
                        Expand(m_Selected);
                    }
                    else if (m_Selected.Children.Count > 0)
                    {
                        SelectedNode = m_Selected.Children[0];
                    }
                    return true;
                case enumKeys.Left:
                    // Only an expanded node with children collapses; an expanded leaf goes to its
                    // parent. EnsureVisible follows because the row count shrinks and m_FirstRow
                    // may have to move up.
                    if (m_Selected.Expanded && m_Selected.Children.Count > 0)
                    {
                        m_Selected.Expanded = false;
                        EnsureVisible();
                        Invalidate();
                    }
                    else if (m_Selected.Parent != null)
                    {
                        SelectedNode = m_Selected.Parent;
                    }
                    return true;
                case enumKeys.Enter:
                    // Copied to a local so the null check and the call see the same handler.
                    Handler<TpuTreeView> handler = OnEnter;
                    if (handler != null)
                    {
                        handler(this);
                    }
                    return true;
            }
            return base.OnTpuKeyChar(tpuKey);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            EnsureVisible();
        }

        protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);
            Graphics graphics = e.Graphics;
            // With Border the rows are drawn one pixel inside the frame, and the clip keeps long
            // rows from painting over it.
            Rectangle area = ContentArea(rcClient);
            List<TpuTreeNode> rows = VisibleNodes();
            int rowHeight = RowHeight;
            GraphicsState state = graphics.Save();
            graphics.IntersectClip(area);
            for (int i = m_FirstRow, y = area.Top; i < rows.Count && y < area.Bottom; i++, y += rowHeight)
            {
                TpuTreeNode node = rows[i];
                int x = area.Left + 2 + node.Level * Indent;
                // A marker shows for nodes with children and for nodes not loaded yet, whose
                // children are still unknown; a loaded childless node gets none.
                if (node.Children.Count > 0 || !node.ChildrenLoaded)
                {
                    // The 8-pixel box is centred in the row; the horizontal stroke makes a minus,
                    // and the vertical one added for collapsed nodes makes a plus.
                    int top = y + (rowHeight - MarkerSize) / 2;
                    int middle = top + MarkerSize / 2;
                    graphics.DrawRectangle(GdiProxy.GrayPen, x, top, MarkerSize, MarkerSize);
                    graphics.DrawLine(GdiProxy.BlackPen, x + 2, middle, x + MarkerSize - 2, middle);
                    if (!node.Expanded)
                    {
                        graphics.DrawLine(GdiProxy.BlackPen, x + MarkerSize / 2, top + 2, x + MarkerSize / 2, top + MarkerSize - 2);
                    }
                }
                // Text starts one Indent past the marker column; its width is clamped at 0 when
                // deep nesting pushes x past the right edge.
                Rectangle rcText = new Rectangle(x + Indent, y, Math.Max(0, area.Right - x - Indent), rowHeight);
                Brush textBrush = GdiProxy.BlackBrush;
                if (node == m_Selected)
                {
                    graphics.FillRectangle(TpuFocused ? SystemBrushes.Highlight : GdiProxy.LightGrayBrush, rcText);
                    textBrush = TpuFocused ? SystemBrushes.HighlightText : GdiProxy.BlackBrush;
                }
                graphics.DrawString(node.Text, Font, textBrush, rcText, s_Format);
            }
            graphics.Restore(state);
            if (m_Border)
            {
                graphics.DrawRectangle(GdiProxy.BlackPen, 0, 0, rcClient.Width - 1, rcClient.Height - 1);
            }
        }

        private int RowHeight
        {
            get { return Font.Height + 2; }
        }

        private Rectangle ContentArea(Rectangle rcClient)
        {
            if (m_Border)
            {
                rcClient.Inflate(-1, -1);
            }
            return rcClient;
        }

        private List<TpuTreeNode> VisibleNodes()
        {
            List<TpuTreeNode> rows = new List<TpuTreeNode>();
            AddVisible(m_Nodes, rows);
            return rows;
        }

        private static void AddVisible(IList<TpuTreeNode> nodes, List<TpuTreeNode> rows)
        {
            foreach (TpuTreeNode node in nodes)
            {
                rows.Add(node);
                if (node.Expanded)
                {
                    AddVisible(node.Children, rows);
                }
            }
        }

        /// <summary>
        /// Scrolls so that the selected node is on a whole visible row.
        /// </summary>
        private void EnsureVisible()
        {
            List<TpuTreeNode> rows = VisibleNodes();
            int index = rows.IndexOf(m_Selected);
            // Rows that fit are rounded down and at least 1: a 58-pixel area with 15-pixel rows
            // holds 3.
            int visible = Math.Max(1, ContentArea(ClientRectangle).Height / RowHeight);
            // index is -1 when nothing is selected or the selection is hidden; then only the final
            // clamp applies.
            if (index >= 0 && index < m_FirstRow)
            {
                m_FirstRow = index;
            }
            else if (index >= m_FirstRow + visible)
            {
                m_FirstRow = index - visible + 1;
            }
            // The clamp keeps the last page full: with 10 rows and 3 fitting, m_FirstRow is at
            // most 7; with fewer rows than fit it is 0.
            m_FirstRow = Math.Max(0, Math.Min(m_FirstRow, rows.Count - visible));
        }
    }
}
