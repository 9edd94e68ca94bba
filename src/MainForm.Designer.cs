namespace RdClient
{
  partial class MainForm
  {
    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      WeifenLuo.WinFormsUI.Docking.DockPanelSkin dockPanelSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPanelSkin();
      WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin autoHideStripSkin1 = new WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin();
      WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
      WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient1 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
      WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin dockPaneStripSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin();
      WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient dockPaneStripGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient();
      WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient2 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
      WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient2 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
      WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient3 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
      WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient();
      WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient4 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
      WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient5 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
      WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient3 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
      WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient6 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
      WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient7 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
      this.menuStrip = new System.Windows.Forms.MenuStrip();
      this.menuStripFile = new System.Windows.Forms.ToolStripMenuItem();
      this.menuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
      this.menuFileSave = new System.Windows.Forms.ToolStripMenuItem();
      this.menuFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
      this.menuFileRefresh = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
      this.menuFileOptions = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItem4 = new System.Windows.Forms.ToolStripSeparator();
      this.menuFileExit = new System.Windows.Forms.ToolStripMenuItem();
      this.menuStripConnection = new System.Windows.Forms.ToolStripMenuItem();
      this.menuStripView = new System.Windows.Forms.ToolStripMenuItem();
      this.menuViewShowMenuStrip = new System.Windows.Forms.ToolStripMenuItem();
      this.menuViewShowToolStrip = new System.Windows.Forms.ToolStripMenuItem();
      this.menuViewShowStatusStrip = new System.Windows.Forms.ToolStripMenuItem();
      this.menuViewShowRightPads = new System.Windows.Forms.ToolStripMenuItem();
      this.menuStripLang = new System.Windows.Forms.ToolStripMenuItem();
      this.menuLangEN = new System.Windows.Forms.ToolStripMenuItem();
      this.menuLangDE = new System.Windows.Forms.ToolStripMenuItem();
      this.menuStripHelp = new System.Windows.Forms.ToolStripMenuItem();
      this.menuHelpManual = new System.Windows.Forms.ToolStripMenuItem();
      this.menuHelpSupportTool = new System.Windows.Forms.ToolStripMenuItem();
      this.menuHelpHomepage = new System.Windows.Forms.ToolStripMenuItem();
      this.menuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
      this.menuHelpRegistration = new System.Windows.Forms.ToolStripMenuItem();
      this.contextServer = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.menuConnectionConnect = new System.Windows.Forms.ToolStripMenuItem();
      this.menuConnectionDisconnect = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
      this.menuStripHostManager = new System.Windows.Forms.ToolStripMenuItem();
      this.menuHostManagerStartup = new System.Windows.Forms.ToolStripMenuItem();
      this.menuHostManagerReboot = new System.Windows.Forms.ToolStripMenuItem();
      this.menuHostManagerLogoff = new System.Windows.Forms.ToolStripMenuItem();
      this.menuHostManagerHibernate = new System.Windows.Forms.ToolStripMenuItem();
      this.menuHostManagerShutdown = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
      this.menuStripHyperVSnapshot = new System.Windows.Forms.ToolStripMenuItem();
      this.menuHyperVSnapshotCreate = new System.Windows.Forms.ToolStripMenuItem();
      this.menuHyperVSnapshotApply = new System.Windows.Forms.ToolStripMenuItem();
      this.menuHyperVSnapshotDelete = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
      this.menuConnectionAdd = new System.Windows.Forms.ToolStripMenuItem();
      this.menuConnectionCopy = new System.Windows.Forms.ToolStripMenuItem();
      this.menuConnectionRemove = new System.Windows.Forms.ToolStripMenuItem();
      this.menuConnectionEdit = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
      this.menuConnectionMoveUp = new System.Windows.Forms.ToolStripMenuItem();
      this.menuConnectionMoveDown = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
      this.menuConnectionHelp = new System.Windows.Forms.ToolStripMenuItem();
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.statusIcon = new System.Windows.Forms.ToolStripStatusLabel();
      this.statusMessage = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.toolStripOpen = new System.Windows.Forms.ToolStripButton();
      this.toolStripSave = new System.Windows.Forms.ToolStripButton();
      this.toolStripRefresh = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripConnectRDP = new System.Windows.Forms.ToolStripButton();
      this.toolStripConnectHyperV = new System.Windows.Forms.ToolStripButton();
      this.toolStripConnectVNC = new System.Windows.Forms.ToolStripButton();
      this.toolStripDisconnect = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripAdd = new System.Windows.Forms.ToolStripButton();
      this.toolStripCopy = new System.Windows.Forms.ToolStripButton();
      this.toolStripRemove = new System.Windows.Forms.ToolStripButton();
      this.toolStripEdit = new System.Windows.Forms.ToolStripButton();
      this.toolStripMoveUp = new System.Windows.Forms.ToolStripButton();
      this.toolStripMoveDown = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripConnectionName = new System.Windows.Forms.ToolStripLabel();
      this.toolStripOptions = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripCtrlAltDel = new System.Windows.Forms.ToolStripButton();
      this.toolStripScreenshot = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripFlushDns = new System.Windows.Forms.ToolStripButton();
      this.dockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
      this.menuStrip.SuspendLayout();
      this.contextServer.SuspendLayout();
      this.statusStrip.SuspendLayout();
      this.toolStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // menuStrip
      // 
      this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuStripFile,
            this.menuStripConnection,
            this.menuStripView,
            this.menuStripLang,
            this.menuStripHelp});
      this.menuStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
      resources.ApplyResources(this.menuStrip, "menuStrip");
      this.menuStrip.MdiWindowListItem = this.menuStripView;
      this.menuStrip.Name = "menuStrip";
      // 
      // menuStripFile
      // 
      this.menuStripFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFileOpen,
            this.menuFileSave,
            this.menuFileSaveAs,
            this.menuFileRefresh,
            this.toolStripSeparator9,
            this.menuFileOptions,
            this.menuItem4,
            this.menuFileExit});
      resources.ApplyResources(this.menuStripFile, "menuStripFile");
      this.menuStripFile.Name = "menuStripFile";
      // 
      // menuFileOpen
      // 
      this.menuFileOpen.Image = global::RdClient.Properties.Images.file_open;
      resources.ApplyResources(this.menuFileOpen, "menuFileOpen");
      this.menuFileOpen.Name = "menuFileOpen";
      this.menuFileOpen.Click += new System.EventHandler(this.menuFileOpen_Click);
      // 
      // menuFileSave
      // 
      this.menuFileSave.Image = global::RdClient.Properties.Images.file_save;
      resources.ApplyResources(this.menuFileSave, "menuFileSave");
      this.menuFileSave.Name = "menuFileSave";
      this.menuFileSave.Click += new System.EventHandler(this.menuFileSave_Click);
      // 
      // menuFileSaveAs
      // 
      resources.ApplyResources(this.menuFileSaveAs, "menuFileSaveAs");
      this.menuFileSaveAs.Name = "menuFileSaveAs";
      this.menuFileSaveAs.Click += new System.EventHandler(this.menuFileSaveAs_Click);
      // 
      // menuFileRefresh
      // 
      this.menuFileRefresh.Image = global::RdClient.Properties.Images.file_refresh;
      resources.ApplyResources(this.menuFileRefresh, "menuFileRefresh");
      this.menuFileRefresh.Name = "menuFileRefresh";
      this.menuFileRefresh.Click += new System.EventHandler(this.menuFileRefresh_Click);
      // 
      // toolStripSeparator9
      // 
      this.toolStripSeparator9.Name = "toolStripSeparator9";
      resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
      // 
      // menuFileOptions
      // 
      this.menuFileOptions.Image = global::RdClient.Properties.Images.options;
      this.menuFileOptions.Name = "menuFileOptions";
      resources.ApplyResources(this.menuFileOptions, "menuFileOptions");
      this.menuFileOptions.Click += new System.EventHandler(this.menuFileOptions_Click);
      // 
      // menuItem4
      // 
      this.menuItem4.Name = "menuItem4";
      resources.ApplyResources(this.menuItem4, "menuItem4");
      // 
      // menuFileExit
      // 
      this.menuFileExit.Image = global::RdClient.Properties.Images.file_exit;
      resources.ApplyResources(this.menuFileExit, "menuFileExit");
      this.menuFileExit.Name = "menuFileExit";
      this.menuFileExit.Click += new System.EventHandler(this.menuFileExit_Click);
      // 
      // menuStripConnection
      // 
      resources.ApplyResources(this.menuStripConnection, "menuStripConnection");
      this.menuStripConnection.MergeIndex = 1;
      this.menuStripConnection.Name = "menuStripConnection";
      // 
      // menuStripView
      // 
      this.menuStripView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuViewShowMenuStrip,
            this.menuViewShowToolStrip,
            this.menuViewShowStatusStrip,
            this.menuViewShowRightPads});
      resources.ApplyResources(this.menuStripView, "menuStripView");
      this.menuStripView.MergeIndex = 2;
      this.menuStripView.Name = "menuStripView";
      // 
      // menuViewShowMenuStrip
      // 
      this.menuViewShowMenuStrip.Checked = true;
      this.menuViewShowMenuStrip.CheckState = System.Windows.Forms.CheckState.Checked;
      this.menuViewShowMenuStrip.Name = "menuViewShowMenuStrip";
      resources.ApplyResources(this.menuViewShowMenuStrip, "menuViewShowMenuStrip");
      this.menuViewShowMenuStrip.Click += new System.EventHandler(this.menuViewShowMenuStrip_Click);
      // 
      // menuViewShowToolStrip
      // 
      this.menuViewShowToolStrip.Checked = true;
      this.menuViewShowToolStrip.CheckState = System.Windows.Forms.CheckState.Checked;
      this.menuViewShowToolStrip.Name = "menuViewShowToolStrip";
      resources.ApplyResources(this.menuViewShowToolStrip, "menuViewShowToolStrip");
      this.menuViewShowToolStrip.Click += new System.EventHandler(this.menuViewShowToolStrip_Click);
      // 
      // menuViewShowStatusStrip
      // 
      this.menuViewShowStatusStrip.Checked = true;
      this.menuViewShowStatusStrip.CheckState = System.Windows.Forms.CheckState.Checked;
      this.menuViewShowStatusStrip.Name = "menuViewShowStatusStrip";
      resources.ApplyResources(this.menuViewShowStatusStrip, "menuViewShowStatusStrip");
      this.menuViewShowStatusStrip.Click += new System.EventHandler(this.menuViewShowStatusStrip_Click);
      // 
      // menuViewShowRightPads
      // 
      this.menuViewShowRightPads.Checked = true;
      this.menuViewShowRightPads.CheckState = System.Windows.Forms.CheckState.Checked;
      this.menuViewShowRightPads.Name = "menuViewShowRightPads";
      resources.ApplyResources(this.menuViewShowRightPads, "menuViewShowRightPads");
      this.menuViewShowRightPads.Click += new System.EventHandler(this.menuViewShowRightPads_Click);
      // 
      // menuStripLang
      // 
      this.menuStripLang.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuLangEN,
            this.menuLangDE});
      this.menuStripLang.Name = "menuStripLang";
      resources.ApplyResources(this.menuStripLang, "menuStripLang");
      // 
      // menuLangEN
      // 
      resources.ApplyResources(this.menuLangEN, "menuLangEN");
      this.menuLangEN.Name = "menuLangEN";
      this.menuLangEN.Tag = "en";
      this.menuLangEN.Click += new System.EventHandler(this.menuLangEN_Click);
      // 
      // menuLangDE
      // 
      resources.ApplyResources(this.menuLangDE, "menuLangDE");
      this.menuLangDE.Name = "menuLangDE";
      this.menuLangDE.Tag = "de";
      this.menuLangDE.Click += new System.EventHandler(this.menuLangDE_Click);
      // 
      // menuStripHelp
      // 
      this.menuStripHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuHelpManual,
            this.menuHelpSupportTool,
            this.menuHelpHomepage,
            this.menuHelpAbout,
            this.toolStripSeparator10,
            this.menuHelpRegistration});
      resources.ApplyResources(this.menuStripHelp, "menuStripHelp");
      this.menuStripHelp.MergeIndex = 3;
      this.menuStripHelp.Name = "menuStripHelp";
      // 
      // menuHelpManual
      // 
      this.menuHelpManual.Image = global::RdClient.Properties.Images.manual;
      this.menuHelpManual.Name = "menuHelpManual";
      resources.ApplyResources(this.menuHelpManual, "menuHelpManual");
      this.menuHelpManual.Click += new System.EventHandler(this.menuHelpManual_Click);
      // 
      // menuHelpSupportTool
      // 
      this.menuHelpSupportTool.Image = global::RdClient.Properties.Images.supporttool;
      this.menuHelpSupportTool.Name = "menuHelpSupportTool";
      resources.ApplyResources(this.menuHelpSupportTool, "menuHelpSupportTool");
      this.menuHelpSupportTool.Click += new System.EventHandler(this.menuHelpSupportTool_Click);
      // 
      // menuHelpHomepage
      // 
      this.menuHelpHomepage.Image = global::RdClient.Properties.Images.homepage;
      this.menuHelpHomepage.Name = "menuHelpHomepage";
      resources.ApplyResources(this.menuHelpHomepage, "menuHelpHomepage");
      this.menuHelpHomepage.Click += new System.EventHandler(this.menuHelpHomepage_Click);
      // 
      // menuHelpAbout
      // 
      this.menuHelpAbout.Image = global::RdClient.Properties.Images.info;
      resources.ApplyResources(this.menuHelpAbout, "menuHelpAbout");
      this.menuHelpAbout.Name = "menuHelpAbout";
      this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
      // 
      // toolStripSeparator10
      // 
      this.toolStripSeparator10.Name = "toolStripSeparator10";
      resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
      // 
      // menuHelpRegistration
      // 
      this.menuHelpRegistration.Image = global::RdClient.Properties.Images.Registration16;
      this.menuHelpRegistration.Name = "menuHelpRegistration";
      resources.ApplyResources(this.menuHelpRegistration, "menuHelpRegistration");
      this.menuHelpRegistration.Click += new System.EventHandler(this.menuHelpRegistration_Click);
      // 
      // contextServer
      // 
      this.contextServer.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuConnectionConnect,
            this.menuConnectionDisconnect,
            this.toolStripSeparator5,
            this.menuStripHostManager,
            this.toolStripSeparator12,
            this.menuStripHyperVSnapshot,
            this.toolStripSeparator6,
            this.menuConnectionAdd,
            this.menuConnectionCopy,
            this.menuConnectionRemove,
            this.menuConnectionEdit,
            this.toolStripSeparator7,
            this.menuConnectionMoveUp,
            this.menuConnectionMoveDown,
            this.toolStripSeparator11,
            this.menuConnectionHelp});
      this.contextServer.Name = "serverMenuStrip";
      resources.ApplyResources(this.contextServer, "contextServer");
      // 
      // menuConnectionConnect
      // 
      resources.ApplyResources(this.menuConnectionConnect, "menuConnectionConnect");
      this.menuConnectionConnect.Image = global::RdClient.Properties.Images.server_connect;
      this.menuConnectionConnect.Name = "menuConnectionConnect";
      this.menuConnectionConnect.Click += new System.EventHandler(this.menuConnectionConnect_Click);
      // 
      // menuConnectionDisconnect
      // 
      resources.ApplyResources(this.menuConnectionDisconnect, "menuConnectionDisconnect");
      this.menuConnectionDisconnect.Image = global::RdClient.Properties.Images.server_disconnect;
      this.menuConnectionDisconnect.Name = "menuConnectionDisconnect";
      this.menuConnectionDisconnect.Click += new System.EventHandler(this.menuConnectionDisconnect_Click);
      // 
      // toolStripSeparator5
      // 
      this.toolStripSeparator5.Name = "toolStripSeparator5";
      resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
      // 
      // menuStripHostManager
      // 
      this.menuStripHostManager.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuHostManagerStartup,
            this.menuHostManagerReboot,
            this.menuHostManagerLogoff,
            this.menuHostManagerHibernate,
            this.menuHostManagerShutdown});
      resources.ApplyResources(this.menuStripHostManager, "menuStripHostManager");
      this.menuStripHostManager.Name = "menuStripHostManager";
      // 
      // menuHostManagerStartup
      // 
      this.menuHostManagerStartup.Image = global::RdClient.Properties.Images.host_startup;
      resources.ApplyResources(this.menuHostManagerStartup, "menuHostManagerStartup");
      this.menuHostManagerStartup.Name = "menuHostManagerStartup";
      this.menuHostManagerStartup.Click += new System.EventHandler(this.menuHostManagerStartup_Click);
      // 
      // menuHostManagerReboot
      // 
      this.menuHostManagerReboot.Image = global::RdClient.Properties.Images.host_reboot;
      resources.ApplyResources(this.menuHostManagerReboot, "menuHostManagerReboot");
      this.menuHostManagerReboot.Name = "menuHostManagerReboot";
      this.menuHostManagerReboot.Click += new System.EventHandler(this.menuHostManagerReboot_Click);
      // 
      // menuHostManagerLogoff
      // 
      this.menuHostManagerLogoff.Image = global::RdClient.Properties.Images.host_logoff;
      resources.ApplyResources(this.menuHostManagerLogoff, "menuHostManagerLogoff");
      this.menuHostManagerLogoff.Name = "menuHostManagerLogoff";
      this.menuHostManagerLogoff.Click += new System.EventHandler(this.menuHostManagerLogoff_Click);
      // 
      // menuHostManagerHibernate
      // 
      this.menuHostManagerHibernate.Image = global::RdClient.Properties.Images.host_hibernate;
      this.menuHostManagerHibernate.Name = "menuHostManagerHibernate";
      resources.ApplyResources(this.menuHostManagerHibernate, "menuHostManagerHibernate");
      this.menuHostManagerHibernate.Click += new System.EventHandler(this.menuHostManagerHibernate_Click);
      // 
      // menuHostManagerShutdown
      // 
      this.menuHostManagerShutdown.Image = global::RdClient.Properties.Images.host_shutdown;
      resources.ApplyResources(this.menuHostManagerShutdown, "menuHostManagerShutdown");
      this.menuHostManagerShutdown.Name = "menuHostManagerShutdown";
      this.menuHostManagerShutdown.Click += new System.EventHandler(this.menuHostManagerShutdown_Click);
      // 
      // toolStripSeparator12
      // 
      this.toolStripSeparator12.Name = "toolStripSeparator12";
      resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
      // 
      // menuStripHyperVSnapshot
      // 
      this.menuStripHyperVSnapshot.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuHyperVSnapshotCreate,
            this.menuHyperVSnapshotApply,
            this.menuHyperVSnapshotDelete});
      this.menuStripHyperVSnapshot.Name = "menuStripHyperVSnapshot";
      resources.ApplyResources(this.menuStripHyperVSnapshot, "menuStripHyperVSnapshot");
      // 
      // menuHyperVSnapshotCreate
      // 
      resources.ApplyResources(this.menuHyperVSnapshotCreate, "menuHyperVSnapshotCreate");
      this.menuHyperVSnapshotCreate.Name = "menuHyperVSnapshotCreate";
      this.menuHyperVSnapshotCreate.Click += new System.EventHandler(this.menuHyperVSnapshotCreate_Click);
      // 
      // menuHyperVSnapshotApply
      // 
      resources.ApplyResources(this.menuHyperVSnapshotApply, "menuHyperVSnapshotApply");
      this.menuHyperVSnapshotApply.Name = "menuHyperVSnapshotApply";
      this.menuHyperVSnapshotApply.Click += new System.EventHandler(this.menuHyperVSnapshotApply_Click);
      // 
      // menuHyperVSnapshotDelete
      // 
      resources.ApplyResources(this.menuHyperVSnapshotDelete, "menuHyperVSnapshotDelete");
      this.menuHyperVSnapshotDelete.Name = "menuHyperVSnapshotDelete";
      this.menuHyperVSnapshotDelete.Click += new System.EventHandler(this.menuHyperVSnapshotDelete_Click);
      // 
      // toolStripSeparator6
      // 
      this.toolStripSeparator6.Name = "toolStripSeparator6";
      resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
      // 
      // menuConnectionAdd
      // 
      this.menuConnectionAdd.Image = global::RdClient.Properties.Images.server_add;
      resources.ApplyResources(this.menuConnectionAdd, "menuConnectionAdd");
      this.menuConnectionAdd.Name = "menuConnectionAdd";
      this.menuConnectionAdd.Click += new System.EventHandler(this.menuConnectionAdd_Click);
      // 
      // menuConnectionCopy
      // 
      resources.ApplyResources(this.menuConnectionCopy, "menuConnectionCopy");
      this.menuConnectionCopy.Image = global::RdClient.Properties.Images.server_copy;
      this.menuConnectionCopy.Name = "menuConnectionCopy";
      this.menuConnectionCopy.Click += new System.EventHandler(this.menuConnectionCopy_Click);
      // 
      // menuConnectionRemove
      // 
      resources.ApplyResources(this.menuConnectionRemove, "menuConnectionRemove");
      this.menuConnectionRemove.Image = global::RdClient.Properties.Images.server_remove;
      this.menuConnectionRemove.Name = "menuConnectionRemove";
      this.menuConnectionRemove.Click += new System.EventHandler(this.menuConnectionRemove_Click);
      // 
      // menuConnectionEdit
      // 
      resources.ApplyResources(this.menuConnectionEdit, "menuConnectionEdit");
      this.menuConnectionEdit.Image = global::RdClient.Properties.Images.server_edit;
      this.menuConnectionEdit.Name = "menuConnectionEdit";
      this.menuConnectionEdit.Click += new System.EventHandler(this.menuConnectionEdit_Click);
      // 
      // toolStripSeparator7
      // 
      this.toolStripSeparator7.Name = "toolStripSeparator7";
      resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
      // 
      // menuConnectionMoveUp
      // 
      resources.ApplyResources(this.menuConnectionMoveUp, "menuConnectionMoveUp");
      this.menuConnectionMoveUp.Image = global::RdClient.Properties.Images.server_move_up;
      this.menuConnectionMoveUp.Name = "menuConnectionMoveUp";
      this.menuConnectionMoveUp.Click += new System.EventHandler(this.menuConnectionMoveUp_Click);
      // 
      // menuConnectionMoveDown
      // 
      resources.ApplyResources(this.menuConnectionMoveDown, "menuConnectionMoveDown");
      this.menuConnectionMoveDown.Image = global::RdClient.Properties.Images.server_move_down;
      this.menuConnectionMoveDown.Name = "menuConnectionMoveDown";
      this.menuConnectionMoveDown.Click += new System.EventHandler(this.menuConnectionMoveDown_Click);
      // 
      // toolStripSeparator11
      // 
      this.toolStripSeparator11.Name = "toolStripSeparator11";
      resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
      // 
      // menuConnectionHelp
      // 
      this.menuConnectionHelp.Image = global::RdClient.Properties.Images.manual;
      this.menuConnectionHelp.Name = "menuConnectionHelp";
      resources.ApplyResources(this.menuConnectionHelp, "menuConnectionHelp");
      this.menuConnectionHelp.Click += new System.EventHandler(this.menuConnectionHelp_Click);
      // 
      // statusStrip
      // 
      this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusIcon,
            this.statusMessage});
      resources.ApplyResources(this.statusStrip, "statusStrip");
      this.statusStrip.Name = "statusStrip";
      // 
      // statusIcon
      // 
      resources.ApplyResources(this.statusIcon, "statusIcon");
      this.statusIcon.Margin = new System.Windows.Forms.Padding(3, 3, 0, 2);
      this.statusIcon.Name = "statusIcon";
      // 
      // statusMessage
      // 
      resources.ApplyResources(this.statusMessage, "statusMessage");
      this.statusMessage.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);
      this.statusMessage.Name = "statusMessage";
      this.statusMessage.Spring = true;
      // 
      // toolStrip
      // 
      this.toolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripOpen,
            this.toolStripSave,
            this.toolStripRefresh,
            this.toolStripSeparator2,
            this.toolStripConnectRDP,
            this.toolStripConnectHyperV,
            this.toolStripConnectVNC,
            this.toolStripDisconnect,
            this.toolStripSeparator8,
            this.toolStripAdd,
            this.toolStripCopy,
            this.toolStripRemove,
            this.toolStripEdit,
            this.toolStripMoveUp,
            this.toolStripMoveDown,
            this.toolStripSeparator3,
            this.toolStripConnectionName,
            this.toolStripOptions,
            this.toolStripSeparator4,
            this.toolStripCtrlAltDel,
            this.toolStripScreenshot,
            this.toolStripSeparator1,
            this.toolStripFlushDns});
      this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
      resources.ApplyResources(this.toolStrip, "toolStrip");
      this.toolStrip.Name = "toolStrip";
      // 
      // toolStripOpen
      // 
      this.toolStripOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripOpen.Image = global::RdClient.Properties.Images.file_open;
      resources.ApplyResources(this.toolStripOpen, "toolStripOpen");
      this.toolStripOpen.Name = "toolStripOpen";
      this.toolStripOpen.Click += new System.EventHandler(this.menuFileOpen_Click);
      // 
      // toolStripSave
      // 
      this.toolStripSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripSave.Image = global::RdClient.Properties.Images.file_save;
      resources.ApplyResources(this.toolStripSave, "toolStripSave");
      this.toolStripSave.Name = "toolStripSave";
      this.toolStripSave.Click += new System.EventHandler(this.menuFileSave_Click);
      // 
      // toolStripRefresh
      // 
      this.toolStripRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripRefresh.Image = global::RdClient.Properties.Images.file_refresh;
      resources.ApplyResources(this.toolStripRefresh, "toolStripRefresh");
      this.toolStripRefresh.Name = "toolStripRefresh";
      this.toolStripRefresh.Click += new System.EventHandler(this.menuFileRefresh_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      // 
      // toolStripConnectRDP
      // 
      this.toolStripConnectRDP.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripConnectRDP, "toolStripConnectRDP");
      this.toolStripConnectRDP.Image = global::RdClient.Properties.Images.server_connect_rdp;
      this.toolStripConnectRDP.Name = "toolStripConnectRDP";
      this.toolStripConnectRDP.Click += new System.EventHandler(this.menuConnectionConnectRDP_Click);
      // 
      // toolStripConnectHyperV
      // 
      this.toolStripConnectHyperV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripConnectHyperV, "toolStripConnectHyperV");
      this.toolStripConnectHyperV.Image = global::RdClient.Properties.Images.server_connect_hyperv;
      this.toolStripConnectHyperV.Name = "toolStripConnectHyperV";
      this.toolStripConnectHyperV.Click += new System.EventHandler(this.menuConnectionConnectHyperV_Click);
      // 
      // toolStripConnectVNC
      // 
      this.toolStripConnectVNC.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripConnectVNC, "toolStripConnectVNC");
      this.toolStripConnectVNC.Image = global::RdClient.Properties.Images.server_connect_vnc;
      this.toolStripConnectVNC.Name = "toolStripConnectVNC";
      this.toolStripConnectVNC.Click += new System.EventHandler(this.menuConnectionConnectVNC_Click);
      // 
      // toolStripDisconnect
      // 
      this.toolStripDisconnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripDisconnect, "toolStripDisconnect");
      this.toolStripDisconnect.Image = global::RdClient.Properties.Images.server_disconnect;
      this.toolStripDisconnect.Name = "toolStripDisconnect";
      this.toolStripDisconnect.Click += new System.EventHandler(this.menuConnectionDisconnect_Click);
      // 
      // toolStripSeparator8
      // 
      this.toolStripSeparator8.Name = "toolStripSeparator8";
      resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
      // 
      // toolStripAdd
      // 
      this.toolStripAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripAdd.Image = global::RdClient.Properties.Images.server_add;
      resources.ApplyResources(this.toolStripAdd, "toolStripAdd");
      this.toolStripAdd.Name = "toolStripAdd";
      this.toolStripAdd.Click += new System.EventHandler(this.menuConnectionAdd_Click);
      // 
      // toolStripCopy
      // 
      this.toolStripCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripCopy, "toolStripCopy");
      this.toolStripCopy.Image = global::RdClient.Properties.Images.server_copy;
      this.toolStripCopy.Name = "toolStripCopy";
      this.toolStripCopy.Click += new System.EventHandler(this.menuConnectionCopy_Click);
      // 
      // toolStripRemove
      // 
      this.toolStripRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripRemove, "toolStripRemove");
      this.toolStripRemove.Image = global::RdClient.Properties.Images.server_remove;
      this.toolStripRemove.Name = "toolStripRemove";
      this.toolStripRemove.Click += new System.EventHandler(this.menuConnectionRemove_Click);
      // 
      // toolStripEdit
      // 
      this.toolStripEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripEdit, "toolStripEdit");
      this.toolStripEdit.Image = global::RdClient.Properties.Images.server_edit;
      this.toolStripEdit.Name = "toolStripEdit";
      this.toolStripEdit.Click += new System.EventHandler(this.menuConnectionEdit_Click);
      // 
      // toolStripMoveUp
      // 
      this.toolStripMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripMoveUp, "toolStripMoveUp");
      this.toolStripMoveUp.Image = global::RdClient.Properties.Images.server_move_up;
      this.toolStripMoveUp.Name = "toolStripMoveUp";
      this.toolStripMoveUp.Click += new System.EventHandler(this.menuConnectionMoveUp_Click);
      // 
      // toolStripMoveDown
      // 
      this.toolStripMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripMoveDown, "toolStripMoveDown");
      this.toolStripMoveDown.Image = global::RdClient.Properties.Images.server_move_down;
      this.toolStripMoveDown.Name = "toolStripMoveDown";
      this.toolStripMoveDown.Click += new System.EventHandler(this.menuConnectionMoveDown_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
      // 
      // toolStripConnectionName
      // 
      this.toolStripConnectionName.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripConnectionName.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.toolStripConnectionName.Name = "toolStripConnectionName";
      resources.ApplyResources(this.toolStripConnectionName, "toolStripConnectionName");
      // 
      // toolStripOptions
      // 
      this.toolStripOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripOptions.Image = global::RdClient.Properties.Images.options;
      resources.ApplyResources(this.toolStripOptions, "toolStripOptions");
      this.toolStripOptions.Name = "toolStripOptions";
      this.toolStripOptions.Click += new System.EventHandler(this.menuFileOptions_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
      // 
      // toolStripCtrlAltDel
      // 
      this.toolStripCtrlAltDel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripCtrlAltDel.Image = global::RdClient.Properties.Images.CtrlAltDel;
      resources.ApplyResources(this.toolStripCtrlAltDel, "toolStripCtrlAltDel");
      this.toolStripCtrlAltDel.Name = "toolStripCtrlAltDel";
      this.toolStripCtrlAltDel.Click += new System.EventHandler(this.toolStripCtrlAltDel_Click);
      // 
      // toolStripScreenshot
      // 
      this.toolStripScreenshot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripScreenshot.Image = global::RdClient.Properties.Images.camera24;
      resources.ApplyResources(this.toolStripScreenshot, "toolStripScreenshot");
      this.toolStripScreenshot.Name = "toolStripScreenshot";
      this.toolStripScreenshot.Click += new System.EventHandler(this.toolStripScreenshot_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // toolStripFlushDns
      // 
      this.toolStripFlushDns.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripFlushDns.Image = global::RdClient.Properties.Images.cache24;
      resources.ApplyResources(this.toolStripFlushDns, "toolStripFlushDns");
      this.toolStripFlushDns.Name = "toolStripFlushDns";
      this.toolStripFlushDns.Click += new System.EventHandler(this.toolStripFlushDns_Click);
      // 
      // dockPanel
      // 
      this.dockPanel.ActiveAutoHideContent = null;
      this.dockPanel.AllowEndUserDocking = false;
      this.dockPanel.AllowEndUserNestedDocking = false;
      resources.ApplyResources(this.dockPanel, "dockPanel");
      this.dockPanel.DockBackColor = System.Drawing.SystemColors.AppWorkspace;
      this.dockPanel.DockBottomPortion = 150D;
      this.dockPanel.DockLeftPortion = 200D;
      this.dockPanel.DockRightPortion = 250D;
      this.dockPanel.DockTopPortion = 150D;
      this.dockPanel.Name = "dockPanel";
      this.dockPanel.ShowDocumentIcon = true;
      this.dockPanel.ShowDocumentTabStrip = false;
      dockPanelGradient1.EndColor = System.Drawing.SystemColors.ControlLight;
      dockPanelGradient1.StartColor = System.Drawing.SystemColors.ControlLight;
      autoHideStripSkin1.DockStripGradient = dockPanelGradient1;
      tabGradient1.EndColor = System.Drawing.SystemColors.Control;
      tabGradient1.StartColor = System.Drawing.SystemColors.Control;
      tabGradient1.TextColor = System.Drawing.SystemColors.ControlDarkDark;
      autoHideStripSkin1.TabGradient = tabGradient1;
      autoHideStripSkin1.TextFont = new System.Drawing.Font("Segoe UI", 9F);
      dockPanelSkin1.AutoHideStripSkin = autoHideStripSkin1;
      tabGradient2.EndColor = System.Drawing.SystemColors.ControlLightLight;
      tabGradient2.StartColor = System.Drawing.SystemColors.ControlLightLight;
      tabGradient2.TextColor = System.Drawing.SystemColors.ControlText;
      dockPaneStripGradient1.ActiveTabGradient = tabGradient2;
      dockPanelGradient2.EndColor = System.Drawing.SystemColors.Control;
      dockPanelGradient2.StartColor = System.Drawing.SystemColors.Control;
      dockPaneStripGradient1.DockStripGradient = dockPanelGradient2;
      tabGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
      tabGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
      tabGradient3.TextColor = System.Drawing.SystemColors.ControlText;
      dockPaneStripGradient1.InactiveTabGradient = tabGradient3;
      dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
      dockPaneStripSkin1.TextFont = new System.Drawing.Font("Segoe UI", 9F);
      tabGradient4.EndColor = System.Drawing.SystemColors.ActiveCaption;
      tabGradient4.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
      tabGradient4.StartColor = System.Drawing.SystemColors.GradientActiveCaption;
      tabGradient4.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
      dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient4;
      tabGradient5.EndColor = System.Drawing.SystemColors.Control;
      tabGradient5.StartColor = System.Drawing.SystemColors.Control;
      tabGradient5.TextColor = System.Drawing.SystemColors.ControlText;
      dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient5;
      dockPanelGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
      dockPanelGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
      dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient3;
      tabGradient6.EndColor = System.Drawing.SystemColors.GradientInactiveCaption;
      tabGradient6.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
      tabGradient6.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
      tabGradient6.TextColor = System.Drawing.SystemColors.ControlText;
      dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient6;
      tabGradient7.EndColor = System.Drawing.Color.Transparent;
      tabGradient7.StartColor = System.Drawing.Color.Transparent;
      tabGradient7.TextColor = System.Drawing.SystemColors.ControlDarkDark;
      dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient7;
      dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
      dockPanelSkin1.DockPaneStripSkin = dockPaneStripSkin1;
      this.dockPanel.Skin = dockPanelSkin1;
      this.dockPanel.ActiveDocumentChanged += new System.EventHandler(this.OnActiveDocumentChanged);
      // 
      // MainForm
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.dockPanel);
      this.Controls.Add(this.toolStrip);
      this.Controls.Add(this.menuStrip);
      this.Controls.Add(this.statusStrip);
      this.IsMdiContainer = true;
      this.MainMenuStrip = this.menuStrip;
      this.Name = "MainForm";
      this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
      this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
      this.Load += new System.EventHandler(this.OnFormLoad);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
      this.menuStrip.ResumeLayout(false);
      this.menuStrip.PerformLayout();
      this.contextServer.ResumeLayout(false);
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel;
    private System.Windows.Forms.MenuStrip menuStrip;
    private System.Windows.Forms.ToolStripMenuItem menuStripFile;
    private System.Windows.Forms.ToolStripMenuItem menuFileOpen;
    private System.Windows.Forms.ToolStripSeparator menuItem4;
    private System.Windows.Forms.ToolStripMenuItem menuFileExit;
    private System.Windows.Forms.ToolStripMenuItem menuStripConnection;
    private System.Windows.Forms.ToolStripMenuItem menuStripView;
    private System.Windows.Forms.ToolStripMenuItem menuViewShowToolStrip;
    private System.Windows.Forms.ToolStripMenuItem menuStripHelp;
    private System.Windows.Forms.ToolStripMenuItem menuHelpAbout;
    private System.Windows.Forms.StatusStrip statusStrip;
    private System.Windows.Forms.ToolStripMenuItem menuViewShowStatusStrip;
    private System.Windows.Forms.ToolStrip toolStrip;
    private System.Windows.Forms.ToolStripButton toolStripOpen;
    private System.Windows.Forms.ToolStripButton toolStripSave;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripButton toolStripAdd;
    private System.Windows.Forms.ToolStripButton toolStripRemove;
    private System.Windows.Forms.ToolStripButton toolStripEdit;
    private System.Windows.Forms.ToolStripButton toolStripMoveUp;
    private System.Windows.Forms.ToolStripButton toolStripMoveDown;
    private System.Windows.Forms.ToolStripButton toolStripConnectRDP;
    private System.Windows.Forms.ToolStripButton toolStripDisconnect;
    private System.Windows.Forms.ToolStripStatusLabel statusMessage;
    private System.Windows.Forms.ContextMenuStrip contextServer;
    private System.Windows.Forms.ToolStripMenuItem menuConnectionConnect;
    private System.Windows.Forms.ToolStripMenuItem menuConnectionDisconnect;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
    private System.Windows.Forms.ToolStripMenuItem menuConnectionAdd;
    private System.Windows.Forms.ToolStripMenuItem menuConnectionRemove;
    private System.Windows.Forms.ToolStripMenuItem menuConnectionEdit;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
    private System.Windows.Forms.ToolStripMenuItem menuConnectionMoveUp;
    private System.Windows.Forms.ToolStripMenuItem menuConnectionMoveDown;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
    private System.Windows.Forms.ToolStripMenuItem menuFileSave;
    private System.Windows.Forms.ToolStripMenuItem menuFileSaveAs;
    private System.Windows.Forms.ToolStripMenuItem menuViewShowMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem menuStripHostManager;
    private System.Windows.Forms.ToolStripMenuItem menuHostManagerShutdown;
    private System.Windows.Forms.ToolStripMenuItem menuHostManagerLogoff;
    private System.Windows.Forms.ToolStripMenuItem menuHostManagerReboot;
    private System.Windows.Forms.ToolStripMenuItem menuViewShowRightPads;
    private System.Windows.Forms.ToolStripLabel toolStripConnectionName;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripMenuItem menuConnectionCopy;
    private System.Windows.Forms.ToolStripButton toolStripCopy;
    private System.Windows.Forms.ToolStripButton toolStripRefresh;
    private System.Windows.Forms.ToolStripMenuItem menuFileRefresh;
    private System.Windows.Forms.ToolStripMenuItem menuHostManagerStartup;
    private System.Windows.Forms.ToolStripMenuItem menuHelpManual;
    private System.Windows.Forms.ToolStripButton toolStripCtrlAltDel;
    private System.Windows.Forms.ToolStripButton toolStripScreenshot;
    private System.Windows.Forms.ToolStripButton toolStripFlushDns;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
    private System.Windows.Forms.ToolStripMenuItem menuFileOptions;
    private System.Windows.Forms.ToolStripButton toolStripOptions;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    private System.Windows.Forms.ToolStripMenuItem menuStripLang;
    private System.Windows.Forms.ToolStripMenuItem menuLangEN;
    private System.Windows.Forms.ToolStripMenuItem menuLangDE;
    private System.Windows.Forms.ToolStripButton toolStripConnectHyperV;
    private System.Windows.Forms.ToolStripButton toolStripConnectVNC;
    private System.Windows.Forms.ToolStripMenuItem menuHelpHomepage;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
    private System.Windows.Forms.ToolStripMenuItem menuHelpRegistration;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
    private System.Windows.Forms.ToolStripMenuItem menuConnectionHelp;
    private System.Windows.Forms.ToolStripStatusLabel statusIcon;
    private System.Windows.Forms.ToolStripMenuItem menuHostManagerHibernate;
    private System.Windows.Forms.ToolStripMenuItem menuHelpSupportTool;
    private System.Windows.Forms.ToolStripMenuItem menuStripHyperVSnapshot;
    private System.Windows.Forms.ToolStripMenuItem menuHyperVSnapshotCreate;
    private System.Windows.Forms.ToolStripMenuItem menuHyperVSnapshotApply;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
    private System.Windows.Forms.ToolStripMenuItem menuHyperVSnapshotDelete;
  }
}
