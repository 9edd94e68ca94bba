using System.ComponentModel;
using System.Windows.Forms;

namespace RdClient
{
    partial class PropertiesPad
    {
        private IContainer components;
        private ListView listView;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem contextMenuPropertiesPadHelp;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesPad));
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuPropertiesPadHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.BackColor = System.Drawing.SystemColors.Window;
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listView.ContextMenuStrip = this.contextMenu;
            resources.ApplyResources(this.listView, "listView");
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.Name = "listView";
            this.listView.ShowItemToolTips = true;
            this.listView.TabStop = false;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.Resize += new System.EventHandler(this.OnListViewResize);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenuPropertiesPadHelp});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.ShowImageMargin = false;
            resources.ApplyResources(this.contextMenu, "contextMenu");
            // 
            // contextMenuPropertiesPadHelp
            // 
            this.contextMenuPropertiesPadHelp.Name = "contextMenuPropertiesPadHelp";
            resources.ApplyResources(this.contextMenuPropertiesPadHelp, "contextMenuPropertiesPadHelp");
            this.contextMenuPropertiesPadHelp.Click += new System.EventHandler(this.contextMenuPropertiesPadHelp_Click);
            // 
            // PropertiesPad
            // 
            this.AutoHidePortion = 250D;
            resources.ApplyResources(this, "$this");
            this.CloseButtonVisible = false;
            this.Controls.Add(this.listView);
            this.HideOnClose = true;
            this.Name = "PropertiesPad";
            this.Opacity = 0.5D;
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockRightAutoHide;
            this.TabText = "Properties";
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
