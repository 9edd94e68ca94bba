/*
 * Hosts the dockable "Connections" panel, whose tree holds the root node, folder nodes under the
 * root, and remote-desktop nodes under those folders. ApplyRdView rebuilds the tree from
 * Setup.folders, and StoreRdView writes the tree's order and expansion state back into Setup.
 * AddNode, EditNode and RemoveNode change the live tree and drop any folder left empty. The
 * dragnode field links the three drag handlers: OnItemDrag sets it for the length of the drag, and
 * OnDragEnter and OnDragDrop read it to accept and place the node.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Media;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using CymeNixLib.Windows;

using RdClient.Properties;
using RdClient.RdTreeView;

using WeifenLuo.WinFormsUI.Docking;
#endregion

namespace RdClient {
    using Point = System.Drawing.Point;

    internal sealed partial class ConnectionPad : DockContent {
        #region Variables
        /// <summary>
        /// Set by OnItemDrag and read by OnDragDrop; null when no node of this tree is dragged.
        /// </summary>
        private RdNode dragnode;
        #endregion

        #region Properties
        internal RdView RdView {
            get {
                return rdView;
            }
        }

        internal RdNode SelectedNode {
            get {
                return rdView.SelectedNode;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent runs first because the icon and the language handler rely on the
        /// controls it creates; the pad then listens on the static MainForm.ChangeLanguage event.
        /// </summary>
        internal ConnectionPad() {
            InitializeComponent();

            Icon = Images.monitor_online16;
            MainForm.ChangeLanguage += OnChangeLanguage;
        }
        #endregion

        #region public Functions
        /// <summary>
        /// Takes the Folder of each top-level child of the root, in tree order; desktop nodes are
        /// reached only through those folders.
        /// </summary>
        internal List<Folder> Folders() {
            var result = new List<Folder>();

            foreach(RdNode child in rdView.RootNode.Nodes) {
                result.Add(child.Folder);
            }

            return result;
        }

        /// <summary>
        /// Builds the desktop node and a candidate folder node for selectfolder; if the root
        /// already has a folder under that key, the existing folder receives the desktop and the
        /// unused candidate is disposed in the finally block.
        /// </summary>
        internal void AddNode(RemoteDesktop desktop, string selectfolder) {
            var addnode = default(RdNode);
            var folderNode = default(RdNode);
            try {
                addnode = new RdNode(desktop);
                folderNode = new RdNode(new Folder(selectfolder, true));
                if(!rdView.RootNode.Nodes.ContainsKey(folderNode.Name)) {
                    rdView.RootNode.Nodes.Add(folderNode);
                    folderNode.Expand();
                }
                rdView.RootNode.Nodes[folderNode.Text].Nodes.Add(addnode);
                addnode.Text = addnode.Desktop.Name;
                // Clearing and then setting the selection leaves the new desktop selected.
                RdView.SelectedNode = null;
                RdView.SelectedNode = addnode;
                Log.Info(string.Format(CultureInfo.InvariantCulture, Strings.logAddConnection + Environment.NewLine + addnode.Desktop.Summary));
            } finally {
                // Only a node that did not enter the tree is disposed.
                if(addnode?.TreeView == null) {
                    addnode?.Dispose();
                }
                if(folderNode?.TreeView == null) {
                    folderNode?.Dispose();
                }
            }
        }

        /// <summary>
        /// When selectfolder equals the current folder's text, the desktop only gets re-added if it
        /// is missing there; otherwise it moves. For example, moving the only desktop of "A" to "B"
        /// removes folder "A" and creates "B" if needed.
        /// </summary>
        internal void EditNode(RdNode rdDesktop, RdNode rdFolder, string selectfolder) {
            var folderNode = default(RdNode);
            try {
                folderNode = new RdNode(new Folder(selectfolder, true));
                if(rdFolder.Text == selectfolder) {
                    // Expects a root child under the key selectfolder to exist already, since the
                    // indexer result is used directly.
                    if(!rdView.RootNode.Nodes[folderNode.Text].Nodes.Contains(rdDesktop)) {
                        rdView.RootNode.Nodes[folderNode.Text].Nodes.Add(rdDesktop);
                    }
                } else {
                    if(rdDesktop.Parent is { } parent) {
                        parent.Nodes.Remove(rdDesktop);
                        if(parent.Nodes.Count == 0) {
                            rdView.RootNode.Nodes.Remove(parent);
                        }
                    }
                    if(!rdView.RootNode.Nodes.ContainsKey(folderNode.Name)) {
                        rdView.RootNode.Nodes.Add(folderNode);
                        folderNode.Expand();
                    }

                    rdView.RootNode.Nodes[folderNode.Text].Nodes.Add(rdDesktop);
                }
                // Text and tooltip are refreshed from the edited desktop, and ResetHostManager
                // runs on the node after it is selected again.
                rdDesktop.Text = rdDesktop.Desktop.Name;
                rdDesktop.ToolTipText = rdDesktop.Desktop.Description;
                RdView.SelectedNode = null;
                RdView.SelectedNode = rdDesktop;
                RdView.SelectedNode.ResetHostManager();

                Log.Info(string.Format(CultureInfo.InvariantCulture, Strings.logEditConnection + Environment.NewLine + rdDesktop.Desktop.Summary));
            } finally {
                if(folderNode?.TreeView == null) {
                    folderNode?.Dispose();
                }
            }
        }

        /// <summary>
        /// Only desktop nodes are handled; a folder passed here is left alone. The parent is
        /// captured before Remove so it can be dropped once it is empty.
        /// </summary>
        internal void RemoveNode(RdNode node) {
            if(node.NodeType == NodeType.Desktop) {
                RdNode folderNode = node.Parent;
                node.Remove();
                node.Dispose();
                if(folderNode.Nodes.Count == 0) {
                    folderNode.Remove();
                }

                Log.Info(string.Format(CultureInfo.InvariantCulture, Strings.logRemoveConnection, node.Text));
            }
        }

        /// <summary>
        /// Clears the root and adds one branch per Folder, with one child per RemoteDesktop, in
        /// Setup order; saved expansion flags are reapplied and the root ends up selected.
        /// </summary>
        internal void ApplyRdView() {
            SuspendLayout();
            rdView.RootNode.Nodes.Clear();

            foreach(Folder folder in Setup.folders) {
                RdNode branch = new RdNode(folder);
                rdView.RootNode.Nodes.Add(branch);
                foreach(RemoteDesktop node in folder.Nodes) {
                    branch.Nodes.Add(new RdNode(node));
                }
                if(branch.Folder.Expanded) {
                    branch.Expand();
                }
            }
            if(Setup.rootExpanded) {
                rdView.RootNode.Expand();
            }
            rdView.SelectedNode = rdView.RootNode;
            ResumeLayout();
        }

        /// <summary>
        /// The inverse of ApplyRdView: Setup.folders and each Folder's Nodes list are rebuilt in
        /// the tree's current order, so a drag reorder survives a store and apply round trip.
        /// </summary>
        internal void StoreRdView() {
            SuspendLayout();
            Setup.folders.Clear();
            foreach(RdNode node in rdView.RootNode.Nodes) {
                Folder folder = node.Folder;
                Setup.folders.Add(folder);
                folder.Expanded = node.IsExpanded;
                folder.Nodes.Clear();
                foreach(RdNode rdNode in node.Nodes) {
                    folder.Nodes.Add(rdNode.Desktop);
                }
            }
            Setup.rootExpanded = rdView.RootNode.IsExpanded;
            ResumeLayout();
        }
        #endregion

        #region event Handling
        /// <summary>
        /// DoDragDrop blocks until the drop finishes or is cancelled, so dragnode is set for the
        /// whole operation and cleared afterward; the drop handler uses this field rather than the
        /// string data.
        /// </summary>
        private void OnItemDrag(object sender, ItemDragEventArgs e) {
            dragnode = (RdNode)e.Item;
            _ = DoDragDrop(dragnode.ToString(), DragDropEffects.Move);
            dragnode = null;
        }

        /// <summary>
        /// Screen coordinates from the event are mapped into the tree; a drop over empty space
        /// falls back to the last child of the first top-level node.
        /// </summary>
        private void OnDragDrop(object sender, DragEventArgs e) {
            // Determine what node is under our mouse
            Point point = new Point(e.X, e.Y);
            point = RdView.PointToClient(point);

            RdNode rdNode = RdView.GetNodeAt(point);
            if(rdNode == null) {
                rdNode = (RdNode)RdView.Nodes[0].LastNode;
            }

            // Levels: 0 is the root, 1 a folder, 2 a desktop. Dropping onto the dragged node
            // itself or onto the root, or dragging the root, is refused with a beep.
            RdNode parentNode = dragnode.Parent;
            RdNode rdDestination = rdNode;

            // Reject invalid drop targets
            if(rdDestination == null || rdDestination == dragnode || parentNode == null || dragnode.Level == 0 || rdDestination.Level < 1) {
                SystemSounds.Beep.Play();
                return;
            }

            // Check if both nodes are folders (level 1)
            if(dragnode.Level == 1) {
                if(rdDestination.Level == 1) {
                    parentNode.Nodes.Remove(dragnode);

                    // The new index is the destination node index
                    if(dragnode.Index > rdDestination.Index) {
                        // The insert position depends on comparing the dragged folder's Index with
                        // the destination's.
                        _ = parentNode.Nodes.Insert(rdDestination.Index, dragnode);
                    } else {
                        _ = parentNode.Nodes.Insert(rdDestination.Index + 1, dragnode);
                    }
                } else if(rdDestination.Level == 2) {
                    // A folder dropped on a desktop only beeps; the tree is unchanged.
                    SystemSounds.Beep.Play();
                }
            } else {
                // Remove the node from the parent
                dragnode.Remove();
                // A folder emptied by the drag is removed, matching RemoveNode and EditNode, unless
                // it is where the node is dropped.
                if(parentNode.Nodes.Count == 0 && parentNode != rdDestination) {
                    parentNode.Parent.Nodes.Remove(parentNode);
                }

                // Add the node to the new parent
                if(rdDestination.Level == 1) {
                    // Dropped on a folder, the desktop is appended at the end of it.
                    _ = rdDestination.Nodes.Add(dragnode);
                } else if(rdDestination.Level == 2) {
                    // Re-assign the index (the one where we dropped the item)
                    rdDestination = rdDestination.Parent;
                    // Dropped on a desktop, it goes into that desktop's folder, next to the
                    // target, using the target's index.
                    if(parentNode == rdDestination && dragnode.Index > rdNode.Index) {
                        _ = rdDestination.Nodes.Insert(rdNode.Index, dragnode);
                    } else {
                        _ = rdDestination.Nodes.Insert(rdNode.Index + 1, dragnode);
                    }
                }
            }

            // Make sure the node stays selected
            RdView.SelectedNode = dragnode;
        }

        private void OnDragEnter(object sender, DragEventArgs e) {
            // Only a node of this tree is accepted; OnDragDrop decides whether the target is valid.
            e.Effect = dragnode != null ? DragDropEffects.Move : DragDropEffects.None;
        }

        /// <summary>
        /// Sets the UI culture from settings first so that the Strings lookups below resolve in the
        /// new language; each text is applied only if its resource is non-null.
        /// </summary>
        private void OnChangeLanguage() {
            Thread.CurrentThread.CurrentUICulture = Setup.AppSettings.Culture;
            SuspendLayout();

            string txt = Strings.srvPadCaption;
            if(txt != default) {
                TabText = txt;
            }

            txt = Strings.txtRoot;
            if(txt != default) {
                RdView.RootNode.Text = txt;
            }

            txt = Strings.AutoHide;
            if(txt != default) {
                foreach(Control control in DockHandler.Pane.Controls) {
                    // The exact type check skips subclasses of CurrentDockPaneCaption; only those
                    // captions get the new auto-hide tooltip.
                    if(control.GetType() == typeof(CurrentDockPaneCaption)) {
                        CurrentDockPaneCaption currentCaption = (CurrentDockPaneCaption)control;
                        currentCaption.ButtonAutoHideToolTipText = txt;
                    }
                }
            }

            ResumeLayout();
        }

        /// <summary>
        /// Hovering focuses the pad when it lacks focus, so no click is needed.
        /// </summary>
        private void OnMouseHover(object sender, EventArgs e) {
            if(!Focused) {
                _ = Focus();
            }
        }
        #endregion

        #region Theming
        /// <summary>
        /// Win32 SetWindowTheme from uxtheme, taking a window handle and two Unicode strings and
        /// returning an HRESULT.
        /// </summary>
        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);
        #endregion
    }
}
