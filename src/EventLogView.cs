/*
 * A Windows Forms user control that shows the entries of one Windows event log as a two-column
 * list of timestamp and message, with a text filter, column sorting, copying to the clipboard and
 * a help page. The constructor sets up the EventLog component, reads every existing entry into
 * itemBuffer through NewItem, and then UpdateView copies the entries that pass the filter into the
 * ListView. When a new entry is written, OnEntryWritten moves itself to the UI thread, appends the
 * entry to the same buffer and redraws the list, clearing the filter first if one is active.
 * itemBuffer holds every item built so far, the list shows a filtered subset of it, and the copy
 * command reads the whole buffer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using RdClient.Properties;

namespace RdClient
{
    /// <summary>
    /// Raised by the view when Source is empty while the list is filled, or when ProtocolName is
    /// longer than eight characters.
    /// </summary>
    [Serializable()]
    public sealed class EventLogViewException : Exception
    {
        public EventLogViewException()
            : base()
        {
        }

        public EventLogViewException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Called only when the runtime deserializes the exception; it can be private because the
        /// class is sealed.
        /// </summary>
        private EventLogViewException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public EventLogViewException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    internal sealed class EventLogView : System.Windows.Forms.UserControl
    {
        private const int WM_SETCURSOR = 0x0020;

        /// <summary>
        /// Applying the "explorer" sub-app name gives the ListView the Explorer visual style; the
        /// null ID list adds no further theme restriction.
        /// </summary>
        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "SetWindowTheme")]
        private static extern int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);

        /// <summary>
        /// Holds the sort column and direction across clicks, so a second click on the same column
        /// can reverse the order.
        /// </summary>
        private ListViewColumnSorter lvwColumnSorter;
        /// <summary>
        /// Every item built from the log, in the order it was read or received; items whose
        /// ImageIndex is -1 stay here but are never shown or copied.
        /// </summary>
        private List<ListViewItem> itemBuffer = new List<ListViewItem>();

        private System.ComponentModel.IContainer components;
        private System.Diagnostics.EventLog eventLog;
        private System.Windows.Forms.ListView lstEventLog;
        private System.Windows.Forms.ImageList imageList16;
        private System.Windows.Forms.TextBox txtFilter;
        private System.Windows.Forms.Button btnFilterDelete;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        internal System.Windows.Forms.ToolStripMenuItem contextMenuEventLogViewCopy;
        internal System.Windows.Forms.ColumnHeader clmDateTime;
        internal System.Windows.Forms.ColumnHeader clmMessage;
        internal System.Windows.Forms.ToolStripMenuItem contextMenuEventLogViewHelp;

        /// <summary>
        /// InitializeComponent must run first, because it sets the Source that FillList checks and
        /// the EntryWritten handler that adds later entries.
        /// </summary>
        internal EventLogView()
        {
            InitializeComponent();
            // With its window made here, InvokeRequired knows the UI thread before the pad shows.
            this.CreateHandle();

            // The sorter goes to the ListView at the first column click; until then the list keeps
            // the log's order.
            this.lvwColumnSorter = new ListViewColumnSorter();

            // If Source were empty this throws EventLogViewException, and the control is never
            // created.
            FillList();
        }

        /// <summary>
        /// Get and set the Source property of the underlying EventLog.
        /// This ensures, that the correct event log is displayed.
        /// </summary>
        internal string Source
        {
            get { return this.eventLog.Source; }

            set { this.eventLog.Source = value; }
        }

        /// <summary>
        /// Get and set the Log property of the underlying EventLog.
        /// This ensures, that the correct event log is displayed.
        /// </summary>
        internal string ProtocolName
        {
            get { return this.eventLog.Log; }

            set
            {
                // Checked before anything is registered, so a name that is too long leaves both
                // the source and the current log unchanged.
                if (value.Length > 8)
                {
                    throw new EventLogViewException("Maximum length (8 characters) of ProtocolName exceeded.");
                }

                // Registers a source named after the product for the given log only if no such
                // source exists yet; an existing source keeps the log it was registered with.
                if (!EventLog.SourceExists(Strings.ProductName))
                {
                    EventLog.CreateEventSource(Strings.ProductName, value);
                }

                this.eventLog.Log = value;
            }
        }

        /// <summary>
        /// Called when a new event is written to the connected event log.
        /// An active filter is cleared, so that the new event is displayed.
        /// </summary>
        private void OnEntryWritten(object sender, EntryWrittenEventArgs e)
        {
            // Entries can still arrive after the control is disposed, and touching its controls
            // then would fail.
            if (this.IsDisposed)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                // Queues the same handler with the same arguments on the UI thread and returns at
                // once, so the event log's thread never waits for the UI.
                this.BeginInvoke(new EntryWrittenEventHandler(this.OnEntryWritten), sender, e);
                return;
            }
            this.itemBuffer.Add(NewItem(e.Entry));

            // With no filter the list is rebuilt right away; otherwise clearing the text fires
            // OnTextChanged, which rebuilds it unfiltered so the new entry can be seen.
            if (String.IsNullOrEmpty(this.txtFilter.Text))
            {
                UpdateView();
            }
            else
            {
                this.txtFilter.Text = String.Empty;
            }
        }

        /// <summary>
        /// Fill the list with all available entries.
        /// </summary>
        private void FillList()
        {
            if (String.IsNullOrEmpty(this.Source))
            {
                throw new EventLogViewException("EventLog Source not defined.");
            }

            // Clearing first means a second call does not list any entry twice.
            this.itemBuffer.Clear();

            // Entries come in the order the log enumerates them, so the buffer and the unsorted
            // list follow that order.
            foreach (EventLogEntry entry in this.eventLog.Entries)
            {
                this.itemBuffer.Add(NewItem(entry));
            }

            UpdateView();
        }

        /// <summary>
        /// Creates a new ListViewItem based on a specified event log entry.
        /// </summary>
        private static ListViewItem NewItem(EventLogEntry entry)
        {
            ListViewItem item = new System.Windows.Forms.ListViewItem();
            // -1 marks an entry type with no icon; such items get no text or message column, and
            // UpdateView and the copy command skip them.
            item.ImageIndex = -1;

            // The indexes match the image list keys: 0 info, 1 warning, 2 error.
            if (entry.EntryType == EventLogEntryType.Information)
            {
                item.ImageIndex = 0;
            }
            else if (entry.EntryType == EventLogEntryType.Error)
            {
                item.ImageIndex = 2;
            }
            else if (entry.EntryType == EventLogEntryType.Warning)
            {
                item.ImageIndex = 1;
            }

            if ((item.ImageIndex >= 0) && (item.ImageIndex < 4))
            {
                // The invariant format gives day and month without the year, for example an entry
                // generated on 5 March at 14:07:09 shows as "05.03. 14:07:09".
                item.Text = String.Format(CultureInfo.InvariantCulture, "{0:dd.MM. HH:mm:ss}", entry.TimeGenerated);
                // Tag keeps the full DateTime value, which the shortened display text no longer
                // carries.
                item.Tag = entry.TimeGenerated;
                item.SubItems.Add(entry.Message);
            }

            return item;
        }

        /// <summary>
        /// Update the view based on the current filter input.
        /// </summary>
        private void UpdateView()
        {
            // Collects the shown subset first, so the ListView is rebuilt with one AddRange call.
            List<ListViewItem> viewDelta = new List<ListViewItem>();

            // With an empty buffer this method leaves the list as it is.
            if (this.itemBuffer.Count > 0)
            {
                bool noFilter = String.IsNullOrEmpty(this.txtFilter.Text);

                for (int i = 0; i < this.itemBuffer.Count; i++)
                {
                    if (this.itemBuffer[i].ImageIndex != -1)
                    {
                        // String.Contains compares ordinally, so the filter is case-sensitive; it
                        // matches either the timestamp text or the message, so typing "03."
                        // matches every entry from March.
                        if (noFilter || this.itemBuffer[i].Text.Contains(this.txtFilter.Text) || this.itemBuffer[i].SubItems[1].Text.Contains(this.txtFilter.Text))
                        {
                            viewDelta.Add(this.itemBuffer[i]);
                        }
                    }
                }

                ListViewItem[] items = viewDelta.ToArray();
                this.lstEventLog.BeginUpdate();
                // Clear has to come before AddRange, because the same item objects from the buffer
                // are added again on every rebuild.
                this.lstEventLog.Items.Clear();
                this.lstEventLog.Items.AddRange(items);
                this.lstEventLog.EndUpdate();

                if (this.lstEventLog.Items.Count > 0)
                {
                    // Selects and scrolls to the last row; in the unsorted list this is the last
                    // entry read or received.
                    this.lstEventLog.Items[this.lstEventLog.Items.Count - 1].Selected = true;
                    this.lstEventLog.EnsureVisible(this.lstEventLog.Items.Count - 1);
                }
            }
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // NOTE: WM_SETCURSOR is Message ID 0x0020
            if (m.Msg == WM_SETCURSOR && !this.ContainsFocus)
            {
                this.Focus();
                this.lstEventLog.Focus();
            }

            base.WndProc(ref m);
        }

        private void EventLogView_Load(object sender, EventArgs e)
        {
            // Runs at Load, when the list's window handle exists.
            SetWindowTheme(this.lstEventLog.Handle, "explorer", null);
        }

        private void OnVisibleChanged(object sender, EventArgs e)
        {
            // Rebuilds the list whenever the control becomes visible, with the current buffer and
            // filter.
            if (this.Visible)
            {
                this.UpdateView();
            }
        }

        /// <summary>
        /// When the column header of the listview is clicked.
        /// </summary>
        private void OnColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // Determine if clicked column is already the column that is being sorted.
            if (e.Column == this.lvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (this.lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    this.lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    this.lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                this.lvwColumnSorter.SortColumn = e.Column;
                this.lvwColumnSorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            this.lstEventLog.ListViewItemSorter = this.lvwColumnSorter;
            lstEventLog.Sort();
        }

        /// <summary>
        /// Filter the data contained in the listview.
        /// </summary>
        private void OnTextChanged(object sender, EventArgs e)
        {
            this.UpdateView();
        }

        /// <summary>
        /// Delete all characters in the filter.
        /// </summary>
        private void btnFilterDelete_Click(object sender, EventArgs e)
        {
            this.txtFilter.Text = String.Empty;
        }

        /// <summary>
        /// Prevent user from adjusting width
        /// </summary>
        private void OnColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            // Cancelling alone does not restore the width; NewWidth is also set back to the
            // column's current width, so the column stays fixed.
            e.Cancel = true;
            e.NewWidth = this.lstEventLog.Columns[e.ColumnIndex].Width;
        }

        /// <summary>
        /// Adjust columns width to fit remaining 
        /// </summary>
        private void OnListViewSizeChanged(object sender, EventArgs e)
        {
            // The message column takes whatever width the timestamp column leaves, less 5 pixels;
            // for example, a list 390 wide with a 110-pixel timestamp column gives 390 - 110 - 5 =
            // 275.
            this.lstEventLog.Columns[1].Width = this.lstEventLog.Width - this.lstEventLog.Columns[0].Width - 5;
        }

        private void contextMenuEventLogViewCopy_Click(object sender, EventArgs e)
        {
            // Copies the whole buffer, not just the filtered or selected rows, without the
            // entries UpdateView skips. Each line is timestamp, tab, message, CRLF.
            string buffer = string.Empty;

            foreach (ListViewItem item in this.itemBuffer)
            {
                if (item.ImageIndex != -1)
                    buffer += String.Format(CultureInfo.InvariantCulture, "{0}\t{1}\r\n", item.Text, item.SubItems[1].Text);
            }

            Clipboard.SetText(buffer);
        }

        private void contextMenuEventLogViewHelp_Click(object sender, EventArgs e)
        {
            string cultureExtension = String.Empty;

            // Only a German UI culture looks for the help file in a "de" subfolder; every other
            // culture uses the file in the startup folder.
            if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de")
            {
                cultureExtension = @"\" + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The result is StartupPath[\de]\<ProductName>.chm::protocolpad.html, passed to
                // hh.exe in quotes; Process.Start can return null, and the Process object, when
                // one is returned, is disposed at once.
                System.Diagnostics.Process.Start("hh.exe", "-800 \"" + Application.StartupPath + cultureExtension + @"\" + Strings.ProductName + ".chm::protocolpad.html\"")?.Dispose();
            }
            finally
            {
                // The finally block puts the cursor back even if starting hh.exe throws.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Dispose of the components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
                // eventLog is created without the components container, so it is disposed here on
                // its own.
                this.eventLog.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// SynchronizingObject = this asks for EntryWritten on the UI thread; Mono ignores it, so
        /// OnEntryWritten passes itself to the UI thread.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventLogView));
            this.eventLog = new System.Diagnostics.EventLog();
            this.lstEventLog = new System.Windows.Forms.ListView();
            this.clmDateTime = new System.Windows.Forms.ColumnHeader();
            this.clmMessage = new System.Windows.Forms.ColumnHeader();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuEventLogViewCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuEventLogViewHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList16 = new System.Windows.Forms.ImageList(this.components);
            this.txtFilter = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnFilterDelete = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.eventLog)).BeginInit();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // eventLog
            // 
            this.eventLog.EnableRaisingEvents = true;
            this.eventLog.Log = "RdClient";
            this.eventLog.Source = "RdClient";
            this.eventLog.SynchronizingObject = this;
            this.eventLog.EntryWritten += new System.Diagnostics.EntryWrittenEventHandler(this.OnEntryWritten);
            // 
            // lstEventLog
            // 
            this.lstEventLog.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lstEventLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lstEventLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmDateTime,
            this.clmMessage});
            this.lstEventLog.ContextMenuStrip = this.contextMenu;
            this.lstEventLog.FullRowSelect = true;
            this.lstEventLog.HideSelection = false;
            this.lstEventLog.Location = new System.Drawing.Point(0, 30);
            this.lstEventLog.MultiSelect = false;
            this.lstEventLog.Name = "lstEventLog";
            this.lstEventLog.ShowGroups = false;
            this.lstEventLog.ShowItemToolTips = true;
            this.lstEventLog.Size = new System.Drawing.Size(390, 276);
            this.lstEventLog.SmallImageList = this.imageList16;
            this.lstEventLog.TabIndex = 3;
            this.lstEventLog.TabStop = false;
            this.lstEventLog.UseCompatibleStateImageBehavior = false;
            this.lstEventLog.View = System.Windows.Forms.View.Details;
            this.lstEventLog.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnColumnClick);
            this.lstEventLog.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.OnColumnWidthChanging);
            this.lstEventLog.SizeChanged += new System.EventHandler(this.OnListViewSizeChanged);
            // 
            // clmDateTime
            // 
            this.clmDateTime.Text = "Timestamp";
            this.clmDateTime.Width = 110;
            // 
            // clmMessage
            // 
            this.clmMessage.Text = "Message";
            this.clmMessage.Width = 250;
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenuEventLogViewCopy,
            this.contextMenuEventLogViewHelp});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.ShowImageMargin = false;
            this.contextMenu.Size = new System.Drawing.Size(128, 70);
            // 
            // contextMenuEventLogViewCopy
            // 
            this.contextMenuEventLogViewCopy.Name = "contextMenuEventLogViewCopy";
            this.contextMenuEventLogViewCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.contextMenuEventLogViewCopy.Size = new System.Drawing.Size(127, 22);
            this.contextMenuEventLogViewCopy.Text = "Copy";
            this.contextMenuEventLogViewCopy.Click += new System.EventHandler(this.contextMenuEventLogViewCopy_Click);
            // 
            // contextMenuEventLogViewHelp
            // 
            this.contextMenuEventLogViewHelp.Name = "contextMenuEventLogViewHelp";
            this.contextMenuEventLogViewHelp.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.contextMenuEventLogViewHelp.Size = new System.Drawing.Size(127, 22);
            this.contextMenuEventLogViewHelp.Text = "Help";
            this.contextMenuEventLogViewHelp.Click += new System.EventHandler(this.contextMenuEventLogViewHelp_Click);
            // 
            // imageList16
            // 
            this.imageList16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList16.ImageStream")));
            this.imageList16.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList16.Images.SetKeyName(0, "info.ico");
            this.imageList16.Images.SetKeyName(1, "warning16.ico");
            this.imageList16.Images.SetKeyName(2, "error16.ico");
            // 
            // txtFilter
            // 
            this.txtFilter.Location = new System.Drawing.Point(50, 6);
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.Size = new System.Drawing.Size(140, 20);
            this.txtFilter.TabIndex = 4;
            this.txtFilter.TextChanged += new System.EventHandler(this.OnTextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Filter:";
            // 
            // btnFilterDelete
            // 
            this.btnFilterDelete.Location = new System.Drawing.Point(188, 6);
            this.btnFilterDelete.Name = "btnFilterDelete";
            this.btnFilterDelete.Size = new System.Drawing.Size(22, 22);
            this.btnFilterDelete.TabIndex = 6;
            this.btnFilterDelete.Text = "X";
            this.btnFilterDelete.UseVisualStyleBackColor = true;
            this.btnFilterDelete.Click += new System.EventHandler(this.btnFilterDelete_Click);
            // 
            // EventLogView
            // 
            this.AutoSize = true;
            this.Controls.Add(this.btnFilterDelete);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtFilter);
            this.Controls.Add(this.lstEventLog);
            this.Location = new System.Drawing.Point(6, 6);
            this.Name = "EventLogView";
            this.Size = new System.Drawing.Size(394, 310);
            this.Load += new System.EventHandler(this.EventLogView_Load);
            this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.eventLog)).EndInit();
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
