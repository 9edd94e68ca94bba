namespace RdClient {
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using RdClient.RdTreeView;

    using WeifenLuo.WinFormsUI.Docking;

    partial class ConnectionPad: DockContent {
        private IContainer components;
        private ImageList imageList16;

        private RdView rdView;

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "For now")]
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConnectionPad));
            this.rdView = new RdView();
            this.imageList16 = new ImageList(this.components);
            this.SuspendLayout();
            // 
            // rdView
            // 
            this.rdView.AllowDrop = true;
            this.rdView.Cursor = Cursors.Default;
            this.rdView.Dock = DockStyle.Fill;
            this.rdView.DrawMode = TreeViewDrawMode.OwnerDrawText;
            this.rdView.ForeColor = Color.LightGray;
            this.rdView.FullRowSelect = true;
            this.rdView.HideSelection = false;
            this.rdView.ImageIndex = 0;
            this.rdView.ImageList = this.imageList16;
            this.rdView.Location = new Point(0, 2);
            this.rdView.Name = "rdView";
            this.rdView.SelectedImageIndex = 0;
            this.rdView.SelectedNode = null;
            this.rdView.ShowNodeToolTips = true;
            this.rdView.Size = new Size(184, 361);
            this.rdView.TabIndex = 0;
            this.rdView.ItemDrag += this.OnItemDrag;
            this.rdView.DragDrop += this.OnDragDrop;
            this.rdView.DragEnter += this.OnDragEnter;
            this.rdView.MouseHover += this.OnMouseHover;
            // 
            // imageList16
            // 
            this.imageList16.ImageStream = (ImageListStreamer)resources.GetObject("imageList16.ImageStream");
            this.imageList16.TransparentColor = Color.Transparent;
            this.imageList16.Images.SetKeyName(0, "Logo.ico");
            this.imageList16.Images.SetKeyName(1, "folder16.ico");
            this.imageList16.Images.SetKeyName(2, "monitor_offline16.ico");
            this.imageList16.Images.SetKeyName(3, "monitor_online16.ico");
            this.imageList16.Images.SetKeyName(4, "monitor_connected16.ico");
            this.imageList16.Images.SetKeyName(5, "monitor_disabled16.ico");
            // 
            // ConnectionPad
            // 
            this.AutoHidePortion = 200D;
            this.ClientSize = new Size(184, 365);
            this.CloseButtonVisible = false;
            this.Controls.Add(this.rdView);
            this.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.HideOnClose = true;
            this.Name = "ConnectionPad";
            this.Opacity = 0.5D;
            this.Padding = new Padding(0, 2, 0, 2);
            this.ShowHint = DockState.DockLeft;
            this.TabText = "Connections";
            this.Text = "Connections";
            this.ResumeLayout(false);

        }
    }
}
