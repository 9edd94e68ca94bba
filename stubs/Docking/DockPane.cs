// Stand-in for DockPanelSuite's DockPane and its caption (WeifenLuo.WinFormsUI.Docking): only
// the members RdClient uses.
using System.Drawing;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    /// <summary>The area that holds one content: a caption (pads only) above the form.</summary>
    public class DockPane : UserControl
    {
        private readonly DockPanel panel;
        private DockState dockState;

        internal DockPane(DockPanel panel, DockContent content, DockState state)
        {
            this.panel = panel;
            Content = content;
            dockState = state;
            Controls.Add(content);
            if (state != DockState.Document)
            {
                Caption = new CurrentDockPaneCaption(this);
                Controls.Add(Caption);
            }
        }

        internal DockContent Content { get; }

        internal CurrentDockPaneCaption Caption { get; }

        /// <summary>Where the pane is docked; setting it moves the pane there.</summary>
        public DockState DockState
        {
            get => dockState;
            set
            {
                dockState = value;
                panel.UpdateLayout();
            }
        }
    }

    /// <summary>A pad's caption: its tab text, the auto-hide pin and the close button.</summary>
    public class CurrentDockPaneCaption : Control
    {
        private readonly DockPane pane;
        private readonly Button pin = new Button();
        private readonly ToolTip tip = new ToolTip();

        internal CurrentDockPaneCaption(DockPane pane)
        {
            this.pane = pane;
            Dock = DockStyle.Top;
            Height = 20;
            BackColor = SystemColors.GradientInactiveCaption;
            Button close = new Button { Visible = pane.Content.CloseButtonVisible };
            foreach (Button b in new[] { pin, close })
            {
                b.Dock = DockStyle.Right;
                b.Width = 20;
                b.FlatStyle = FlatStyle.Flat;
                b.FlatAppearance.BorderSize = 0;
                b.Paint += PaintGlyph;
                Controls.Add(b);
            }
            pin.Click += (s, e) =>
            {
                DockState d = pane.DockState;
                // The pin toggles only the left and right states: DockLeft and DockLeftAutoHide
                // swap, and every other state (DockTop, DockBottom, Float, DockRightAutoHide)
                // becomes DockRight. In DockPanelSuite the pin toggles each side between its
                // docked and auto-hide state, top and bottom included.
                pane.DockState = d == DockState.DockLeft ? DockState.DockLeftAutoHide
                    : d == DockState.DockLeftAutoHide ? DockState.DockLeft
                    : d == DockState.DockRight ? DockState.DockRightAutoHide : DockState.DockRight;
            };
            close.Click += (s, e) =>
            {
                if (pane.Content.HideOnClose)
                {
                    pane.Content.DockHandler.Hide();
                }
                else
                {
                    pane.Content.DockHandler.Close();
                }
            };
            ButtonAutoHideToolTipText = "Auto Hide";
        }

        /// <summary>Tool tip of the auto-hide pin.</summary>
        public string ButtonAutoHideToolTipText
        {
            get => tip.GetToolTip(pin);
            set => tip.SetToolTip(pin, value);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            TextRenderer.DrawText(e.Graphics, pane.Content.TabText, Font, new Point(4, 3), SystemColors.ControlText);
        }

        private void PaintGlyph(object sender, PaintEventArgs e)
        {
            // A cross on the close button; on the pin an upright pin when docked, a lying one when
            // auto-hidden.
            bool flat = pane.DockState != DockState.DockLeft && pane.DockState != DockState.DockRight;
            Rectangle R(int x, int y, int w, int h) => flat ? new Rectangle(y, x, h, w) : new Rectangle(x, y, w, h);
            Rectangle[] lines = sender == pin
                ? new[] { R(7, 3, 6, 0), R(7, 3, 0, 7), R(13, 3, 0, 7), R(5, 10, 10, 0), R(10, 10, 0, 6) }
                : new[] { new Rectangle(6, 6, 7, 7), new Rectangle(6, 13, 7, -7) };
            foreach (Rectangle l in lines)
            {
                e.Graphics.DrawLine(SystemPens.ControlText, l.Location, new Point(l.Right, l.Bottom));
            }
        }
    }
}
