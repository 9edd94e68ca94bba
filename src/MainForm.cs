/*
 * Runs the main window of a remote desktop client. A docking panel holds a connection tree pad, a
 * properties pad, a protocol pad, and one desktop pad per open RDP, Hyper-V or VNC session. Tree
 * events (select, click, double-click, Enter) call UpdateMenuStrips to enable the matching
 * commands and raise the static PropertiesUpdate event. Desktop pads report back through
 * ConnectionStateUpdate and StatusUpdate, and OnStatusUpdate writes those reports to the status
 * strip and the log. Settings pass between the form and Setup through ApplySetup and StoreSetup,
 * and are read from or written to a binary file at configFile; cnfFileValid records whether that
 * file was loaded or saved successfully. Host commands recurse from the root (level 0) through
 * groups (level 1) down to desktops (level 2), and act through the node's host manager,
 * wake-on-LAN, or WMI on the remote machine.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Media;
using System.Reflection;
using System.Resources;
using System.Security.Permissions;
using System.Web;
using System.Windows.Forms;
using RdClient.Registration;
using RdClient.RdTreeView;
using RdClient.Properties;
using AxMSTSCLib;
using MSTSCLib;
using CymeNixLib.Windows;
using WeifenLuo.WinFormsUI.Docking;
using Networking;

namespace RdClient
{
  internal sealed partial class MainForm : Form
  {
    #region Declarations


    #region EventHandling

    /// <summary>
    /// Instance event; the constructor subscribes OnStatusUpdate to it and OnClosing removes that
    /// subscription again, so every raise below checks for null first.
    /// </summary>
    internal event StatusUpdateHandler StatusUpdate;
    /// <summary>
    /// Static event raised with the selected node after a selection change, or after a state change
    /// of the selected node, so listeners need no reference to this form.
    /// </summary>
    internal static event PropertiesUpdateHandler PropertiesUpdate;
    /// <summary>
    /// Static event raised at load, after a language menu choice and in ApplySetup; the form's own
    /// subscriber reloads every menu and tool strip text from the resources in Setup's culture.
    /// </summary>
    internal static event ChangeLanguageHandler ChangeLanguage;

    public delegate void Add(RdNode[] node, int index);

    #endregion

    /// <summary>
    /// Created and shown in dockPanel by the constructor; ApplySetup and StoreSetup copy the dock
    /// width and auto-hide state of these pads to and from Setup.
    /// </summary>
    private ConnectionPad connectionPad;
    private PropertiesPad propertiesPad;
    private ProtocolPad protocolPad;

    #region common

    /// <summary>
    /// True only after configFile was loaded or saved successfully; Save reads it to decide whether
    /// to ask for a file first, and the caption shows the file name only while it holds.
    /// </summary>
    private bool cnfFileValid;
    /// <summary>
    /// Default path is the user's application data folder, then a ProductName subfolder, then
    /// ProductName plus ".rdc"; with ProductName "X" this gives ...\X\X.rdc. A file named on the
    /// command line replaces it in OnFormLoad.
    /// </summary>
    private string configFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + Strings.ProductName + Path.DirectorySeparatorChar + Strings.ProductName + ".rdc";
    /// <summary>
    /// Kept until OnFormLoad, where Program.GetConfigFile reads a configuration file path from it.
    /// </summary>
    private string[] args;

    #endregion

    #region splash-screen

    /// <summary>
    /// Startup splash that receives progress text through Bar; OnFormLoad closes it when loading
    /// ends, and a failed refresh closes it before its error box so the box is not hidden behind
    /// it.
    /// </summary>
    private Splash splash = null;

    #endregion


    #endregion

    #region Constructor 

    /// <summary>
    /// InitializeComponent runs first because everything after it uses designer controls; the pads
    /// are then created, shown and wired in the order the splash texts name.
    /// </summary>
    internal MainForm(string[] args, Splash splash)
    {
      this.args = args;
      this.splash = splash;
      InitializeComponent();
      // The Connection menu shows the same ContextMenuStrip as a right-click on the tree, so the
      // enable states set by UpdateMenuStrips apply to both places.
      this.menuStripConnection.DropDown = this.contextServer;
      this.statusStrip.Renderer = new ToolStripTextRenderer();
      this.statusMessage.Text = String.Empty;

      splash.Bar = Strings.SplashInitConnectionPad;
      this.connectionPad = new ConnectionPad();
      this.connectionPad.Show(this.dockPanel);
      // Selecting a node updates menus and properties; clicks, double-clicks and Enter route to
      // the open or connect logic; losing focus re-selects the node that owns the active document.
      this.connectionPad.RdView.AfterSelect += OnAfterSelect;
      this.connectionPad.RdView.NodeMouseClick += OnServerPadNodeMouseClick;
      this.connectionPad.RdView.NodeMouseDoubleClick += OnServerPadNodeMouseDblClick;
      this.connectionPad.RdView.KeyDown += OnServerPadKeyDown;
      this.connectionPad.RdView.LostFocus += OnActiveDocumentChanged;

      splash.Bar = Strings.SplashInitPropertiesPad;
      this.propertiesPad = new PropertiesPad();
      this.propertiesPad.Show(this.dockPanel);

      splash.Bar = Strings.SplashInitProtocolPad;
      this.protocolPad = new ProtocolPad();
      this.protocolPad.Show(this.dockPanel);
      // Desktop pads are subscribed to OnStatusUpdate directly in ConnectionConnect; this
      // subscription carries the form's own messages.
      this.StatusUpdate += OnStatusUpdate;
      ChangeLanguage += OnChangeLanguage;
      this.dockPanel.ActiveDocumentChanged += OnActiveDocumentChanged;

      splash.Bar = Strings.SplashLoadMainWindow;
      // Creates the settings folder up front so that a later save to the default path has a
      // directory to write into.
      if (!Directory.Exists(Path.GetDirectoryName(this.configFile)))
        Directory.CreateDirectory(Path.GetDirectoryName(this.configFile));
    }

    /// <summary>
    /// Runs once the form is shown: it enables the languages that are present, applies texts,
    /// settles the configuration path, loads it, and always closes the splash at the end.
    /// </summary>
    private void OnFormLoad(object sender, EventArgs e)
    {
      try
      {
        this.Activate();
        this.BringToFront();

        // Each language item's Tag holds a culture name ("en" or "de"). English texts live in the
        // main assembly, so only other cultures need a satellite assembly; when that assembly is
        // missing, FileNotFoundException disables the item.
        foreach (ToolStripMenuItem item in menuStripLang.DropDownItems)
        {
          try
          {
            CultureInfo culture = new CultureInfo((string)item.Tag);
            if (culture.Name != "en")
              Assembly.GetAssembly(typeof(MainForm)).GetSatelliteAssembly(culture);
            item.Enabled = true;
          }
          catch (FileNotFoundException)
          {
            item.Enabled = false;
          }
        }

        // Applies the resource texts in the current Setup culture before the configuration load,
        // which raises ChangeLanguage again through ApplySetup.
        if (ChangeLanguage != null)
          ChangeLanguage();

        splash.Bar = Strings.SplashLoadConfigFile;
        // A path from the command line takes precedence; a null or empty result keeps the default
        // path in the field.
        string configFile = Program.GetConfigFile(args);
        if (!String.IsNullOrEmpty(configFile))
          this.configFile = configFile;
        // An empty caption shows product name and version only, until a successful load adds the
        // file name.
        this.Caption = String.Empty;
        // Loads configFile through the same routine as the Refresh command, which closes
        // documents, loads the file and applies the settings.
        menuFileRefresh_Click(this, new EventArgs());
        splash.Bar = Strings.SplashStartApplication;

        Log.Info(Strings.logAppStarted);
      }
      finally
      {
        // In finally so that the splash disappears even when loading throws.
        splash.Close();
      }
    }

    #endregion

    #region HelpEventHandler

    /// <summary>
    /// F1 and other help requests open the full manual, as the Help menu entry does.
    /// </summary>
    private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
    {
      menuHelpManual_Click(sender, hlpevent);
    }

    #endregion

    #region FormClosing

    /// <summary>
    /// Cleanup runs only when no other handler has cancelled closing; it detaches the tree handlers
    /// and this form's status handler, then disposes the tree's root node.
    /// </summary>
    private void OnClosing(object sender, CancelEventArgs e)
    {
      if (!e.Cancel)
      {
        this.connectionPad.RdView.NodeMouseClick -= OnServerPadNodeMouseClick;
        this.connectionPad.RdView.NodeMouseDoubleClick -= OnServerPadNodeMouseDblClick;
        this.connectionPad.RdView.KeyDown -= OnServerPadKeyDown;
        this.connectionPad.RdView.LostFocus -= OnActiveDocumentChanged;

        this.StatusUpdate -= OnStatusUpdate;
        this.connectionPad.RdView.RootNode.Dispose();

        Log.Info(Strings.logAppStopped);
      }
    }

    #endregion

    #region GetDiscReasonText

    /// <summary>
    /// Looks up the resource key "txtDiscReason" followed by the code in Setup's culture; code 3,
    /// for example, gives key "txtDiscReason3". When no such key exists, txtDiscReasonUnknown is
    /// formatted with the bare code in the invariant culture.
    /// </summary>
    internal static string GetDiscReasonText(int discReasonCode)
    {
      ResourceManager resourceStore = new ResourceManager(Strings.RdClientResources, typeof(MainForm).Assembly);
      string discReasonText = resourceStore.GetString("txtDiscReason" + discReasonCode, Setup.AppSettings.Culture);
      if (discReasonText == null)
        discReasonText = string.Format(CultureInfo.InvariantCulture, Strings.txtDiscReasonUnknown, discReasonCode);
      return discReasonText;
    }

    #endregion

    #region Events

    /// <summary>
    /// Exposes the connection pad; the command handlers read the node they act on from its
    /// SelectedNode.
    /// </summary>
    internal ConnectionPad ConnectionPad
    {
      get { return this.connectionPad; }
    }

    /// <summary>
    /// Enter is treated as a left double-click on the selected node, with zero clicks and zero
    /// coordinates, because the double-click handler reads only the button and the node.
    /// </summary>
    private void OnServerPadKeyDown(object sender, KeyEventArgs e)
    {
      RdNode node = this.ConnectionPad.SelectedNode;
      if (e.KeyCode == Keys.Return)
      {
        OnServerPadNodeMouseDblClick(sender, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 0, 0, 0));
      }
    }

    /// <summary>
    /// Makes the clicked node the selection, brings its open session to the front and refreshes the
    /// command states; on a right click it then shows the context menu.
    /// </summary>
    private void OnServerPadNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      RdNode node = (RdNode)e.Node;

      // Setting the selection explicitly makes a right-clicked node the one every context command
      // acts on, since each command reads ConnectionPad.SelectedNode.
      this.connectionPad.RdView.SelectedNode = node;

      foreach (IDockContent doc in this.dockPanel.Documents)
      {
        if (doc == node.DesktopPad)
        {
          doc.DockHandler.Activate();
          // Collapses any auto-hide pad that is slid out, so the activated desktop is not covered.
          this.dockPanel.ActiveAutoHideContent = null;
          break;
        }
      }

      // Updated before the context menu opens, so its enabled items match the node just clicked.
      this.UpdateMenuStrips(node);

      if (e.Button == MouseButtons.Right)
      {
        this.contextServer.Show(Cursor.Position);
      }
    }
    /// <summary>
    /// A left double-click activates the node's existing session when one is open; otherwise it
    /// connects with the node's default desktop type.
    /// </summary>
    private void OnServerPadNodeMouseDblClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        RdNode node = (RdNode)e.Node;

        this.connectionPad.RdView.SelectedNode = node;
        bool connectionFound = false;

        foreach (IDockContent doc in this.dockPanel.Documents)
        {
          if (doc == node.DesktopPad)
          {
            doc.DockHandler.Activate();
            connectionFound = true;
            break;
          }
        }

        if (!connectionFound)
          this.menuConnectionConnect_Click(sender, e);
      }
    }

    /// <summary>
    /// Keeps toolbar and tree in step with the active session: it hides a stale context menu, shows
    /// the active tab's text in the toolbar label, and selects the tree node that owns the active
    /// pad.
    /// </summary>
    private void OnActiveDocumentChanged(object sender, EventArgs e)
    {
      // The open menu was built for an earlier node, so it is hidden when the active document
      // changes.
      if (this.contextServer.Visible)
      {
        this.contextServer.Visible = false;
      }

      if (this.dockPanel.ActiveDocument != null)
      {
        this.toolStripConnectionName.Text = this.dockPanel.ActiveDocument.DockHandler.TabText;
      }
      else
      {
        this.toolStripConnectionName.Text = String.Empty;
      }

      if (this.ConnectionPad.DockHandler.DockPanel.ActiveDocument != null)
      {
        // Find matches node Name keys against the tab text across all levels; the DesktopPad
        // comparison below then picks the node that actually owns the pad.
        RdNode[] nodes = this.ConnectionPad.RdView.Nodes.Find(this.ConnectionPad.DockHandler.DockPanel.ActiveDocument.DockHandler.TabText, true);
        foreach (RdNode node in nodes)
        {
          if (node.DesktopPad == this.ConnectionPad.DockHandler.DockPanel.ActiveDocument)
          {
            this.ConnectionPad.RdView.SelectedNode = node;
            return;
          }
        }
      }
    }
    /// <summary>
    /// Plays sounds by level, sets the status icon, logs the message and shows it on one line. A
    /// warning with Beep plays Asterisk and then Exclamation; an error with Beep plays only Beep.
    /// </summary>
    private void OnStatusUpdate(StatusUpdateArgs sue)
    {
      if (sue.Beep && sue.Level != MessageLevel.Error)
        SystemSounds.Asterisk.Play();

      switch (sue.Level)
      {
        case MessageLevel.Information:
          statusIcon.Image = Images.info;
          Log.Info(sue.Message);
          break;
        case MessageLevel.Warning:
          statusIcon.Image = Images.warning;
          if (sue.Beep)
            SystemSounds.Exclamation.Play();
          Log.Warn(sue.Message);
          break;
        case MessageLevel.Error:
          statusIcon.Image = Images.error;
          if (sue.Beep)
            SystemSounds.Beep.Play();
          Log.Error(sue.Message);
          break;
      }
      // Only "\n" is removed, so "a\nb" shows as "ab", while a "\r" would stay in the text.
      string message = sue.Message.Replace("\n", String.Empty);
      this.statusMessage.Text = message;
      // Commands set the wait cursor before they report, so the cursor goes back to normal with
      // each status message.
      this.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Stores the new state on the node and reports disconnect, connect and connecting in the
    /// status strip; for the selected node it then refreshes menus and properties.
    /// </summary>
    internal void OnConnectionStateUpdate(RdNode node, ConnectionState state)
    {
      node.ConnectionState = state;
      if (state == ConnectionState.Disconnected)
      {
        if (this.StatusUpdate != null)
        {
          // -1 gets the generic unknown-reason text; any other code is looked up by
          // GetDiscReasonText.
          string message = node.DiscReasonCode == -1 ? Strings.txtDisconnectReasonUnknown : GetDiscReasonText(node.DiscReasonCode);
          int discReasonCode = node.DiscReasonCode;
          // Codes 1, 2 and 3 are reported as information; every other code, including 0 and -1, is
          // reported as an error, so code 4 shows at error level.
          switch (discReasonCode)
          {
            case 1:
            case 2:
            case 3:
              this.StatusUpdate(new StatusUpdateArgs(String.Format(Setup.AppSettings.Culture, Strings.DisconnectedMsg, node.Text, message),MessageLevel.Information));
              break;
            default:
              this.StatusUpdate(new StatusUpdateArgs(String.Format(Setup.AppSettings.Culture, Strings.DisconnectedMsg, node.Text, message), MessageLevel.Error));
              break;
          }
        }
      }
      else if (state == ConnectionState.Connected)
      {
        if (this.StatusUpdate != null)
        {
          this.StatusUpdate(new StatusUpdateArgs(String.Format(Setup.AppSettings.Culture, Strings.ConnectedMsg, node.Text), MessageLevel.Information));
        }
      }
      else if (state == ConnectionState.Connecting)
      {
        if (this.StatusUpdate != null)
        {
          this.StatusUpdate(new StatusUpdateArgs(String.Format(Setup.AppSettings.Culture, Strings.ConnectingMsg, node.Text), MessageLevel.Information));
        }
      }
      
      // Menus and properties show the selected node; another node's session leaves them.
      if (node != this.ConnectionPad.SelectedNode)
        return;

      this.UpdateMenuStrips(node);

      if (PropertiesUpdate != null)
      {
        PropertiesUpdate(this, new PropertiesUpdateArgs(node));
      }
    }

    /// <summary>
    /// A new selection in the tree refreshes the command states and sends the node to property
    /// listeners.
    /// </summary>
    private void OnAfterSelect(object sender, TreeViewEventArgs e)
    {
      RdNode node = (RdNode)e.Node;

      this.UpdateMenuStrips(node);

      if (PropertiesUpdate != null)
      {
        PropertiesUpdate(this, new PropertiesUpdateArgs(node));
      }
    }

    /// <summary>
    /// Retranslates the menu strip and the tool strip. The context menu is reached through
    /// menuStripConnection, whose drop-down the constructor set to contextServer.
    /// </summary>
    private void OnChangeLanguage()
    {
      OnChangeLanguage(this.menuStrip.Items);
      OnChangeLanguage(this.toolStrip.Items);
      // The resource texts replace the tool tips that UpdateMenuStrips set for the selection.
      if (this.ConnectionPad.SelectedNode != null)
        this.UpdateMenuStrips(this.ConnectionPad.SelectedNode);
    }

    /// <summary>
    /// Recursive resource walk. For an item named "menuFileOpen" it reads the keys "menuFileOpen",
    /// "menuFileOpen_Tooltip" and "menuFileOpen_ShortcutKey"; a missing key leaves that property as
    /// it was.
    /// </summary>
    private void OnChangeLanguage(ICollection collection)
    {
      ResourceManager resourceStore = new ResourceManager(Strings.RdClientResources, typeof(MainForm).Assembly);

      this.SuspendLayout();

      // Reset on every collection visited; UpdateMenuStrips sets the item's enabled state and does
      // not change this tool tip.
      menuStripHostManager.ToolTipText = Strings.txtHostManagerNoConnection;

      foreach (ToolStripItem item in collection)
      {
        string objectText = resourceStore.GetString(item.Name, Setup.AppSettings.Culture);
        if (objectText != null)
          item.Text = objectText;

        string objectToolTipText = resourceStore.GetString(item.Name + "_Tooltip", Setup.AppSettings.Culture);
        if (objectToolTipText != null)
          item.ToolTipText = objectToolTipText;

        // An exact type test, so separators, buttons and labels are skipped and only plain menu
        // items get shortcut text and recursion.
        if (item.GetType() == typeof(ToolStripMenuItem))
        {
          ToolStripMenuItem menu = (ToolStripMenuItem)item;

          string objectShortcutKey = resourceStore.GetString(item.Name + "_ShortcutKey", Setup.AppSettings.Culture);
          if (objectShortcutKey != null)
            menu.ShortcutKeyDisplayString = objectShortcutKey;

          if (menu.HasDropDownItems)
            OnChangeLanguage(menu.DropDownItems);
        }
      }
      // Pairs with the SuspendLayout of the same call, so nested calls for sub-menus suspend and
      // resume in matching pairs.
      this.ResumeLayout();
    }

    /// <summary>
    /// Shows an open dialog preset to the current file; on OK the path changes and the file is
    /// reloaded at once, which closes all open sessions.
    /// </summary>
    private void menuFileOpen_Click(object sender, EventArgs e)
    {
      OpenFileDialog dialog = new OpenFileDialog();
      try
      {
        // Filter restricts the dialog to files with the .rdc extension.
        dialog.Filter = "RDC " + Strings.txtFiletypeDescription + " (*.rdc)|*.rdc";
        dialog.Title = this.menuFileOpen.ToolTipText;
        dialog.FileName = this.configFile;

        if (dialog.ShowDialog() == DialogResult.OK)
        {
          this.configFile = dialog.FileName;
          this.menuFileRefresh_Click(sender, e);

          Log.Info(Strings.logConfigFileLoaded);
        }
      }
      finally
      {
        dialog.Dispose();
      }
    }

    private void menuFileSave_Click(object sender, EventArgs e)
    {
      // Without a valid file, Save As is shown first; when it is cancelled, nothing is written.
      if (!cnfFileValid)
        menuFileSaveAs_Click(this, new EventArgs());
      if (!cnfFileValid)
        return;

      try
      {
        Cursor.Current = Cursors.WaitCursor;
        // Copies window, strip and pad layout plus the tree into Setup before Setup writes the
        // file.
        this.StoreSetup();
        Setup.SaveAsBin(this.configFile);
        this.Caption = this.configFile;
        cnfFileValid = true;
        if (this.StatusUpdate != null)
          this.StatusUpdate(new StatusUpdateArgs(Strings.ConfigfileSaved, MessageLevel.Information, true));
      }
      catch (Exception ex)
      {
        string message = Strings.ConfigfileSaveError;
        if (this.StatusUpdate != null)
          this.StatusUpdate(new StatusUpdateArgs(message + ex.Message, MessageLevel.Error));
        // The error is shown twice on purpose: once in the status strip and log, and once as a
        // modal box.
        MessageBox.Show(message + ex.Message, Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Asks for a target file and writes the configuration there. The flag is set before writing so
    /// that later Save calls reuse the file, and the catch below clears it again.
    /// </summary>
    private void menuFileSaveAs_Click(object sender, EventArgs e)
    {
      SaveFileDialog dialog = new SaveFileDialog();

      try
      {
        // The dialog opens in the current file's folder but proposes the product name as the file
        // name.
        dialog.InitialDirectory = Path.GetDirectoryName(this.configFile);
        dialog.FileName = Strings.ProductName;
        dialog.Filter = "RDC " + Strings.txtFiletypeDescription + " (*.rdc)|*.rdc";
        dialog.Title = this.menuFileSaveAs.ToolTipText;
        dialog.CheckFileExists = false;
        if (dialog.ShowDialog() == DialogResult.OK)
        {
          this.configFile = dialog.FileName;
          cnfFileValid = true;
          this.StoreSetup();
          Setup.SaveAsBin(this.configFile);
          this.Caption = this.configFile;
        }
      }
      catch (Exception ex)
      {
        // Nothing was written, so the file chosen is no valid file to save to.
        cnfFileValid = false;
        string message = Strings.ConfigfileSaveError;
        if (this.StatusUpdate != null)
          this.StatusUpdate(new StatusUpdateArgs(message + ex.Message, MessageLevel.Error));
        MessageBox.Show(message + ex.Message, Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
      }
      finally
      {
        dialog.Dispose();
      }
    }

    /// <summary>
    /// Reload path used by Open, the Refresh command and startup. It closes every session document
    /// first, then loads configFile if it exists and applies it; any exception outside the inner
    /// load is dropped, and the cursor is restored.
    /// </summary>
    private void menuFileRefresh_Click(object sender, EventArgs e)
    {
      try
      {
        Cursor.Current = Cursors.WaitCursor;
        // Sessions are closed before loading because the load replaces the tree that their nodes
        // belong to.
        this.CloseAllDocuments();
        // Cleared so that a failed load shows no file name and leaves no valid file to save to.
        this.Caption = String.Empty;
        cnfFileValid = false;

        if (File.Exists(this.configFile))
        {
          // A file removed between the existence check and the load is ignored. Any other failure
          // is shown.
          try
          {
            // When the file is missing, the caption stays empty and cnfFileValid stays false, so
            // the next Save asks for a file.
            Setup.LoadFromBin(this.configFile);
            this.Caption = this.configFile;
            cnfFileValid = true;
            // Runs only after a successful load, and after the flag is set; it applies culture,
            // window layout and the tree from Setup.
            this.ApplySetup();
            Log.Info(Strings.logConfigRefresh);
          }
          catch (Exception ex) when (!(ex is FileNotFoundException))
          {
            // Needed when this runs during startup, where the splash is still on screen and would
            // cover the error box.
            this.splash.Close();
            MessageBox.Show(ex.Message, String.Format(Setup.AppSettings.Culture, Strings.LoadConfigurationFailed, Strings.ProductName), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
            Log.Warn(Strings.LoadConfigurationFailed);
          }
          catch (FileNotFoundException) { }
        }
      }
      catch {}
      finally
      {
        Cursor.Current = Cursors.Default;
      }

    }

    /// <summary>
    /// Modal options dialog, disposed in finally whether it closes normally or throws.
    /// </summary>
    private void menuFileOptions_Click(object sender, EventArgs e)
    {
      Options options = new Options();
      try
      {
        options.ShowDialog(this);
      }
      finally
      {
        options.Dispose();
      }
    }

    /// <summary>
    /// Sessions are closed before the form, then the form's Closing handler does its cleanup.
    /// </summary>
    private void menuFileExit_Click(object sender, EventArgs e)
    {
      this.CloseAllDocuments();
      this.Close();
    }

    /// <summary>
    /// Connects the selected node with its default desktop type; nodes without a Desktop, such as
    /// groups, are ignored. The three handlers below do the same with a fixed RDP, Hyper-V or VNC
    /// type.
    /// </summary>
    private void menuConnectionConnect_Click(object sender, EventArgs e)
    {
      RdNode node = this.ConnectionPad.SelectedNode;
      if (node.Desktop != null)
      {
        this.ConnectionConnect(node, node.Desktop.Default);
      }
    }

    private void menuConnectionConnectRDP_Click(object sender, EventArgs e)
    {
      RdNode node = this.ConnectionPad.SelectedNode;
      if (node.Desktop != null)
      {
        this.ConnectionConnect(node, node.Desktop.RDP);
      }
    }

    private void menuConnectionConnectHyperV_Click(object sender, EventArgs e)
    {
      RdNode node = this.ConnectionPad.SelectedNode;
      if (node.Desktop != null)
      {
        this.ConnectionConnect(node, node.Desktop.HyperV);
      }
    }

    private void menuConnectionConnectVNC_Click(object sender, EventArgs e)
    {
      RdNode node = this.ConnectionPad.SelectedNode;
      if (node.Desktop != null)
      {
        this.ConnectionConnect(node, node.Desktop.VNC);
      }
    }

    /// <summary>
    /// Steps in order: the node must be a desktop, the registration must have days left, the target
    /// must not be this computer, and an open session is reused. Only then is a pad of the chosen
    /// type created, shown, wired and told to connect. Any exception is reported and a pad on the
    /// node is closed.
    /// </summary>
    private void ConnectionConnect(RdNode node, DesktopType desktopType)
    {
      try
      {
        if (node.NodeType != NodeType.Desktop)
          return;

        // With zero or fewer days left, the registration dialog is shown instead of connecting;
        // the caption is rebuilt afterwards, with the file name only while cnfFileValid holds.
        if (RegManager.Instance.Days <= 0)
        {
          using (RegForm regForm = new RegForm())
            regForm.ShowDialog(this);
          this.Caption = this.cnfFileValid ? this.configFile : String.Empty;
          return;
        }

        // Connecting to the local machine is refused, with an error-level status message.
        if (Program.IsLocalComputer(node.Desktop.Hostname))
        {
          string message = String.Format(Setup.AppSettings.Culture, Strings.ConnectionDisabled, node.Text);
          this.OnStatusUpdate(new StatusUpdateArgs(message, MessageLevel.Error));
          return;
        }

        Cursor.Current = Cursors.WaitCursor;

        // An already open session for this node is brought to the front instead of opening a
        // second one.
        foreach (IDockContent doc in this.dockPanel.Documents)
        {
          if (doc == node.DesktopPad)
          {
            doc.DockHandler.Activate();
            return;
          }
        }

        // Both a missing type and Auto end here; the catch below turns the exception into a status
        // error.
        if (desktopType == null || desktopType.Type == DefaultType.Auto)
          throw new RdClientException(Strings.DefaultDesktopNotDefined);


        switch (desktopType.Type)
        {
          case DefaultType.RDP:
            node.DesktopPad = new RdpDesktopPad(node);
            break;
          case DefaultType.HyperV:
            node.DesktopPad = new HyperVDesktopPad(node);
            break;
          case DefaultType.VNC:
            node.DesktopPad = new VncDesktopPad(node);
            break;
          default:
            throw new ArgumentException(Strings.DesktopTypeUnknown);
        }

        // The tab text equals the node text, which OnActiveDocumentChanged uses to find the node
        // again from the active document.
        node.DesktopPad.TabText = node.Text;
        // Cleared so that a reason code left from an earlier disconnect does not colour the report
        // for this session.
        node.DiscReasonCode = 0;

        // Maximized mode calls Show without the dock panel argument; every other mode shows the
        // pad as a document in dockPanel.
        if (desktopType.WindowMode == WindowMode.Maximized)
        {
          node.DesktopPad.Show();
        }
        else
        {
          node.DesktopPad.Show(this.dockPanel);
        }
        // Subscribed after Show and before Connect, so state changes raised while connecting reach
        // this form.
        node.DesktopPad.ConnectionStateUpdate += OnConnectionStateUpdate;
        node.DesktopPad.StatusUpdate += OnStatusUpdate;

        node.DesktopPad.Connect();
      }
      catch (Exception ex)
      {
        this.OnStatusUpdate(new StatusUpdateArgs(Strings.ConnectionError + " " + ex.Message, MessageLevel.Error));
        // Closes the pad on failure, so no half-set-up session stays open.
        if (node.DesktopPad != null)
          node.DesktopPad.Close();
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
    }


    private void menuConnectionDisconnect_Click(object sender, EventArgs e)
    {
      this.menuConnectionDisconnect_Click(this.ConnectionPad.SelectedNode);
    }

    /// <summary>
    /// Disconnects recursively. The root recurses into every group, a group into each of its
    /// Connected desktops, and a desktop disconnects its pad; a group with two connected desktops
    /// and one disconnected desktop gives two Disconnect calls.
    /// </summary>
    private void menuConnectionDisconnect_Click(RdNode node)
    {
      if (node.Level == 0)
      {
        foreach (RdNode child in node.Nodes)
        {
          this.menuConnectionDisconnect_Click(child);
        }
        return;
      }
      else if (node.Level == 1)
      {
        foreach (RdNode child in node.Nodes)
        {
          if (child.ConnectionState == ConnectionState.Connected)
            this.menuConnectionDisconnect_Click(child);
        }
        return;
      }

      try
      {
        Cursor.Current = Cursors.WaitCursor;
        node.DesktopPad.Disconnect();
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
    }
    
    /// <summary>
    /// Add, Copy and Edit each open the editor on the connection pad with their own mode; the wait
    /// cursor covers building the dialog, and the form is disposed even when construction throws.
    /// </summary>
    private void menuConnectionAdd_Click(object sender, EventArgs e)
    {
      Editor form = null;
      try
      {
        Cursor.Current = Cursors.WaitCursor;
        form = new Editor(this.connectionPad, EditMode.Add);
        form.ShowDialog(this);
      }
      finally
      {
        if (form != null) form.Dispose();
        Cursor.Current = Cursors.Default;
      }
    }

    private void menuConnectionCopy_Click(object sender, EventArgs e)
    {
      Editor form = null;
      try
      {
        Cursor.Current = Cursors.WaitCursor;
        form = new Editor(this.connectionPad, EditMode.Copy);
        form.ShowDialog(this);
      }
      finally
      {
        if (form != null) form.Dispose();
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// On a group, only its Disconnected desktops are removed and the group itself stays; any other
    /// selected node is removed directly. The children are copied to an array first, because
    /// removing from the live collection during enumeration would change it.
    /// </summary>
    private void menuConnectionRemove_Click(object sender, EventArgs e)
    {
      RdNode node = this.connectionPad.SelectedNode;

      if (node.Level == 1)
      {
        RdNode[] nodes = new RdNode[node.Nodes.Count];
        node.Nodes.CopyTo(nodes, 0);
        foreach (RdNode child in nodes)
        {
          if (child.ConnectionState == ConnectionState.Disconnected)
            this.connectionPad.RemoveNode(child);
        }
      }
      else
      {
        this.connectionPad.RemoveNode(node);
      }
    }

    private void menuConnectionEdit_Click(object sender, EventArgs e)
    {
      Editor form = null;
      try
      {
        Cursor.Current = Cursors.WaitCursor;
        form = new Editor(this.connectionPad, EditMode.Edit);
        form.ShowDialog(this);
      }
      finally
      {
        if (form != null) form.Dispose();
        Cursor.Current = Cursors.Default;
      }

    }

    /// <summary>
    /// Moves a non-root node one place up inside its parent by removing and reinserting it; the
    /// first child (index 0) does not move.
    /// </summary>
    private void menuConnectionMoveUp_Click(object sender, EventArgs e)
    {
      RdNode node = this.ConnectionPad.SelectedNode;
      if (node.Level > 0 && node.Index > 0)
      {
        RdNode parent = node.Parent;
        parent.Nodes.RemoveAt(node.Index);
        parent.Nodes.Insert(node.Index - 1, node);
        // Reselects the node, because removing it from the tree drops the selection.
        this.connectionPad.RdView.SelectedNode = node;
      }
    }

    private void menuConnectionMoveDown_Click(object sender, EventArgs e)
    {
      RdNode node = this.ConnectionPad.SelectedNode;
      // The bound keeps the last child in place: with three children, index 1 moves (2 < 3) and
      // index 2 does not (3 < 3 is false).
      if (node.Level > 0 && node.Index + 1 < node.Parent.GetNodeCount(false))
      {
        RdNode parent = node.Parent;
        parent.Nodes.RemoveAt(node.Index);
        parent.Nodes.Insert(node.Index + 1, node);
        this.connectionPad.RdView.SelectedNode = node;
      }
    }

    /// <summary>
    /// Opens the compiled help at the connection pad page through hh.exe. A German UI culture
    /// inserts a "\de" folder, so startup path C:\App gives C:\App\de\&lt;ProductName&gt;.chm; the
    /// UI culture is used here, not Setup's culture.
    /// </summary>
    private void menuConnectionHelp_Click(object sender, EventArgs e)
    {
      string cultureExtension = String.Empty;
      if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de")
      {
        cultureExtension = "\\" + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
      }
      try
      {
        Cursor.Current = Cursors.WaitCursor;
        // Process.Start may return null, and the Process object is disposed at once because the
        // help window is not tracked.
        Process.Start("hh.exe", "-800 \"" + Application.StartupPath + cultureExtension + "\\" + Strings.ProductName + ".chm::connectionpad.html\"")?.Dispose();
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// The action passed to ShutdownSystem; Hibernate matches no branch there, because hibernation
    /// goes through HibernateSystem.
    /// </summary>
    private enum ShutdownType
    {
      Hibernate,
      Shutdown,
      Reboot,
      Logoff
    }

    private void menuHostManagerStartup_Click(object sender, EventArgs e)
    {
      this.menuHostManagerStartup_Click(this.ConnectionPad.SelectedNode);
    }

    /// <summary>
    /// Starts hosts recursively, with the same root and group walk as the other host commands; a
    /// group starts only children whose Online is false. A desktop with a Hyper-V host name gets a
    /// Running state request; other desktops get a wake-on-LAN packet per MAC address. Online hosts
    /// get an error box.
    /// </summary>
    private void menuHostManagerStartup_Click(RdNode node)
    {
      if (node.Level == 0)
      {
        foreach (RdNode child in node.Nodes)
        {
          this.menuHostManagerStartup_Click(child);
        }
        return;
      }
      else if (node.Level == 1)
      {
        foreach (RdNode child in node.Nodes)
        {
          if (child.Online == false)
            this.menuHostManagerStartup_Click(child);
        }
        return;
      }

      if (node.Online == false)
      {
        if (!String.IsNullOrEmpty(node.Desktop.HyperV.Host.Name))
        {
          try
          {
            this.Cursor = Cursors.WaitCursor;
            node.HostManager.RequestStateChange(RequestedState.Running);
            string message = String.Format(Setup.AppSettings.Culture, Strings.StartupVirtualHostMsg, node.Desktop.Hostname, node.Text);
            if (StatusUpdate != null)
              StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Warning, true));
          }
          catch (ArgumentException ex)
          {
            MessageBox.Show(ex.Message, Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
            string message = String.Format(Setup.AppSettings.Culture, Strings.StartupVirtualHostMsgError, node.Desktop.Hostname, node.Desktop.Hostname, node.Text) + ex.Message;
            if (StatusUpdate != null)
              StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Error, false));
          }
          catch (Exception ex)
          {
            string message = String.Format(Setup.AppSettings.Culture, Strings.StartupVirtualHostMsgError, node.Desktop.Hostname, node.Desktop.Hostname, node.Text) + ex.Message;
            if (StatusUpdate != null)
              StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Error));
          }
          finally
          {
            this.Cursor = Cursors.Default;
          }
        }
        else
        {
          try
          {
            this.Cursor = Cursors.WaitCursor;
            // One packet per configured MAC address; an exception stops the remaining packets and
            // goes to the catch.
            foreach (Networking.MACAddress macAddress in node.Desktop.MACAddresses)
            {
              NetworkManager.WakeOnLAN(macAddress);
            }
            string message = String.Format(Setup.AppSettings.Culture, Strings.StartupPhysicalHostMsg, node.Desktop.Hostname, node.Text);
            if (StatusUpdate != null)
              StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Warning, true));
          }
          catch (Exception ex)
          {
            string message = String.Format(Setup.AppSettings.Culture, Strings.StartupPhysicalHostMsgError, node.Desktop.Hostname, node.Desktop.Hostname, node.Text) + ex.Message;
            if (StatusUpdate != null)
              StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Error));
          }
          finally
          {
            this.Cursor = Cursors.Default;
          }
        }
      }
      else
      {
        MessageBox.Show(String.Format(Setup.AppSettings.Culture, Strings.HostNotOnline, node.Desktop.Hostname), Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
      }
    }

    private void menuHostManagerLogoff_Click(object sender, EventArgs e)
    {
      this.menuHostManagerLogoff_Click(this.ConnectionPad.SelectedNode);
    }

    /// <summary>
    /// Logs off online desktops over WMI, using the credential of the desktop's RDP settings; a
    /// group handles only its online children, and an offline desktop gets an error box.
    /// </summary>
    private void menuHostManagerLogoff_Click(RdNode node)
    {
      if (node.Level == 0)
      {
        foreach (RdNode child in node.Nodes)
        {
          this.menuHostManagerLogoff_Click(child);
        }
        return;
      }
      else if (node.Level == 1)
      {
        foreach (RdNode child in node.Nodes)
        {
          if (child.Online)
            this.menuHostManagerLogoff_Click(child);
        }
        return;
      }

      if (node.Online)
      {
        try
        {
          this.Cursor = Cursors.WaitCursor;
          ShutdownSystem(node.Desktop.Hostname, node.Desktop.RDP.Credential.GetCredential(), ShutdownType.Logoff);
          string message = String.Format(Setup.AppSettings.Culture, Strings.txtLogoffMsg, node.Desktop.Hostname, node.Text);
          if (StatusUpdate != null)
            StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Warning, true));
        }
        catch (Exception ex)
        {
          string message = String.Format(Setup.AppSettings.Culture, Strings.txtLogoffMsgError, node.Desktop.Hostname, node.Text) + ex.Message;
          if (StatusUpdate != null)
            StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Error));
        }
        finally
        {
          this.Cursor = Cursors.Default;
        }
      }
      else
      {
        MessageBox.Show(String.Format(Setup.AppSettings.Culture, Strings.HostNotOnline, node.Desktop.Hostname), Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
      }
    }

    private void menuHostManagerReboot_Click(object sender, EventArgs e)
    {
      this.menuHostManagerReboot_Click(this.ConnectionPad.SelectedNode);
    }

    /// <summary>
    /// Reboots online desktops over WMI with a forced reboot; the recursion and offline handling
    /// match logoff.
    /// </summary>
    private void menuHostManagerReboot_Click(RdNode node)
    {
      if (node.Level == 0)
      {
        foreach (RdNode child in node.Nodes)
        {
          this.menuHostManagerReboot_Click(child);
        }
        return;
      }
      else if (node.Level == 1)
      {
        foreach (RdNode child in node.Nodes)
        {
          if (child.Online)
            this.menuHostManagerReboot_Click(child);
        }
        return;
      }

      if (node.Online)
      {
        try
        {
          this.Cursor = Cursors.WaitCursor;
          ShutdownSystem(node.Desktop.Hostname, node.Desktop.RDP.Credential.GetCredential(), ShutdownType.Reboot);
          string message = String.Format(Setup.AppSettings.Culture, Strings.txtRebootMsg, node.Desktop.Hostname, node.Text);
          if (StatusUpdate != null)
            StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Warning, true));
        }
        catch (Exception ex)
        {
          string message = String.Format(Setup.AppSettings.Culture, Strings.txtRebootMsgError, node.Desktop.Hostname, node.Text) + ex.Message;
          if (StatusUpdate != null)
            StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Error));
        }
        finally
        {
          this.Cursor = Cursors.Default;
        }
      }
      else
      {
        MessageBox.Show(String.Format(Setup.AppSettings.Culture, Strings.HostNotOnline, node.Desktop.Hostname), Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
      }
    }

    private void menuHostManagerHibernate_Click(object sender, EventArgs e)
    {
      this.menuHostManagerHibernate_Click(this.ConnectionPad.SelectedNode);
    }

    /// <summary>
    /// Hibernates online desktops: a Hyper-V guest gets a FastSaved state request, and a physical
    /// host gets the two remote commands of HibernateSystem. The recursion and offline handling
    /// match the other host commands.
    /// </summary>
    private void menuHostManagerHibernate_Click(RdNode node)
    {
      if (node.Level == 0)
      {
        foreach (RdNode child in node.Nodes)
        {
          this.menuHostManagerHibernate_Click(child);
        }
        return;
      }
      else if (node.Level == 1)
      {
        foreach (RdNode child in node.Nodes)
        {
          if (child.Online)
            this.menuHostManagerHibernate_Click(child);
        }
        return;
      }

      if (node.Online)
      {
        if (!String.IsNullOrEmpty(node.Desktop.HyperV.Host.Name))
        {
          try
          {
            this.Cursor = Cursors.WaitCursor;
            node.HostManager.RequestStateChange(RequestedState.FastSaved);
            string message = String.Format(Setup.AppSettings.Culture, Strings.HibernateVirtualHostMsg, node.Desktop.Hostname, node.Text);
            if (StatusUpdate != null)
              StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Warning, true));
          }
          catch (Exception ex)
          {
            string message = String.Format(Setup.AppSettings.Culture, Strings.HibernateVirtualHostMsgError, node.Desktop.Hostname, node.Text) + ex.Message;
            if (StatusUpdate != null)
              StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Error));
          }
          finally
          {
            this.Cursor = Cursors.Default;
          }
        }
        else
        {
          try
          {
            this.Cursor = Cursors.WaitCursor;
            HibernateSystem(node.Desktop.Hostname, node.Desktop.RDP.Credential.GetCredential());
            string message = String.Format(Setup.AppSettings.Culture, Strings.HibernatePhysicalMsg, node.Desktop.Hostname, node.Text);
            if (StatusUpdate != null)
              StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Warning, true));
          }
          catch (Exception ex)
          {
            string message = String.Format(Setup.AppSettings.Culture, Strings.HibernatePhysicalMsgError, node.Desktop.Hostname, node.Text) + ex.Message;
            if (StatusUpdate != null)
              StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Error));
          }
          finally
          {
            this.Cursor = Cursors.Default;
          }
        }
      }
      else
      {
        MessageBox.Show(String.Format(Setup.AppSettings.Culture, Strings.HostNotOnline, node.Desktop.Hostname), Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
      }
    }

    private void menuHostManagerShutdown_Click(object sender, EventArgs e)
    {
      this.menuHostManagerShutdown_Click(this.ConnectionPad.SelectedNode);
    }

    /// <summary>
    /// Shuts down online desktops: a Hyper-V guest gets a Stopping state request, and a physical
    /// host gets a forced WMI shutdown. The recursion and offline handling match the other host
    /// commands.
    /// </summary>
    private void menuHostManagerShutdown_Click(RdNode node)
    {
      if (node.Level == 0)
      {
        foreach (RdNode child in node.Nodes)
        {
          this.menuHostManagerShutdown_Click(child);
        }
        return;
      }
      else if (node.Level == 1)
      {
        foreach (RdNode child in node.Nodes)
        {
          if (child.Online)
            this.menuHostManagerShutdown_Click(child);
        }
        return;
      }

      if (node.Online)
      {
        if (!String.IsNullOrEmpty(node.Desktop.HyperV.Host.Name))
        {
          try
          {
            this.Cursor = Cursors.WaitCursor;
            node.HostManager.RequestStateChange(RequestedState.Stopping);
            string message = String.Format(Setup.AppSettings.Culture, Strings.ShutdownVirtualHostMsg, node.Desktop.Hostname, node.Text);
            if (StatusUpdate != null)
              StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Warning, true));
          }
          catch (Exception ex)
          {
            string message = String.Format(Setup.AppSettings.Culture, Strings.ShutdownVirtualHostMsgError, node.Desktop.Hostname, node.Text) + ex.Message;
            if (StatusUpdate != null)
              StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Error));
          }
          finally
          {
            this.Cursor = Cursors.Default;
          }
        }
        else
        {
          try
          {
            this.Cursor = Cursors.WaitCursor;
            ShutdownSystem(node.Desktop.Hostname, node.Desktop.RDP.Credential.GetCredential(), ShutdownType.Shutdown);
            string message = String.Format(Setup.AppSettings.Culture, Strings.ShutdownPhysicalMsg, node.Desktop.Hostname, node.Text);
            if (StatusUpdate != null)
              StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Warning, true));
          }
          catch (Exception ex)
          {
            string message = String.Format(Setup.AppSettings.Culture, Strings.ShutdownPhysicalMsgError, node.Desktop.Hostname, node.Text) + ex.Message;
            if (StatusUpdate != null)
              StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Error));
          }
          finally
          {
            this.Cursor = Cursors.Default;
          }
        }
      }
      else
      {
        MessageBox.Show(String.Format(Setup.AppSettings.Culture, Strings.HostNotOnline, node.Desktop.Hostname), Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
      }
    }

    private void menuHyperVSnapshotApply_Click(object sender, EventArgs e)
    {
      this.menuHyperVSnapshotApply_Click(this.ConnectionPad.SelectedNode);
    }

    /// <summary>
    /// Applies a checkpoint on a desktop's Hyper-V host through its host manager; a group passes on
    /// only children whose Online is false. A desktop without a Hyper-V host name gets the
    /// HostNotHyperV box, and no online check is made at desktop level.
    /// </summary>
    private void menuHyperVSnapshotApply_Click(RdNode node)
    {
      if (node.Level == 0)
      {
        foreach (RdNode child in node.Nodes)
        {
          this.menuHyperVSnapshotApply_Click(child);
        }
        return;
      }
      else if (node.Level == 1)
      {
        foreach (RdNode child in node.Nodes)
        {
          if (child.Online == false)
            this.menuHyperVSnapshotApply_Click(child);
        }
        return;
      }

      if (!String.IsNullOrEmpty(node.Desktop.HyperV.Host.Name))
      {
        try
        {
          this.Cursor = Cursors.WaitCursor;
          node.HostManager.RequestSnapshotChange(RequestCheckpointOperation.ApplySnapshot);
          string message = String.Format(Setup.AppSettings.Culture, Strings.ApplySnapshotVirtualHostMsg, node.Desktop.Hostname, node.Text);
          if (StatusUpdate != null)
            StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Warning, true));
        }
        catch (ArgumentException ex)
        {
          MessageBox.Show(ex.Message, Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
          string message = String.Format(Setup.AppSettings.Culture, Strings.ApplySnapshotVirtualHostMsgError, node.Desktop.Hostname, node.Desktop.Hostname, node.Text) + ex.Message;
          if (StatusUpdate != null)
            StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Error, false));
        }
        catch (Exception ex)
        {
          string message = String.Format(Setup.AppSettings.Culture, Strings.ApplySnapshotVirtualHostMsgError, node.Desktop.Hostname, node.Desktop.Hostname, node.Text) + ex.Message;
          if (StatusUpdate != null)
            StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Error));
        }
        finally
        {
          this.Cursor = Cursors.Default;
        }
      }
      else
      {
        MessageBox.Show(String.Format(Setup.AppSettings.Culture, Strings.HostNotHyperV, node.Desktop.Hostname), Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
      }
    }

    private void menuHyperVSnapshotCreate_Click(object sender, EventArgs e)
    {
      this.menuHyperVSnapshotCreate_Click(this.ConnectionPad.SelectedNode);
    }

    /// <summary>
    /// Creates a checkpoint; recursion, error handling and the non-Hyper-V case match the apply
    /// command.
    /// </summary>
    private void menuHyperVSnapshotCreate_Click(RdNode node)
    {
      if (node.Level == 0)
      {
        foreach (RdNode child in node.Nodes)
        {
          this.menuHyperVSnapshotCreate_Click(child);
        }
        return;
      }
      else if (node.Level == 1)
      {
        foreach (RdNode child in node.Nodes)
        {
          if (child.Online == false)
            this.menuHyperVSnapshotCreate_Click(child);
        }
        return;
      }

      if (!String.IsNullOrEmpty(node.Desktop.HyperV.Host.Name))
      {
        try
        {
          this.Cursor = Cursors.WaitCursor;
          node.HostManager.RequestSnapshotChange(RequestCheckpointOperation.CreateSnapshot);
          string message = String.Format(Setup.AppSettings.Culture, Strings.CreateSnapshotVirtualHostMsg, node.Desktop.Hostname, node.Text);
          if (StatusUpdate != null)
            StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Warning, true));
        }
        catch (ArgumentException ex)
        {
          MessageBox.Show(ex.Message, Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
          string message = String.Format(Setup.AppSettings.Culture, Strings.CreateSnapshotVirtualHostMsgError, node.Desktop.Hostname, node.Desktop.Hostname, node.Text) + ex.Message;
          if (StatusUpdate != null)
            StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Error, false));
        }
        catch (Exception ex)
        {
          string message = String.Format(Setup.AppSettings.Culture, Strings.CreateSnapshotVirtualHostMsgError, node.Desktop.Hostname, node.Desktop.Hostname, node.Text) + ex.Message;
          if (StatusUpdate != null)
            StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Error));
        }
        finally
        {
          this.Cursor = Cursors.Default;
        }
      }
      else
      {
        MessageBox.Show(String.Format(Setup.AppSettings.Culture, Strings.HostNotHyperV, node.Desktop.Hostname), Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
      }
    }

    private void menuHyperVSnapshotDelete_Click(object sender, EventArgs e)
    {
      this.menuHyperVSnapshotDelete_Click(this.ConnectionPad.SelectedNode);
    }

    /// <summary>
    /// Deletes a checkpoint; recursion, error handling and the non-Hyper-V case match the apply
    /// command.
    /// </summary>
    private void menuHyperVSnapshotDelete_Click(RdNode node)
    {
      if (node.Level == 0)
      {
        foreach (RdNode child in node.Nodes)
        {
          this.menuHyperVSnapshotDelete_Click(child);
        }
        return;
      }
      else if (node.Level == 1)
      {
        foreach (RdNode child in node.Nodes)
        {
          if (child.Online == false)
            this.menuHyperVSnapshotDelete_Click(child);
        }
        return;
      }

      if (!String.IsNullOrEmpty(node.Desktop.HyperV.Host.Name))
      {
        try
        {
          this.Cursor = Cursors.WaitCursor;
          node.HostManager.RequestSnapshotChange(RequestCheckpointOperation.DeleteSnapshot);
          string message = String.Format(Setup.AppSettings.Culture, Strings.DeleteSnapshotVirtualHostMsg, node.Desktop.Hostname, node.Text);
          if (StatusUpdate != null)
            StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Warning, true));
        }
        catch (ArgumentException ex)
        {
          MessageBox.Show(ex.Message, Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
          string message = String.Format(Setup.AppSettings.Culture, Strings.DeleteSnapshotVirtualHostMsgError, node.Desktop.Hostname, node.Desktop.Hostname, node.Text) + ex.Message;
          if (StatusUpdate != null)
            StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Error, false));
        }
        catch (Exception ex)
        {
          string message = String.Format(Setup.AppSettings.Culture, Strings.DeleteSnapshotVirtualHostMsgError, node.Desktop.Hostname, node.Desktop.Hostname, node.Text) + ex.Message;
          if (StatusUpdate != null)
            StatusUpdate(new StatusUpdateArgs(message, MessageLevel.Error));
        }
        finally
        {
          this.Cursor = Cursors.Default;
        }
      }
      else
      {
        MessageBox.Show(String.Format(Setup.AppSettings.Culture, Strings.HostNotHyperV, node.Desktop.Hostname), Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
      }
    }

    private void menuViewShowMenuStrip_Click(object sender, EventArgs e)
    {
      // The chain assigns from right to left, so one new value, the negation of the strip's
      // current visibility, sets the strip, its check mark and the stored setting together.
      Setup.AppSettings.ShowMenuStrip = this.menuStrip.Visible = this.menuViewShowMenuStrip.Checked = !this.menuStrip.Visible;
    }

    private void menuViewShowToolStrip_Click(object sender, EventArgs e)
    {
      // Here the new value is the negation of the check mark, not of the strip's visibility.
      Setup.AppSettings.ShowToolStrip = this.toolStrip.Visible = this.menuViewShowToolStrip.Checked = !this.menuViewShowToolStrip.Checked;
    }

    private void menuViewShowStatusStrip_Click(object sender, EventArgs e)
    {
      Setup.AppSettings.ShowStatusStrip = this.statusStrip.Visible = this.menuViewShowStatusStrip.Checked = !this.menuViewShowStatusStrip.Checked;
    }

    private void menuViewShowRightPads_Click(object sender, EventArgs e)
    {
      // Both right-hand pads share one flag, so they are always shown or hidden together.
      Setup.AppSettings.ShowRightPads = this.propertiesPad.Visible = this.protocolPad.Visible = this.menuViewShowRightPads.Checked = !this.menuViewShowRightPads.Checked;
    }

    /// <summary>
    /// Sets the culture used for resource lookups and raises ChangeLanguage so every text is
    /// reloaded; the German item does the same with de-DE.
    /// </summary>
    private void menuLangEN_Click(object sender, EventArgs e)
    {
      Setup.AppSettings.Culture = new CultureInfo("en-US");

      if (ChangeLanguage != null)
        ChangeLanguage();
    }

    private void menuLangDE_Click(object sender, EventArgs e)
    {
      Setup.AppSettings.Culture = new CultureInfo("de-DE");

      if (ChangeLanguage != null)
        ChangeLanguage();
    }

    /// <summary>
    /// Opens the whole manual; the culture folder is chosen the same way as for connection help.
    /// </summary>
    private void menuHelpManual_Click(object sender, EventArgs e)
    {
      string cultureExtension = String.Empty;
      if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de")
      {
        cultureExtension = "\\" + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
      }
      try
      {
        Cursor.Current = Cursors.WaitCursor;
        Process.Start("hh.exe", "-800 \"" + Application.StartupPath + cultureExtension + "\\" + Strings.ProductName + ".chm\"")?.Dispose();
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Opens the product homepage in the system default browser; the address ends with the
    /// two-letter UI language code, for example "de".
    /// </summary>
    private void menuHelpHomepage_Click(object sender, EventArgs e)
    {
      try
      {
        Cursor.Current = Cursors.WaitCursor;

        string browser = WinOS.SystemDefaultBrowser;
        Process.Start(browser, "https://www.software-vendor.example/Software/RdClient/" + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// The splash form, constructed with true, serves as the modal About box.
    /// </summary>
    private void menuHelpAbout_Click(object sender, EventArgs e)
    {
      Splash splash = new Splash(true);
      try
      {
        splash.ShowDialog(this);
      }
      finally
      {
        splash.Dispose();
      }
    }

    /// <summary>
    /// After the registration dialog closes, the caption is rebuilt from the current file state.
    /// </summary>
    private void menuHelpRegistration_Click(object sender, EventArgs e)
    {
      using (RegForm regForm = new RegForm())
        regForm.ShowDialog(this);
      this.Caption = this.cnfFileValid ? this.configFile : String.Empty;
    }

    /// <summary>
    /// Starts the support tool by file name without the shell, passing a fixed argument string.
    /// ErrorDialog shows the system's error box, owned by this form, when the start fails; any
    /// exception that still reaches the catch only beeps.
    /// </summary>
    private void menuHelpSupportTool_Click(object sender, EventArgs e)
    {
      try
      {
        Process.Start(new ProcessStartInfo
        {
          FileName = "SupportTool.exe",
          Arguments = @"ZIPFILENAME=RdClient PRODUCTNAME=""RdClient"" LOGFILENAME=""RdClient_*.log"" REGKEYHOME=""HKLM\SOFTWARE\RdClient"" EVENTLOGNAME=RdClient",
          UseShellExecute = false,
          ErrorDialog = true,
          ErrorDialogParentHandle = this.Handle
        });
      }
      catch (Exception)
      {
        SystemSounds.Beep.Play();
      }
    }

    /// <summary>
    /// Acts only on desktop nodes (level 2); UpdateMenuStrips enables this button only while the
    /// selected node is connected.
    /// </summary>
    private void toolStripCtrlAltDel_Click(object sender, EventArgs e)
    {
      RdNode node = this.ConnectionPad.SelectedNode;
      if (node != null && node.Level == 2)
      {
        node.DesktopPad.SendCtrlAltDel();
      }
    }

    /// <summary>
    /// Same guard as Ctrl+Alt+Del; the screenshot itself is taken by the node's desktop pad.
    /// </summary>
    private void toolStripScreenshot_Click(object sender, EventArgs e)
    {
      RdNode node = this.ConnectionPad.SelectedNode;
      if (node != null && node.Level == 2)
      {
        node.DesktopPad.TakeScreenshot();
      }
    }

    /// <summary>
    /// Clears the local DNS resolver cache through a native call, then confirms it in the status
    /// strip with a beep.
    /// </summary>
    private void toolStripFlushDns_Click(object sender, EventArgs e)
    {
      NativeMethods.DnsFlushResolverCache();
      if (this.StatusUpdate != null)
        this.StatusUpdate(new StatusUpdateArgs(Strings.txtFlushDns, MessageLevel.Information, true));
    }


    #endregion

    #region common Methods

    /// <summary>
    /// Write-only property that rebuilds the whole window title on each set: "X 1.2 x64" for an
    /// empty value, and "X 1.2 x64 - C:\a.rdc" for a path, where X is the product name and 1.2 the
    /// version.
    /// </summary>
    private string Caption
    {
      set 
      {
        Text = Strings.ProductName + " " + Utilities.GetVersion(typeof(MainForm), true) + " x64";
        if (!String.IsNullOrEmpty(value))
          Text += " - " + value;
      }
    }

    #endregion

    #region Routines

    /// <summary>
    /// Opens a WMI scope on the remote root\cimv2 namespace with privileges enabled and the
    /// decrypted credential. A domain makes NTLM domain the authority. It then starts two remote
    /// processes through Win32_Process.Create: the first switches hibernation on, the second calls
    /// the power library's SetSuspendState.
    /// </summary>
    private static void HibernateSystem(string hostName, Credential credential)
    {
      ManagementScope scope = new ManagementScope(@"\\" + hostName + @"\root\cimv2");
      scope.Options.EnablePrivileges = true;
      scope.Options.Username = credential.UserName;
      scope.Options.Password = Talnevik.Password.Decrypt(credential.Password);
      if (!String.IsNullOrEmpty(credential.Domain))
        scope.Options.Authority = "ntlmdomain:" + credential.Domain;

      ManagementClass wmiProcess = null;

      try
      {
        wmiProcess = new ManagementClass(scope, new ManagementPath("Win32_Process"), new ObjectGetOptions());
        ManagementBaseObject inParams = wmiProcess.GetMethodParameters("Create");
        inParams["CommandLine"] = "powercfg -h on";
        wmiProcess.InvokeMethod("Create", inParams, null);
        inParams["CommandLine"] = "rundll32.exe powrprof.dll,SetSuspendState";
        wmiProcess.InvokeMethod("Create", inParams, null);
      }
      finally
      {
        if (wmiProcess != null)
          wmiProcess.Dispose();
      }
    }

    /// <summary>
    /// Sets up the same authenticated WMI scope as HibernateSystem, takes the first
    /// Win32_OperatingSystem instance returned and calls Win32Shutdown on it with the flags for the
    /// requested action.
    /// </summary>
    private static void ShutdownSystem(string hostName, Credential credential, ShutdownType type)
    {
      ManagementScope scope = new ManagementScope(@"\\" + hostName + @"\root\cimv2");
      scope.Options.EnablePrivileges = true;
      scope.Options.Username = credential.UserName;
      scope.Options.Password = Talnevik.Password.Decrypt(credential.Password);
      if (!String.IsNullOrEmpty(credential.Domain))
        scope.Options.Authority = "ntlmdomain:" + credential.Domain;

      ManagementClass wmiOS = null;

      try
      {
        wmiOS = new ManagementClass(scope, new ManagementPath("Win32_OperatingSystem"), new ObjectGetOptions());
        ManagementObjectCollection instances = wmiOS.GetInstances();
        ManagementObjectCollection.ManagementObjectEnumerator enums = instances.GetEnumerator();
        enums.MoveNext();
        ManagementObject os = (ManagementObject)enums.Current;

        ManagementBaseObject inParams = os.GetMethodParameters("Win32Shutdown");
        inParams["Reserved"] = "0";
        if (type == ShutdownType.Logoff)
        {
          // Each value adds the forced bit 4 to an action value, giving 4+0 for logoff, 4+2 for
          // reboot and 4+1 for shutdown.
          inParams["Flags"] = 4; //EWX_LOGOFF, EWX_forced
          os.InvokeMethod("Win32Shutdown", inParams, null);
        }
        else if (type == ShutdownType.Reboot)
        {
          inParams["Flags"] = 6; //EWX_REBOOT, EWX_forced
          os.InvokeMethod("Win32Shutdown", inParams, null);
        }
        else if (type == ShutdownType.Shutdown)
        {
          inParams["Flags"] = 5; //EWX_SHUTDOWN, EWX_forced
          os.InvokeMethod("Win32Shutdown", inParams, null);
        }
      }
      finally
      {
        if (wmiOS != null)
          wmiOS.Dispose();
      }
    }

    #region ServerMenuStrip

    /// <summary>
    /// Sets command states for the node's level: root (0), group (1) or desktop (2). Root and group
    /// always allow disconnect and host commands, because these recurse over the children; desktops
    /// depend on connection state, last online state, MAC addresses and Hyper-V host. It also
    /// rebuilds the connect-as submenu from the stored credentials.
    /// </summary>
    private void UpdateMenuStrips(RdNode node)
    {
      this.menuConnectionConnect.Enabled = this.toolStripConnectRDP.Enabled =
      this.toolStripConnectHyperV.Enabled = this.toolStripConnectVNC.Enabled =
        node.ConnectionState != ConnectionState.Connected && node.Level == 2;
      // A group therefore always allows Disconnect and gets the "all" tool tip, while a desktop
      // allows it only while connected.
      this.menuConnectionDisconnect.Enabled = this.toolStripDisconnect.Enabled = node.Level < 2 || node.ConnectionState == ConnectionState.Connected;
      this.menuConnectionDisconnect.ToolTipText = node.Level == 2 ?
          Strings.menuConnectionDisconnect_Tooltip :
          Strings.menuConnectionAllDisconnect_Tooltip;
      this.menuStripHostManager.Enabled = true;
      // Short-circuiting keeps node.Desktop untouched for levels 0 and 1. A desktop that is not
      // LastOnline, with no MAC address and an empty Hyper-V host, stays disabled and shows
      // HostManagerUpMsg.
      this.menuHostManagerStartup.Enabled = node.Level < 2 || (!node.LastOnline && ((node.Desktop.MACAddresses != null && node.Desktop.MACAddresses.Length > 0) || !String.IsNullOrEmpty(node.Desktop.HyperV.Host.Name)));
      // Nested choice: enabled on a group shows the "all up" hint, enabled on another level shows
      // no tip, and disabled shows the host-down-for-start hint.
      this.menuHostManagerStartup.ToolTipText = this.menuHostManagerStartup.Enabled ?
          node.Level == 1 ?
          Strings.HostManagerAllUpMsg :
          String.Empty :
          Strings.HostManagerUpMsg;
      this.menuHostManagerLogoff.Enabled = this.menuHostManagerReboot.Enabled = node.Level < 2 || node.LastOnline;
      this.menuHostManagerLogoff.ToolTipText = node.Level < 2 || this.menuHostManagerLogoff.Enabled ?
          String.Empty :
          Strings.HostManagerDownMsg;
      this.menuHostManagerReboot.ToolTipText = node.Level < 2 || this.menuHostManagerReboot.Enabled ?
          String.Empty :
          Strings.HostManagerDownMsg;
      this.menuHostManagerHibernate.Enabled = node.Level < 2 || node.LastOnline;
      this.menuHostManagerHibernate.ToolTipText = this.menuHostManagerHibernate.Enabled ?
          node.Level == 1 ?
          Strings.HostManagerAllDownMsg :
          String.Empty :
          Strings.HostManagerDownMsg;
      this.menuHostManagerShutdown.Enabled = node.Level < 2 || node.LastOnline;
      this.menuHostManagerShutdown.ToolTipText = this.menuHostManagerShutdown.Enabled ?
          node.Level == 1 ?
          Strings.HostManagerAllDownMsg :
          String.Empty :
          Strings.HostManagerDownMsg;
      // The NodeType test comes first, so Desktop settings are read only for desktop nodes.
      this.menuStripHyperVSnapshot.Enabled = node.NodeType == NodeType.Desktop && !String.IsNullOrEmpty(node.Desktop.HyperV.Host.Name);
      // Copying, and removing below, are allowed only while the desktop is disconnected; Edit
      // switches to a read-only "show" wording once it is not.
      this.menuConnectionCopy.Enabled = this.toolStripCopy.Enabled = node.Level == 2 && node.ConnectionState == ConnectionState.Disconnected;
      this.menuConnectionEdit.Enabled = this.toolStripEdit.Enabled = node.Level == 2;
      if (node.ConnectionState == ConnectionState.Disconnected)
      {
        this.menuConnectionEdit.Text = Strings.menuConnectionEdit_Text_Edit;
        this.menuConnectionEdit.ToolTipText = Strings.menuConnectionEdit_Tooltip_Edit;
      }
      else
      {
        this.menuConnectionEdit.Text = Strings.menuConnectionEdit_Text_Show;
        this.menuConnectionEdit.ToolTipText = Strings.menuConnectionEdit_Tooltip_Show;
      }
      this.menuConnectionRemove.Enabled = this.toolStripRemove.Enabled = (node.Level == 1 || (node.Level == 2 && node.ConnectionState == ConnectionState.Disconnected));
      this.menuConnectionMoveUp.Enabled = this.toolStripMoveUp.Enabled = (node.Level > 0 && node.Level <= 2 && node.Index > 0);
      // The level test guarantees a parent before GetNodeCount is called, because the root has
      // none.
      this.menuConnectionMoveDown.Enabled = this.toolStripMoveDown.Enabled = (node.Level > 0 && node.Level <= 2 && node.Index + 1 < node.Parent.GetNodeCount(false));
      this.toolStripCtrlAltDel.Enabled = node.ConnectionState == ConnectionState.Connected;
      this.toolStripScreenshot.Enabled = node.ConnectionState == ConnectionState.Connected;

      // Rebuilt on every update with one entry per stored credential; each entry's Tag carries the
      // credential that menuConnectionConnectUsers_Click reads.
      this.menuConnectionConnect.DropDownItems.Clear();
        ToolStripMenuItem subMenu;
        foreach (Credential credential in Setup.CredentialList)
        {
          subMenu = new ToolStripMenuItem(String.Format(Strings.menuConnectionConnectUsing, credential.Name));
          subMenu.Image = Images.user;
          subMenu.Tag = credential;
          subMenu.Click += menuConnectionConnectUsers_Click;
          this.menuConnectionConnect.DropDownItems.Add(subMenu);
        }
    }
    #endregion

    /// <summary>
    /// Stores the chosen credential as the default desktop type's credential, so it stays for later
    /// default connects too, and then connects with that type.
    /// </summary>
    private void menuConnectionConnectUsers_Click(object sender, EventArgs e)
    {
      ToolStripMenuItem menu = sender as ToolStripMenuItem;
      if (menu == null)
        return;

      RdNode node = this.ConnectionPad.SelectedNode;
      if(node.Desktop != null)
      {
        node.Desktop.Default.Credential = (Credential)menu.Tag;
        this.ConnectionConnect(node, node.Desktop.Default);
      }
    }

    /// <summary>
    /// Walks backwards because closing removes content from the list; only contents in Document
    /// state are closed, so the docked side pads stay.
    /// </summary>
    private void CloseAllDocuments()
    {
      for (int index = this.dockPanel.Contents.Count - 1; index >= 0; index--)
      {
        if (this.dockPanel.Contents[index] != null && this.dockPanel.Contents[index].DockHandler.DockState == DockState.Document)
        {
          IDockContent docContent = this.dockPanel.Contents[index];
          docContent.DockHandler.Close();
        }
      }
    }

    /// <summary>
    /// Raises ChangeLanguage first so texts follow the loaded culture, then restores window
    /// geometry, strip visibility and pad docking. The tree goes last.
    /// </summary>
    private void ApplySetup()
    {
      if (ChangeLanguage != null)
        ChangeLanguage();
      this.WindowState = Setup.AppSettings.WindowState;
      this.Top = Setup.AppSettings.Top;
      this.Left = Setup.AppSettings.Left;
      this.Width = Setup.AppSettings.Width;
      this.Height = Setup.AppSettings.Height;

      this.menuViewShowMenuStrip.Checked = this.menuStrip.Visible = Setup.AppSettings.ShowMenuStrip;
      this.menuViewShowToolStrip.Checked = this.toolStrip.Visible = Setup.AppSettings.ShowToolStrip;
      this.menuViewShowStatusStrip.Checked = this.statusStrip.Visible = Setup.AppSettings.ShowStatusStrip;

      this.connectionPad.DockPanel.DockLeftPortion = Setup.ConnectionPad.Width;
      this.connectionPad.Pane.DockState = Setup.ConnectionPad.AutoHide ? DockState.DockLeftAutoHide : DockState.DockLeft;
      this.connectionPad.DockHandler.AutoHidePortion = Setup.ConnectionPad.HideWidth;

      // Both right-hand pads are shown in the same panel and set its shared DockRightPortion, so
      // the protocol pad's width, set after this, is the one that stays.
      this.propertiesPad.DockPanel.DockRightPortion = Setup.PropertiesPad.Width;
      this.propertiesPad.Pane.DockState = Setup.PropertiesPad.AutoHide ? DockState.DockRightAutoHide : DockState.DockRight;
      this.propertiesPad.DockHandler.AutoHidePortion = Setup.PropertiesPad.HideWidth;

      this.protocolPad.DockPanel.DockRightPortion = Setup.ProtocolPad.Width;
      this.protocolPad.Pane.DockState = Setup.ProtocolPad.AutoHide ? DockState.DockRightAutoHide : DockState.DockRight;
      this.protocolPad.DockHandler.AutoHidePortion = Setup.ProtocolPad.HideWidth;

      this.menuViewShowRightPads.Checked = this.propertiesPad.Visible = this.protocolPad.Visible = Setup.AppSettings.ShowRightPads;

      this.connectionPad.ApplyRdView();
    }

    /// <summary>
    /// Mirror of ApplySetup: the tree is stored first, strip flags come from the check marks rather
    /// than from visibility, and auto-hide is true only in the left or right auto-hide dock state.
    /// </summary>
    private void StoreSetup()
    {
      this.connectionPad.StoreRdView();

      Setup.AppSettings.WindowState = this.WindowState;
      Setup.AppSettings.Top = this.Top;
      Setup.AppSettings.Left = this.Left;
      Setup.AppSettings.Width = this.Width;
      Setup.AppSettings.Height = this.Height;

      Setup.AppSettings.ShowMenuStrip = this.menuViewShowMenuStrip.Checked;
      Setup.AppSettings.ShowToolStrip = this.menuViewShowToolStrip.Checked;
      Setup.AppSettings.ShowStatusStrip = this.menuViewShowStatusStrip.Checked;
      Setup.AppSettings.ShowRightPads = this.menuViewShowRightPads.Checked;

      Setup.ConnectionPad.Width = this.connectionPad.DockPanel.DockLeftPortion;
      Setup.ConnectionPad.AutoHide = this.connectionPad.DockHandler.DockState == DockState.DockLeftAutoHide;
      Setup.ConnectionPad.HideWidth = this.connectionPad.DockHandler.AutoHidePortion;

      // Both right-hand pads read the panel's shared DockRightPortion, so they store the same
      // width.
      Setup.PropertiesPad.Width = this.propertiesPad.DockPanel.DockRightPortion;
      Setup.PropertiesPad.AutoHide = this.propertiesPad.DockHandler.DockState == DockState.DockRightAutoHide;
      Setup.PropertiesPad.HideWidth = this.propertiesPad.DockHandler.AutoHidePortion;

      Setup.ProtocolPad.Width = this.protocolPad.DockPanel.DockRightPortion;
      Setup.ProtocolPad.AutoHide = this.protocolPad.DockHandler.DockState == DockState.DockRightAutoHide;
      Setup.ProtocolPad.HideWidth = this.protocolPad.DockHandler.AutoHidePortion;
    }
    #endregion
  }
}
