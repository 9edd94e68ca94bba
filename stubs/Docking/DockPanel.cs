// Stand-in for DockPanelSuite's DockPanel (WeifenLuo.WinFormsUI.Docking): only the members
// RdClient uses. Pads dock left or right (stacked), documents fill the middle behind a tab strip,
// auto-hidden pads sit as tabs in a side strip and slide out when their tab is clicked.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    /// <summary>The control that lays out the docked contents.</summary>
    public class DockPanel : Panel
    {
        private const int StripSize = 22;
        private const int SplitSize = 4;
        private readonly List<DockContent> contents = new List<DockContent>();
        private readonly DockStrip leftStrip, rightStrip, tabStrip;
        private readonly DockSplitter leftSplitter, rightSplitter;
        private DockContent activeDocument, activeAutoHide;
        private double leftPortion = 0.25, rightPortion = 0.25;
        private bool showTabStrip = true;
        private readonly Timer autoHideTimer = new Timer { Interval = 500 };

        public DockPanel()
        {
            leftStrip = new DockStrip(this, DockState.DockLeftAutoHide);
            rightStrip = new DockStrip(this, DockState.DockRightAutoHide);
            tabStrip = new DockStrip(this, DockState.Document);
            leftSplitter = new DockSplitter(this, true);
            rightSplitter = new DockSplitter(this, false);
            Controls.AddRange(new Control[] { leftStrip, rightStrip, tabStrip, leftSplitter, rightSplitter });
            // A slid-out pad slides back once it has lost the focus and the mouse is elsewhere.
            autoHideTimer.Tick += (s, e) =>
            {
                if (IsDisposed || activeAutoHide == null)
                {
                    autoHideTimer.Stop();
                    return;
                }
                Control at = GetChildAtPoint(PointToClient(MousePosition));
                if (!activeAutoHide.Pane.ContainsFocus && at != activeAutoHide.Pane && !(at is DockStrip))
                {
                    ActiveAutoHideContent = null;
                }
            };
        }

        public event EventHandler ActiveDocumentChanged;

        /// <summary>
        /// Skin is only stored and nothing here reads it, whereas DockPanelSuite draws its tabs and
        /// strips from the skin.
        /// </summary>
        public DockPanelSkin Skin { get; set; }

        /// <summary>
        /// Stored but never read: tabs here show text only, while DockPanelSuite draws each
        /// document's icon on its tab when this is true.
        /// </summary>
        public bool ShowDocumentIcon { get; set; }

        /// <summary>Whether the document tab strip is shown.</summary>
        public bool ShowDocumentTabStrip
        {
            get => showTabStrip;
            set
            {
                showTabStrip = value;
                PerformLayout();
            }
        }

        /// <summary>
        /// Stored but never read, and this stub has no drag docking at all, whereas DockPanelSuite
        /// lets users redock contents by dragging when this is true.
        /// </summary>
        public bool AllowEndUserDocking { get; set; }

        public bool AllowEndUserNestedDocking { get; set; }

        /// <summary>Background of the document area.</summary>
        public Color DockBackColor
        {
            get => BackColor;
            set => BackColor = value;
        }

        /// <summary>
        /// DockTopPortion and DockBottomPortion are only stored, because this stub lays out no top
        /// or bottom pads; DockPanelSuite uses them to size top and bottom docked panes.
        /// </summary>
        public double DockTopPortion { get; set; }

        public double DockBottomPortion { get; set; }

        /// <summary>Width of the left pads: pixels above 1, else a share of the panel.</summary>
        public double DockLeftPortion
        {
            get => leftPortion;
            set
            {
                leftPortion = value;
                PerformLayout();
            }
        }

        /// <summary>Width of the right pads: pixels above 1, else a share of the panel.</summary>
        public double DockRightPortion
        {
            get => rightPortion;
            set
            {
                rightPortion = value;
                PerformLayout();
            }
        }

        public IEnumerable<IDockContent> Documents => contents.Where(c => c.DockHandler.DockState == DockState.Document).ToArray();

        public IList<IDockContent> Contents => contents.ToArray();

        public IDockContent ActiveDocument => activeDocument;

        /// <summary>The auto-hidden pad that is slid out, or null.</summary>
        public IDockContent ActiveAutoHideContent
        {
            get => activeAutoHide;
            set
            {
                activeAutoHide = value as DockContent;
                autoHideTimer.Enabled = activeAutoHide != null;
                UpdateLayout();
                if (activeAutoHide != null)
                {
                    activeAutoHide.Pane.BringToFront();
                    activeAutoHide.Pane.Focus();
                }
            }
        }

        internal List<DockContent> Shown(DockState state)
        {
            return contents.Where(c => !c.DockHandler.IsHidden && c.DockHandler.DockState == state).ToList();
        }

        internal void Add(DockContent content)
        {
            content.TopLevel = false;
            content.FormBorderStyle = FormBorderStyle.None;
            content.Dock = DockStyle.Fill;
            content.DockHandler.DockPanel = this;
            content.DockHandler.Pane = new DockPane(this, content, content.ShowHint);
            contents.Add(content);
            Controls.Add(content.Pane);
        }

        internal void Remove(DockContent content)
        {
            if (Disposing || IsDisposed)
            {
                return;
            }
            contents.Remove(content);
            content.Pane.Dispose();
            content.DockHandler.Pane = null;
            content.DockHandler.DockPanel = null;
            UpdateLayout();
        }

        internal void SetActiveDocument(DockContent content)
        {
            bool changed = content != activeDocument;
            activeDocument = content;
            UpdateLayout();
            if (changed)
            {
                ActiveDocumentChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Shows and hides panes after a change, then lays them out.</summary>
        internal void UpdateLayout()
        {
            List<DockContent> docs = Shown(DockState.Document);
            if (activeDocument != null && !docs.Contains(activeDocument))
            {
                SetActiveDocument(docs.LastOrDefault());
                return;
            }
            DockState a = activeAutoHide?.DockHandler.DockState ?? DockState.Unknown;
            if (activeAutoHide != null && (activeAutoHide.DockHandler.IsHidden || a != DockState.DockLeftAutoHide && a != DockState.DockRightAutoHide))
            {
                activeAutoHide = null;
            }
            foreach (DockContent c in contents.ToArray())
            {
                DockState s = c.DockHandler.DockState;
                bool shown = !c.DockHandler.IsHidden;
                c.Visible = shown;
                c.Pane.Visible = shown && (s == DockState.DockLeft || s == DockState.DockRight || c == activeDocument || c == activeAutoHide);
            }
            PerformLayout();
            leftStrip.Invalidate();
            rightStrip.Invalidate();
            tabStrip.Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // Documents are docked here, so an MDI parent's own client area stays hidden.
            foreach (MdiClient mdi in Parent?.Controls.OfType<MdiClient>() ?? Enumerable.Empty<MdiClient>())
            {
                mdi.Visible = false;
            }
            Rectangle r = ClientRectangle;
            leftStrip.Visible = Shown(DockState.DockLeftAutoHide).Count > 0;
            rightStrip.Visible = Shown(DockState.DockRightAutoHide).Count > 0;
            if (leftStrip.Visible)
            {
                leftStrip.Bounds = new Rectangle(r.X, r.Y, StripSize, r.Height);
                r.X += StripSize;
                r.Width -= StripSize;
            }
            if (rightStrip.Visible)
            {
                r.Width -= StripSize;
                rightStrip.Bounds = new Rectangle(r.Right, r.Y, StripSize, r.Height);
            }
            Rectangle inner = r;
            r = LayoutSide(DockState.DockLeft, leftSplitter, leftPortion, r);
            r = LayoutSide(DockState.DockRight, rightSplitter, rightPortion, r);
            List<DockContent> docs = Shown(DockState.Document);
            tabStrip.Visible = showTabStrip && docs.Count > 0;
            if (tabStrip.Visible)
            {
                tabStrip.Bounds = new Rectangle(r.X, r.Y, r.Width, StripSize);
                r.Y += StripSize;
                r.Height -= StripSize;
            }
            foreach (DockContent c in docs)
            {
                c.Pane.Bounds = r;
            }
            if (activeAutoHide != null)
            {
                int w = Math.Min(Pixels(activeAutoHide.AutoHidePortion), inner.Width);
                int x = activeAutoHide.DockHandler.DockState == DockState.DockLeftAutoHide ? inner.X : inner.Right - w;
                activeAutoHide.Pane.Bounds = new Rectangle(x, inner.Y, w, inner.Height);
            }
        }

        private int Pixels(double portion)
        {
            return (int)(portion > 1 ? portion : portion * ClientSize.Width);
        }

        /// <summary>Stacks the pads of one side and returns what is left of r.</summary>
        private Rectangle LayoutSide(DockState state, DockSplitter splitter, double portion, Rectangle r)
        {
            List<DockContent> pads = Shown(state);
            splitter.Visible = pads.Count > 0;
            if (pads.Count == 0)
            {
                return r;
            }
            bool left = state == DockState.DockLeft;
            int w = Math.Max(0, Math.Min(Pixels(portion), r.Width - SplitSize));
            int x = left ? r.X : r.Right - w;
            for (int i = 0; i < pads.Count; i++)
            {
                int top = r.Y + i * r.Height / pads.Count;
                pads[i].Pane.Bounds = new Rectangle(x, top, w, r.Y + (i + 1) * r.Height / pads.Count - top);
            }
            splitter.Edge = left ? r.X : r.Right;
            splitter.Bounds = new Rectangle(left ? x + w : x - SplitSize, r.Y, SplitSize, r.Height);
            return new Rectangle(left ? x + w + SplitSize : r.X, r.Y, r.Width - w - SplitSize, r.Height);
        }
    }

    /// <summary>A row of document tabs, or a side column of auto-hidden pad tabs.</summary>
    internal sealed class DockStrip : Control
    {
        private readonly DockPanel panel;
        private readonly DockState state;

        internal DockStrip(DockPanel panel, DockState state)
        {
            this.panel = panel;
            this.state = state;
            SetStyle(ControlStyles.Selectable, false);
            BackColor = SystemColors.Control;
        }

        private IEnumerable<(DockContent, Rectangle)> Tabs()
        {
            int pos = 2;
            foreach (DockContent c in panel.Shown(state))
            {
                int len = TextRenderer.MeasureText(c.TabText, Font).Width + 12;
                yield return (c, state == DockState.Document ? new Rectangle(pos, 2, len, Height - 2) : new Rectangle(2, pos, Width - 4, len));
                pos += len + 2;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            foreach ((DockContent c, Rectangle r) in Tabs())
            {
                bool active = c == panel.ActiveDocument || c == panel.ActiveAutoHideContent;
                g.FillRectangle(active ? SystemBrushes.ControlLightLight : SystemBrushes.ControlLight, r);
                g.DrawRectangle(SystemPens.ControlDark, r);
                if (state == DockState.Document)
                {
                    g.DrawString(c.TabText, Font, SystemBrushes.ControlText, r.X + 6, r.Y + 3);
                }
                else
                {
                    g.TranslateTransform(r.Right, r.Top);
                    g.RotateTransform(90);
                    g.DrawString(c.TabText, Font, SystemBrushes.ControlText, 6, 3);
                    g.ResetTransform();
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            foreach ((DockContent c, Rectangle r) in Tabs())
            {
                if (!r.Contains(e.Location))
                {
                    continue;
                }
                if (state == DockState.Document)
                {
                    c.DockHandler.Activate();
                }
                else
                {
                    panel.ActiveAutoHideContent = c == panel.ActiveAutoHideContent ? null : c;
                }
            }
        }
    }

    /// <summary>The bar between the pads of one side and the documents; dragging it resizes the pads.</summary>
    internal sealed class DockSplitter : Control
    {
        private readonly DockPanel panel;
        private readonly bool left;
        internal int Edge;

        internal DockSplitter(DockPanel panel, bool left)
        {
            this.panel = panel;
            this.left = left;
            SetStyle(ControlStyles.Selectable, false);
            BackColor = SystemColors.Control;
            Cursor = Cursors.VSplit;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int x = Left + e.X;
                if (left)
                {
                    panel.DockLeftPortion = Math.Max(20, x - Edge);
                }
                else
                {
                    panel.DockRightPortion = Math.Max(20, Edge - x);
                }
            }
        }
    }
}
