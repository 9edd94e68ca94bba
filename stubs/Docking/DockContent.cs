// Stand-in for DockPanelSuite's DockContent, DockContentHandler, IDockContent, DockState and
// DockAreas (WeifenLuo.WinFormsUI.Docking): only the members RdClient uses.
using System;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    /// <summary>Where a content is docked.</summary>
    public enum DockState
    {
        Unknown,
        DockLeftAutoHide,
        DockRightAutoHide,
        Document,
        DockLeft,
        DockRight
    }

    /// <summary>Areas a content may be docked to.</summary>
    [Flags]
    public enum DockAreas
    {
        DockLeft = 2,
        DockRight = 4,
        Document = 32
    }

    /// <summary>A form that a DockPanel can host.</summary>
    public interface IDockContent
    {
        DockContentHandler DockHandler { get; }
    }

    /// <summary>A form hosted in a DockPanel as a pad or a document.</summary>
    public class DockContent : Form, IDockContent
    {
        public DockContent()
        {
            DockHandler = new DockContentHandler(this);
            Disposed += (s, e) => DockHandler.DockPanel?.Remove(this);
        }

        public DockContentHandler DockHandler { get; }

        public DockPanel DockPanel => DockHandler.DockPanel;

        public DockPane Pane => DockHandler.Pane;

        public string TabText
        {
            get => DockHandler.TabText;
            set => DockHandler.TabText = value;
        }

        public double AutoHidePortion
        {
            get => DockHandler.AutoHidePortion;
            set => DockHandler.AutoHidePortion = value;
        }

        /// <summary>The state the content takes when first shown in a DockPanel.</summary>
        public DockState ShowHint { get; set; } = DockState.Document;

        /// <summary>The caption's close button hides the pad instead of closing it.</summary>
        public bool HideOnClose { get; set; }

        public bool CloseButtonVisible { get; set; } = true;

        public DockAreas DockAreas { get; set; } = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.Document;

        public bool AllowEndUserDocking { get; set; } = true;

        public void Show(DockPanel dockPanel) => DockHandler.Show(dockPanel);
    }

    /// <summary>Docking state and actions of one DockContent.</summary>
    public class DockContentHandler
    {
        private readonly DockContent content;
        private string tabText;
        private double autoHidePortion = 0.25;
        internal bool IsHidden;

        internal DockContentHandler(DockContent content)
        {
            this.content = content;
        }

        public DockPanel DockPanel { get; internal set; }

        public DockPane Pane { get; internal set; }

        public DockState DockState => Pane?.DockState ?? DockState.Unknown;

        /// <summary>Width of the slid-out pad: pixels above 1, else a share of the panel.</summary>
        public double AutoHidePortion
        {
            get => autoHidePortion;
            set
            {
                autoHidePortion = value;
                DockPanel?.UpdateLayout();
            }
        }

        public string TabText
        {
            get => tabText ?? content.Text;
            set
            {
                tabText = value;
                Pane?.Caption?.Invalidate();
                DockPanel?.UpdateLayout();
            }
        }

        /// <summary>Shows the content in its DockPanel, or as a plain form when it has none.</summary>
        public void Show()
        {
            if (DockPanel == null)
            {
                content.Show();
            }
            else
            {
                Activate();
            }
        }

        /// <summary>Adds the content to the panel in its ShowHint state, then activates it.</summary>
        public void Show(DockPanel dockPanel)
        {
            if (DockPanel != dockPanel)
            {
                dockPanel.Add(content);
            }
            Activate();
        }

        public void Hide()
        {
            IsHidden = true;
            DockPanel?.UpdateLayout();
        }

        /// <summary>Brings the form's visibility in line with the hidden flag.</summary>
        public void SetVisible()
        {
            if (DockPanel != null)
            {
                content.Visible = !IsHidden;
            }
        }

        /// <summary>Un-hides the content; a document becomes the active document.</summary>
        public void Activate()
        {
            if (DockPanel == null)
            {
                content.Activate();
                return;
            }
            IsHidden = false;
            if (DockState == DockState.Document)
            {
                DockPanel.SetActiveDocument(content);
            }
            else
            {
                DockPanel.UpdateLayout();
            }
        }

        /// <summary>Closes the form; the panel drops the content when the form is disposed.</summary>
        public void Close() => content.Close();
    }
}
