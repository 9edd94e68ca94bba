using System;
using System.Threading;
using System.Windows.Forms;
using global::Networking;

namespace RdClient.RdTreeView
{
    /// <summary>
    /// A node of the connections tree: the root, a folder or a remote desktop. Its image follows
    /// the image list of the connections pad.
    /// </summary>
    public sealed class RdNode : TreeNode, IDisposable
    {
        private const int ImageRoot = 0;
        private const int ImageFolder = 1;
        private const int ImageOffline = 2;
        private const int ImageOnline = 3;
        private const int ImageConnected = 4;
        private const int ImageDisabled = 5;

        private RdNodeCollection nodes;
        private HostManager hostManager;
        private ConnectionState connectionState = ConnectionState.Disconnected;
        private int index;
        private bool online;
        private int pinging;

        internal RdNode(NodeType type, bool expanded)
        {
            this.nodes = new RdNodeCollection(base.Nodes);
            this.NodeType = type;
            this.Name = this.Text = Properties.Strings.txtRoot;
            this.SetImage(ImageRoot);
            if (expanded) this.Expand();
        }

        internal RdNode(Folder folder) : this(NodeType.Folder, false)
        {
            this.Folder = folder;
            this.Name = this.Text = folder.Name;
            this.SetImage(ImageFolder);
        }

        internal RdNode(RemoteDesktop desktop) : this(NodeType.Desktop, false)
        {
            this.Desktop = desktop;
            this.Name = this.Text = desktop.Name;
            this.ToolTipText = desktop.Description;
            this.ShowState();
            if (!desktop.SuppressStatusCheck)
            {
                this.PingInBackground();
            }
        }

        internal NodeType NodeType { get; }

        internal Folder Folder { get; }

        internal RemoteDesktop Desktop { get; }

        internal IDesktopPad DesktopPad { get; set; }

        internal int DiscReasonCode { get; set; }

        internal int DesktopWidth { get; set; }

        internal int DesktopHeight { get; set; }

        internal int ColorDepth { get; set; }

        internal new RdNodeCollection Nodes
        {
            get { return this.nodes; }
        }

        internal new RdNode Parent
        {
            get { return (RdNode)base.Parent; }
        }

        /// <summary>
        /// The place among the siblings; a removed node keeps the place it had, as the moving and
        /// dragging code expects (Mono's TreeNode would give 0).
        /// </summary>
        internal new int Index
        {
            get { return base.Parent != null ? base.Index : this.index; }
        }

        internal new void Remove()
        {
            this.index = base.Index;
            base.Remove();
        }

        internal ConnectionState ConnectionState
        {
            get { return this.connectionState; }
            set
            {
                this.connectionState = value;
                this.ShowState();
            }
        }

        /// <summary>
        /// Whether the desktop's host answers a ping; a desktop without status check counts as
        /// online. The image follows the answer.
        /// </summary>
        internal bool Online
        {
            get
            {
                if (this.Desktop == null) return false;
                if (this.Desktop.SuppressStatusCheck) return true;
                this.online = NetworkManager.Ping(this.Desktop.Hostname);
                this.ShowState();
                return this.online;
            }
        }

        /// <summary>
        /// The last answer of the ping, for the UI thread: it does not wait for the host but asks
        /// it again in the background, and the image follows the new answer.
        /// </summary>
        internal bool LastOnline
        {
            get
            {
                if (this.Desktop == null) return false;
                if (this.Desktop.SuppressStatusCheck) return true;
                this.PingInBackground();
                return this.online;
            }
        }

        /// <summary>
        /// The Hyper-V manager of the desktop's virtual machine, made on first use; null when the
        /// desktop names no Hyper-V host.
        /// </summary>
        internal HostManager HostManager
        {
            get
            {
                if (this.hostManager == null && this.Desktop != null && !string.IsNullOrEmpty(this.Desktop.HyperV.Host.Name))
                {
                    this.hostManager = new HostManager(this.Desktop.Hostname, this.Desktop.HyperV);
                }
                return this.hostManager;
            }
        }

        /// <summary>
        /// Drops the host manager, so the next use builds it from the edited settings.
        /// </summary>
        internal void ResetHostManager()
        {
            if (this.hostManager != null) this.hostManager.Dispose();
            this.hostManager = null;
        }

        /// <summary>
        /// Releases the host manager only; the node stays usable in the tree.
        /// </summary>
        public void Dispose()
        {
            this.ResetHostManager();
        }

        /// <summary>
        /// Pings the host on a pool thread, one ping at a time; the answer is shown once the node
        /// is in a tree whose window exists.
        /// </summary>
        private void PingInBackground()
        {
            if (Interlocked.Exchange(ref this.pinging, 1) == 1) return;
            ThreadPool.QueueUserWorkItem(state =>
            {
                this.online = NetworkManager.Ping(this.Desktop.Hostname);
                this.pinging = 0;
                TreeView view = null;
                if (SpinWait.SpinUntil(() => (view = this.TreeView)?.IsHandleCreated == true, 10000))
                {
                    try
                    {
                        view.BeginInvoke((Action)this.ShowState);
                    }
                    catch (InvalidOperationException)
                    {
                        // The tree's window went away meanwhile: nothing to show.
                    }
                }
            });
        }

        /// <summary>
        /// A desktop's image: connected, status check disabled, online or offline.
        /// </summary>
        private void ShowState()
        {
            if (this.NodeType != NodeType.Desktop) return;
            this.SetImage(this.connectionState == ConnectionState.Connected ? ImageConnected
                : this.Desktop.SuppressStatusCheck ? ImageDisabled : this.online ? ImageOnline : ImageOffline);
        }

        private void SetImage(int index)
        {
            this.ImageIndex = this.SelectedImageIndex = index;
        }
    }
}
