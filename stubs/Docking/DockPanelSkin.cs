// Stand-in for DockPanelSuite's skin classes (WeifenLuo.WinFormsUI.Docking): plain property bags
// the designer fills; the stand-in draws with system colours.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace WeifenLuo.WinFormsUI.Docking
{
    /// <summary>Skin of a DockPanel.</summary>
    public class DockPanelSkin
    {
        public AutoHideStripSkin AutoHideStripSkin { get; set; }

        public DockPaneStripSkin DockPaneStripSkin { get; set; }
    }

    /// <summary>Skin of the auto-hide strips.</summary>
    public class AutoHideStripSkin
    {
        public DockPanelGradient DockStripGradient { get; set; }

        public TabGradient TabGradient { get; set; }

        public Font TextFont { get; set; }
    }

    /// <summary>Skin of the pane tab strips.</summary>
    public class DockPaneStripSkin
    {
        public DockPaneStripGradient DocumentGradient { get; set; }

        public DockPaneStripToolWindowGradient ToolWindowGradient { get; set; }

        public Font TextFont { get; set; }
    }

    /// <summary>A background gradient.</summary>
    public class DockPanelGradient
    {
        public Color StartColor { get; set; }

        public Color EndColor { get; set; }

        public LinearGradientMode LinearGradientMode { get; set; }
    }

    /// <summary>A tab gradient with its text colour.</summary>
    public class TabGradient : DockPanelGradient
    {
        public Color TextColor { get; set; }
    }

    /// <summary>Gradients of a document tab strip.</summary>
    public class DockPaneStripGradient
    {
        public DockPanelGradient DockStripGradient { get; set; }

        public TabGradient ActiveTabGradient { get; set; }

        public TabGradient InactiveTabGradient { get; set; }
    }

    /// <summary>Gradients of a pad's tab strip and caption.</summary>
    public class DockPaneStripToolWindowGradient : DockPaneStripGradient
    {
        public TabGradient ActiveCaptionGradient { get; set; }

        public TabGradient InactiveCaptionGradient { get; set; }
    }
}
