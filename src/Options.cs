/*
 * A modal dialog for editing the stored credential list, which holds a name, user name, domain and
 * encrypted password for each entry. When the dialog loads, it clones each entry from
 * Setup.CredentialList into a working list and puts its name at the same index in the combo box,
 * so that the two lists stay parallel. Add, Update and Remove change both lists together, and
 * selecting an entry decrypts its password into the fields. OK replaces the contents of
 * Setup.CredentialList with the working list. Cancel only closes the dialog, so the clones are
 * discarded. OnDataChanged runs after every edit and every text change to update which buttons are
 * enabled and to mark empty fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices.ActiveDirectory;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Diagnostics;

using Talnevik;
using RdClient.Properties;

namespace RdClient
{
    internal class Options : Form
    {
        /// <summary>
        /// Index i here and index i in CredentialListCombo.Items always refer to the same
        /// credential; any change must update both lists.
        /// </summary>
        private List<Credential> credentialList = new List<Credential>();
        private List<HyperV> hypervList = new List<HyperV>();
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button Ok;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Button Help;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabCredentialList;
        private System.Windows.Forms.ImageList imageList16;
        private System.Windows.Forms.TextBox CLPassword;
        private System.Windows.Forms.TextBox CLUsername;
        private System.Windows.Forms.Button CLRemove;
        private System.Windows.Forms.Button CLUpdate;
        private System.Windows.Forms.Button CLAdd;
        private System.Windows.Forms.ComboBox CredentialListCombo;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblDomain;
        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.ComboBox CLDomain;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox CLName;

        internal Options()
        {
            InitializeComponent();

            this.Icon = Icon.FromHandle(RdClient.Properties.Images.options.GetHicon());

            // The domain suggestions are filled only when Setup reports its domains ready;
            // otherwise the domain box stays a free text field with no choices.
            if (Setup.DomainsReady)
            {
                foreach (Domain domain in Setup.Domains)
                {
                    CLDomain.Items.Add(domain.Name);
                }
            }

            if (CLDomain.Items.Count > 0)
            {
                CLDomain.SelectedIndex = 0;
            }

            // Sets the starting button state and field colours, including when no domain was added
            // and no TextChanged event fired.
            OnDataChanged(this, new EventArgs());
        }

        private void OptionsDialog_Load(object sender, EventArgs e)
        {
            foreach (Credential entry in Setup.CredentialList)
            {
                // Working on clones means edits reach Setup only through OK.
                this.credentialList.Add((Credential)entry.Clone());
                this.CredentialListCombo.Items.Add(entry.Name);
            }

            if (this.CredentialListCombo.Items.Count > 0)
            {
                // Selecting an item fires CredentialList_SelectedIndexChanged, which fills the
                // edit fields from the first credential.
                CredentialListCombo.SelectedIndex = 0;
            }
        }

        private void CredentialList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is -1 when nothing is selected, for example after the last entry is
            // removed, and indexing the list then would throw.
            if (CredentialListCombo.SelectedIndex < 0)
                return;
            CLName.Text = this.credentialList[CredentialListCombo.SelectedIndex].Name;
            CLUsername.Text = this.credentialList[CredentialListCombo.SelectedIndex].UserName;
            CLDomain.Text = this.credentialList[CredentialListCombo.SelectedIndex].Domain;
            try
            {
                CLPassword.Text = Password.Decrypt(this.credentialList[CredentialListCombo.SelectedIndex].Password);
            }
            catch (CryptographicException)
            {
                // A password that cannot be decrypted is shown empty, so the field turns red and
                // must be typed again before Update stores a usable value.
                CLPassword.Text = String.Empty;
            }

            OnDataChanged(sender, e);
        }

        private void CLAdd_Click(object sender, EventArgs e)
        {
            // The name is not checked by OnDataChanged, so an entry can be added with an empty
            // name or the same name as another.
            Credential entry = new Credential(CLName.Text);
            entry.UserName = CLUsername.Text;
            entry.Domain = CLDomain.Text;
            entry.Password = Password.Encrypt(CLPassword.Text);
            
            this.credentialList.Add(entry);
            this.CredentialListCombo.Items.Add(CLName.Text);
            // Selecting by text picks the first combo item equal to the name; for a unique name
            // that is the new last item, and the selection refills the fields from it.
            this.CredentialListCombo.SelectedItem = CLName.Text;

            OnDataChanged(sender, e);
        }

        private void CLUpdate_Click(object sender, EventArgs e)
        {
            // Overwrites the selected entry in place; the button is enabled only while the combo
            // has items, and after load, add or remove an item is selected whenever any exist.
            this.credentialList[CredentialListCombo.SelectedIndex].Name = CLName.Text;
            this.credentialList[CredentialListCombo.SelectedIndex].UserName = CLUsername.Text;
            this.credentialList[CredentialListCombo.SelectedIndex].Domain = CLDomain.Text;
            this.credentialList[CredentialListCombo.SelectedIndex].Password = Password.Encrypt(CLPassword.Text);

            // Replacing the combo item keeps its text the same as the renamed credential.
            this.CredentialListCombo.Items[CredentialListCombo.SelectedIndex] = CLName.Text;

            OnDataChanged(sender, e);
        }

        private void CLRemove_Click(object sender, EventArgs e)
        {
            int sel = CredentialListCombo.SelectedIndex;

            // The same index is removed from both lists to keep them parallel.
            this.credentialList.RemoveAt(CredentialListCombo.SelectedIndex);
            CredentialListCombo.Items.RemoveAt(CredentialListCombo.SelectedIndex);

            if (CredentialListCombo.Items.Count > 0)
            {
                // Moves sel back to the last valid index; for example, removing index 2 of three
                // entries leaves two, so sel becomes 1, while removing index 0 keeps sel at 0,
                // which is now the next entry.
                for (; sel >= CredentialListCombo.Items.Count; sel--)
                    ;
                
                CredentialListCombo.SelectedIndex = sel;
            }

            OnDataChanged(sender, e);
        }

        private void OnDataChanged(object sender, EventArgs e)
        {
            // Add needs user name, domain and password, but not a name; Update and Remove need
            // only a non-empty list.
            CLAdd.Enabled = !String.IsNullOrEmpty(CLUsername.Text) && !String.IsNullOrEmpty(CLDomain.Text) && !String.IsNullOrEmpty(CLPassword.Text);
            CLUpdate.Enabled = CLRemove.Enabled = CredentialListCombo.Items.Count > 0;

            // An empty field gets a light red background; a filled one gets the normal window
            // colour.
            CLName.BackColor = !String.IsNullOrEmpty(CLName.Text) ? SystemColors.Window : Color.LightCoral;
            CLUsername.BackColor = !String.IsNullOrEmpty(CLUsername.Text) ? SystemColors.Window : Color.LightCoral;
            CLDomain.BackColor = !String.IsNullOrEmpty(CLDomain.Text) ? SystemColors.Window : Color.LightCoral;
            CLPassword.BackColor = !String.IsNullOrEmpty(CLPassword.Text) ? SystemColors.Window : Color.LightCoral;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Setup's list is emptied and refilled with the working objects themselves, so Setup
            // and this dialog share those instances afterwards.
            RdClient.Setup.CredentialList.Clear();

            foreach (Credential one in credentialList)
            {
                RdClient.Setup.CredentialList.Add(one);
            }

            this.Close();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            string cultureExtension = String.Empty;

            // A German UI culture reads the help file from a "de" subfolder; any other culture
            // uses the startup folder.
            if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de")
            {
                cultureExtension = @"\" + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The path is StartupPath[\de]\<ProductName>.chm::options.html, passed to hh.exe
                // in quotes; the Process object, if one is returned, is disposed at once.
                Process.Start("hh.exe", "-800 \"" + Application.StartupPath + cultureExtension + @"\" + Strings.ProductName + ".chm::options.html\"")?.Dispose();
            }
            finally
            {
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
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Options));
            this.Ok = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.Help = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabCredentialList = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.CLName = new System.Windows.Forms.TextBox();
            this.CLDomain = new System.Windows.Forms.ComboBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblDomain = new System.Windows.Forms.Label();
            this.lblUsername = new System.Windows.Forms.Label();
            this.CLPassword = new System.Windows.Forms.TextBox();
            this.CLUsername = new System.Windows.Forms.TextBox();
            this.CLRemove = new System.Windows.Forms.Button();
            this.CLUpdate = new System.Windows.Forms.Button();
            this.CLAdd = new System.Windows.Forms.Button();
            this.CredentialListCombo = new System.Windows.Forms.ComboBox();
            this.imageList16 = new System.Windows.Forms.ImageList(this.components);
            this.tabControl1.SuspendLayout();
            this.tabCredentialList.SuspendLayout();
            this.SuspendLayout();
            // 
            // Ok
            // 
            resources.ApplyResources(this.Ok, "Ok");
            this.Ok.Name = "Ok";
            this.Ok.UseVisualStyleBackColor = true;
            this.Ok.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // Cancel
            // 
            resources.ApplyResources(this.Cancel, "Cancel");
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Name = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            // 
            // Help
            // 
            resources.ApplyResources(this.Help, "Help");
            this.Help.Name = "Help";
            this.Help.UseVisualStyleBackColor = true;
            this.Help.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabCredentialList);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabCredentialList
            // 
            resources.ApplyResources(this.tabCredentialList, "tabCredentialList");
            this.tabCredentialList.Controls.Add(this.label1);
            this.tabCredentialList.Controls.Add(this.CLName);
            this.tabCredentialList.Controls.Add(this.CLDomain);
            this.tabCredentialList.Controls.Add(this.lblPassword);
            this.tabCredentialList.Controls.Add(this.lblDomain);
            this.tabCredentialList.Controls.Add(this.lblUsername);
            this.tabCredentialList.Controls.Add(this.CLPassword);
            this.tabCredentialList.Controls.Add(this.CLUsername);
            this.tabCredentialList.Controls.Add(this.CLRemove);
            this.tabCredentialList.Controls.Add(this.CLUpdate);
            this.tabCredentialList.Controls.Add(this.CLAdd);
            this.tabCredentialList.Controls.Add(this.CredentialListCombo);
            this.tabCredentialList.Name = "tabCredentialList";
            this.tabCredentialList.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // CLName
            // 
            resources.ApplyResources(this.CLName, "CLName");
            this.CLName.Name = "CLName";
            this.CLName.TextChanged += new System.EventHandler(this.OnDataChanged);
            // 
            // CLDomain
            // 
            resources.ApplyResources(this.CLDomain, "CLDomain");
            this.CLDomain.FormattingEnabled = true;
            this.CLDomain.Name = "CLDomain";
            this.CLDomain.TextChanged += new System.EventHandler(this.OnDataChanged);
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // lblDomain
            // 
            resources.ApplyResources(this.lblDomain, "lblDomain");
            this.lblDomain.Name = "lblDomain";
            // 
            // lblUsername
            // 
            resources.ApplyResources(this.lblUsername, "lblUsername");
            this.lblUsername.Name = "lblUsername";
            // 
            // CLPassword
            // 
            resources.ApplyResources(this.CLPassword, "CLPassword");
            this.CLPassword.Name = "CLPassword";
            this.CLPassword.TextChanged += new System.EventHandler(this.OnDataChanged);
            // 
            // CLUsername
            // 
            resources.ApplyResources(this.CLUsername, "CLUsername");
            this.CLUsername.Name = "CLUsername";
            this.CLUsername.TextChanged += new System.EventHandler(this.OnDataChanged);
            // 
            // CLRemove
            // 
            resources.ApplyResources(this.CLRemove, "CLRemove");
            this.CLRemove.Name = "CLRemove";
            this.CLRemove.UseVisualStyleBackColor = true;
            this.CLRemove.Click += new System.EventHandler(this.CLRemove_Click);
            // 
            // CLUpdate
            // 
            resources.ApplyResources(this.CLUpdate, "CLUpdate");
            this.CLUpdate.Name = "CLUpdate";
            this.CLUpdate.UseVisualStyleBackColor = true;
            this.CLUpdate.Click += new System.EventHandler(this.CLUpdate_Click);
            // 
            // CLAdd
            // 
            resources.ApplyResources(this.CLAdd, "CLAdd");
            this.CLAdd.Name = "CLAdd";
            this.CLAdd.UseVisualStyleBackColor = true;
            this.CLAdd.Click += new System.EventHandler(this.CLAdd_Click);
            // 
            // CredentialListCombo
            // 
            resources.ApplyResources(this.CredentialListCombo, "CredentialListCombo");
            this.CredentialListCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CredentialListCombo.FormattingEnabled = true;
            this.CredentialListCombo.Name = "CredentialListCombo";
            this.CredentialListCombo.SelectedIndexChanged += new System.EventHandler(this.CredentialList_SelectedIndexChanged);
            // 
            // imageList16
            // 
            this.imageList16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList16.ImageStream")));
            this.imageList16.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList16.Images.SetKeyName(0, "lock16.ico");
            this.imageList16.Images.SetKeyName(1, "unlock16.ico");
            // 
            // Options
            // 
            this.AcceptButton = this.Ok;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancel;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.Help);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.Ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Options";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OptionsDialog_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabCredentialList.ResumeLayout(false);
            this.tabCredentialList.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
