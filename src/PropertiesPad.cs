/*
 * Shows the settings of the selected desktop node as a read-only, grouped, two-column list in a
 * dockable pad. The constructor builds a fixed set of rows, and the update handler addresses them
 * by position, so row order is shared state between the two. MainForm's PropertiesUpdate event
 * drives OnPropertiesUpdate, which blanks every value and refills them for desktop nodes.
 * ChangeLanguage drives OnChangeLanguage, which relabels captions, groups and rows from resources
 * and then replays the last update so the values are rendered in the new language.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Resources;
using System.Globalization;
using RdClient.Networking;
using RdClient.RdTreeView;
using RdClient.Properties;
using WeifenLuo.WinFormsUI.Docking;

namespace RdClient
{
    internal sealed partial class PropertiesPad : DockContent
    {
        /// <summary>
        /// Last node received from PropertiesUpdate, possibly null; it is kept so a language change
        /// can redraw the same node.
        /// </summary>
        private RdNode node;

        internal PropertiesPad()
        {
            InitializeComponent();
            this.Icon = Images.properties16;
            // Groups are added in this order because OnChangeLanguage labels them by position,
            // from prpPadGroup1 to prpPadGroup5.
            ListViewGroup groupConnection = new ListViewGroup("Connection");
            ListViewGroup groupCredential = new ListViewGroup("Credential");
            ListViewGroup groupSettings = new ListViewGroup("Settings");
            ListViewGroup groupRedirection = new ListViewGroup("Redirections");
            ListViewGroup groupGateway = new ListViewGroup("Gateway");
            this.listView.Groups.AddRange(new ListViewGroup[] { groupConnection, groupCredential, groupSettings, groupRedirection, groupGateway });
            // The 23 rows, indices 0 to 22, are written by position in OnPropertiesUpdate and
            // labelled by position from prpPadItem1 to prpPadItem23 in OnChangeLanguage, so
            // inserting or reordering a row means changing both.
            this.listView.Items.AddRange(new ListViewItem[] { new ListViewItem("Name",groupConnection), 
                new ListViewItem("Default Desktop", groupConnection), new ListViewItem("Computername",groupConnection), 
                new ListViewItem("Port",groupConnection), new ListViewItem("Resolution",groupConnection), 
                new ListViewItem("MAC Adresses",groupConnection), new ListViewItem("User Name",groupCredential), 
                new ListViewItem("Domain", groupCredential), new ListViewItem("Window Mode", groupSettings), 
                new ListViewItem("Admmin Mode", groupSettings), new ListViewItem("Audio Mode", groupSettings), 
                new ListViewItem("Enable Windows Key", groupSettings), new ListViewItem("Cache Bitmaps", groupSettings), 
                new ListViewItem("Allow Wallpaper", groupSettings), new ListViewItem("Allow Themes", groupSettings), 
                new ListViewItem("Disk Drives", groupRedirection), new ListViewItem("Printers", groupRedirection), 
                new ListViewItem("Ports", groupRedirection), new ListViewItem("Devices", groupRedirection), 
                new ListViewItem("Use Gateway", groupGateway), new ListViewItem("GW Server", groupGateway), 
                new ListViewItem("GW User Name", groupGateway), new ListViewItem("GW Domain", groupGateway)});
            // Each row starts with only its label; this empty sub item makes SubItems[1] exist,
            // and the update handler writes to it without checking.
            foreach (ListViewItem item in this.listView.Items)
                item.SubItems.Add(new ListViewItem.ListViewSubItem());
            this.listView.MouseHover += new EventHandler(this.OnMouseHover);

            MainForm.ChangeLanguage += new ChangeLanguageHandler(OnChangeLanguage);
            MainForm.PropertiesUpdate += new PropertiesUpdateHandler(this.OnPropertiesUpdate);
        }

        /// <summary>
        /// Hides the inherited Visible, so setting it also shows or hides the pad through the
        /// docking handler before the handler's visibility is refreshed; reading returns the base
        /// value.
        /// </summary>
        internal bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
                if (value)
                    this.DockHandler.Show();
                else
                    this.DockHandler.Hide();

                this.DockHandler.SetVisible();
            }
        }

        /// <summary>
        /// Every value cell is blanked first, so rows not set below show empty text instead of the
        /// previous node's values; this includes every row for null or non-desktop nodes.
        /// </summary>
        private void OnPropertiesUpdate(object sender, PropertiesUpdateArgs e)
        {
            // Stored before the early return so that a later language change can replay this node.
            this.node = e.ServerNode;
            if (this.listView.Items.Count == 0)
                return;

            this.SuspendLayout();

            foreach(ListViewItem item in this.listView.Items)
                item.SubItems[1].Text = String.Empty;

            if (this.node != null)
            {
                if (node.NodeType == NodeType.Desktop)
                {
                    this.listView.Items[0].SubItems[1].Text = node.Desktop.Name;
                    // Rows 1 and 3 come from the default desktop entry; when it is missing or of
                    // unknown type, both rows show the Unknown text.
                    DesktopType d = node.Desktop.Default;
                    if ((d == null) || (d.Type == DefaultType.Unknown))
                    {
                        this.listView.Items[1].SubItems[1].Text = Strings.Unknown;
                        this.listView.Items[3].SubItems[1].Text = Strings.Unknown;
                    }
                    else
                    {
                        this.listView.Items[1].SubItems[1].Text = d.Type.ToString();
                        this.listView.Items[3].SubItems[1].Text = d.Host.Port.ToString(CultureInfo.InvariantCulture);
                    }
                    if (node.Desktop.DefaultDesktop == DefaultType.HyperV)
                    {
                        this.listView.Items[2].SubItems[1].Text = node.Desktop.Hostname + " " + Strings.txtHostOnHyperVHost + " " + node.Desktop.HyperV.Host.Name;
                    }
                    else
                    {
                        this.listView.Items[2].SubItems[1].Text = node.Desktop.Hostname;
                    }

                    // A width of 0 leaves the resolution empty; otherwise width, height and colour
                    // depth are joined with x, so 1024, 768 and 16 give 1024x768x16.
                    if (node.DesktopWidth == 0)
                        this.listView.Items[4].SubItems[1].Text = String.Empty;
                    else
                        this.listView.Items[4].SubItems[1].Text = node.DesktopWidth.ToString(CultureInfo.InvariantCulture) + "x" + node.DesktopHeight.ToString(CultureInfo.InvariantCulture) + "x" + node.ColorDepth;
                    // A comma is appended after each address and the last character is then
                    // dropped, so A and B give A,B, which becomes A,B; with no addresses the trim
                    // is skipped and the row stays empty.
                    string display = String.Empty;
                    foreach(MACAddress macaddress in node.Desktop.MACAddresses)
                    {
                        display += (macaddress.Display() + ",");
                    }
                    if(node.Desktop.MACAddresses.Length > 0)
                        display = display.Substring(0, display.Length - 1);
                    this.listView.Items[5].SubItems[1].Text = display;
                    // Without a default desktop its rows stay empty, as cleared above.
                    if (d != null)
                    {
                        // An unresolvable credential shows Invalid in both the user and the domain
                        // rows rather than leaving them blank.
                        Credential credential = node.Desktop.Default.Credential.GetCredential();
                        if (credential == null)
                        {
                            this.listView.Items[6].SubItems[1].Text = Strings.Invalid;
                            this.listView.Items[7].SubItems[1].Text = Strings.Invalid;
                        }
                        else
                        {
                            this.listView.Items[6].SubItems[1].Text = credential.UserName;
                            this.listView.Items[7].SubItems[1].Text = credential.Domain;
                        }
                        this.listView.Items[8].SubItems[1].Text = (node.Desktop.Default.WindowMode == WindowMode.Fullscreen) ? Strings.txtFullscreen : Strings.txtEmbedded;
                        this.listView.Items[9].SubItems[1].Text = (node.Desktop.Default.AdminMode) ? Strings.Yes : Strings.No;
                        // Any audio mode other than these three leaves row 10 empty.
                        if (node.Desktop.Default.AudioMode == AudioMode.PlayOnClient)
                            this.listView.Items[10].SubItems[1].Text = Strings.txtPlayOnClient;
                        else if (node.Desktop.Default.AudioMode == AudioMode.PlayOnServer)
                            this.listView.Items[10].SubItems[1].Text = Strings.txtPlayOnServer;
                        else if (node.Desktop.Default.AudioMode == AudioMode.DoNotPlay)
                            this.listView.Items[10].SubItems[1].Text = Strings.txtDoNotPlay;
                        this.listView.Items[11].SubItems[1].Text = (node.Desktop.Default.WindowsKey) ? Strings.Yes : Strings.No;
                        this.listView.Items[12].SubItems[1].Text = (node.Desktop.Default.CacheBitmap) ? Strings.Yes : Strings.No;
                        this.listView.Items[13].SubItems[1].Text = (node.Desktop.Default.AllowWallpaper) ? Strings.Yes : Strings.No;
                        this.listView.Items[14].SubItems[1].Text = (node.Desktop.Default.AllowThemes) ? Strings.Yes : Strings.No;
                        this.listView.Items[15].SubItems[1].Text = (node.Desktop.Default.RedirectDisks) ? Strings.Yes : Strings.No;
                        this.listView.Items[16].SubItems[1].Text = (node.Desktop.Default.RedirectPrinters) ? Strings.Yes : Strings.No;
                        this.listView.Items[17].SubItems[1].Text = (node.Desktop.Default.RedirectPorts) ? Strings.Yes : Strings.No;
                        this.listView.Items[18].SubItems[1].Text = (node.Desktop.Default.RedirectDevices) ? Strings.Yes : Strings.No;
                    }
                    // Gateway rows 19 to 22 are filled whether or not a default desktop exists.
                    this.listView.Items[19].SubItems[1].Text = (node.Desktop.UseGateway) ? Strings.Yes : Strings.No;
                    this.listView.Items[20].SubItems[1].Text = node.Desktop.GatewayServer;
                    Credential gatewaycredential = node.Desktop.GatewayCredential.GetCredential();
                    if (gatewaycredential == null)
                    {
                        this.listView.Items[21].SubItems[1].Text = Strings.Invalid;
                        this.listView.Items[22].SubItems[1].Text = Strings.Invalid;
                    }
                    else
                    {
                        this.listView.Items[21].SubItems[1].Text = gatewaycredential.UserName;
                        this.listView.Items[22].SubItems[1].Text = gatewaycredential.Domain;
                    }
                }
            }
            this.ResumeLayout();
        }

        /// <summary>
        /// Stretches the value column over the width the label column leaves, minus 5 pixels: a 300
        /// pixel list with a 120 pixel label column gives 175.
        /// </summary>
        private void OnListViewResize(object sender, EventArgs e)
        {
            this.listView.Columns[1].Width = this.listView.Width - this.listView.Columns[0].Width - 5;
        }

        private void OnChangeLanguage()
        {
            Thread.CurrentThread.CurrentUICulture = Setup.AppSettings.Culture;
            // Group and row labels use computed key names, so they are read through a
            // ResourceManager on the base name Strings.RdClientResources.
            ResourceManager rm = new ResourceManager(Strings.RdClientResources, typeof(MainForm).Assembly);

            this.SuspendLayout();

            // Each text is applied only when non-null, so a missing resource keeps the current
            // caption instead of clearing it.
            string text = Strings.prpPadCaption;
            if (text != null)
                this.TabText = text;

            text = Strings.prpPadColumn1;
            if (text != null)
                this.columnHeader1.Text = text;
            text = Strings.prpPadColumn2;
            if (text != null)
                this.columnHeader2.Text = text;
            text = Strings.contextMenuPropertiesPadHelp;
            if (text != null)
                this.contextMenuPropertiesPadHelp.Text = text;

            // Labels are looked up by 1-based position: the first group reads prpPadGroup1 and row
            // index 5 reads prpPadItem6.
            for (int i = 0; i < this.listView.Groups.Count; i++)
            {
                text = rm.GetString("prpPadGroup" + (i + 1).ToString(CultureInfo.InvariantCulture), Setup.AppSettings.Culture);
                if (text != null)
                    this.listView.Groups[i].Header = text;
            }

            for (int i = 0; i < this.listView.Items.Count; i++)
            {
                text = rm.GetString("prpPadItem" + (i + 1).ToString(CultureInfo.InvariantCulture), Setup.AppSettings.Culture);
                if (text != null)
                    this.listView.Items[i].Text = "    " + text;
            }

            text = Strings.AutoHide;
            if (text != null)
            {
                // Only controls whose exact type is CurrentDockPaneCaption match this GetType
                // comparison; derived types are skipped.
                foreach (Control control in this.DockHandler.Pane.Controls)
                {
                    if (control.GetType() == typeof(CurrentDockPaneCaption))
                    {
                        CurrentDockPaneCaption caption = (CurrentDockPaneCaption)control;
                        caption.ButtonAutoHideToolTipText = text;
                    }
                }
            }

	        this.ResumeLayout();

            // Replays the stored node so that texts such as Yes, No and Unknown are rebuilt in the
            // new language.
            this.OnPropertiesUpdate(this, new PropertiesUpdateArgs(this.node));
        }

	    private void OnMouseHover(object sender, EventArgs e)
	    {
		    if (!this.Focused)
			    this.Focus();
	    }

	    private void contextMenuPropertiesPadHelp_Click(object sender, EventArgs e)
	    {
            // Only German gets a language subfolder: the path is <startup>\de\<product>.chm for
            // German and <startup>\<product>.chm for every other culture.
            string cultureExtension = string.Empty;
            if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de")
                cultureExtension = "\\" + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            try
            {
                // The finally restores the default cursor even if starting hh.exe throws; the
                // returned process may be null and is disposed at once.
                Cursor.Current = Cursors.WaitCursor;
                System.Diagnostics.Process.Start("hh.exe", "-800 \"" + System.Windows.Forms.Application.StartupPath + cultureExtension + "\\" + Strings.ProductName + ".chm::propertiespad.html\"")?.Dispose();
            }
            finally { Cursor.Current = Cursors.Default; }
	    }
    }
}
