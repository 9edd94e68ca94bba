/*
 * Edits one remote desktop entry in a modal tabbed dialog. The constructor uses the edit mode and
 * the connection pad's selected node to choose which entry and folder it works on, then fills the
 * credential, domain and folder lists. The Load handler copies the entry's fields into the
 * controls, and Ok_Click copies them back and passes the entry to the pad as either an edit or an
 * add. In between, change handlers keep enable states, the light-coral highlight on empty required
 * fields and the OK button in step. Four credential property pairs encrypt passwords when read and
 * decrypt them when written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices.ActiveDirectory;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using global::Networking;
using Talnevik;
using RdClient.Networking;

namespace RdClient
{
	/// <summary>
	/// Everything the dialog shows comes from the desktop field. In Edit mode rdDesktop and
	/// rdFolder also point at the existing tree nodes so that EditNode receives them on OK.
	/// </summary>
	internal class Editor : Form
	{
		/// <summary>
		/// If no node is selected, every mode starts from a blank entry with no folder.
		/// </summary>
		public Editor(ConnectionPad connectionPad, EditMode mode)
		{
			this.connectionPad = connectionPad;
			if (connectionPad.SelectedNode != null)
			{
				if (mode != EditMode.Edit)
				{
					if (mode != EditMode.Copy)
					{
						if (mode == EditMode.Add)
						{
							this.desktop = new RemoteDesktop(string.Empty, DefaultType.Unknown);
							// A node at level 1 is taken as the folder itself. A deeper node gives
							// its parent, so the new entry lands in the same folder as the
							// selection.
							this.rdFolder = ((connectionPad.SelectedNode.Level == 1) ? connectionPad.SelectedNode : connectionPad.SelectedNode.Parent);
						}
					}
					else
					{
						// Copy works on a clone, so the source entry is untouched. rdDesktop stays
						// null and Ok_Click takes the AddNode path.
						this.desktop = (RemoteDesktop)connectionPad.SelectedNode.Desktop.Clone();
						this.rdFolder = connectionPad.SelectedNode.Parent;
					}
				}
				else
				{
					// Edit uses the node's own desktop object, so the field writes in Ok_Click
					// change it in place before EditNode runs. Cancel writes nothing.
					this.rdDesktop = connectionPad.SelectedNode;
					this.rdFolder = this.rdDesktop.Parent;
					this.desktop = this.rdDesktop.Desktop;
				}
			}
			else
			{
				this.desktop = new RemoteDesktop(string.Empty, DefaultType.Unknown);
			}
			this.mode = mode;
			// Must run before any control is touched below.
			this.InitializeComponent();
			base.Icon = Icon.FromHandle(Properties.Images.server_edit.GetHicon());
			// Each credential name goes into all four credential combos in the same order, so
			// index 0 means the same credential on every tab.
			foreach (Credential credential in Setup.CredentialList)
			{
				this.RDPCredentialList.Items.Add(credential.Name);
				this.HyperVCredentialList.Items.Add(credential.Name);
				this.VNCCredentialList.Items.Add(credential.Name);
				this.GWCredentialList.Items.Add(credential.Name);
			}
			// The domain combos are filled only when Setup.DomainsReady. Otherwise they stay empty
			// and the username Leave handlers have nothing to pick.
			if (Setup.DomainsReady)
			{
				foreach (Domain domain in Setup.Domains)
				{
					this.RDPDomain.Items.Add(domain.Name);
					this.HyperVDomain.Items.Add(domain.Name);
					this.VNCDomain.Items.Add(domain.Name);
					this.GWDomain.Items.Add(domain.Name);
				}
			}
			string folderName = string.Empty;
			if (this.rdFolder != null)
			{
				folderName = this.rdFolder.Text;
			}
			this.SelectFolderCombo.Items.Clear();
			foreach (Folder folder in connectionPad.Folders())
			{
				this.SelectFolderCombo.Items.Add(folder.Name);
			}
			// The select-folder radio and its combo are enabled, and the radio checked, only when
			// at least one folder exists. With none, CreateFolder is checked and a new folder name
			// is required.
			this.SelectFolder.Enabled= this.SelectFolder.Checked= this.SelectFolderCombo.Enabled=  this.SelectFolderCombo.Items.Count > 0;
			this.CreateFolder.Checked = !this.SelectFolder.Checked;
			if (this.SelectFolder.Enabled)
			{
				// folderName is never null here. FindStringExact matches the whole name, and the
				// fallback below picks the first folder when nothing matches.
				this.SelectFolderCombo.SelectedIndex = ((folderName == null) ? 0 : this.SelectFolderCombo.FindStringExact(folderName));
				if (this.SelectFolderCombo.SelectedIndex == -1 && this.SelectFolderCombo.Items.Count > 0)
				{
					this.SelectFolderCombo.SelectedIndex = 0;
				}
			}
			// SizeMode is Fixed, so this sets every tab header to 99 by 26 pixels.
			this.tabControl.ItemSize = new System.Drawing.Size(99, 26);
		}

		/// <summary>
		/// Copies the entry into the controls inside one Suspend/ResumeLayout pair, then sets the
		/// initial highlights and the OK state.
		/// </summary>
		private void EditDialog_Load(object sender, EventArgs e)
		{
			base.SuspendLayout();
			this.Text = string.Empty;
			// Copy shares the Add title. Only Edit puts the entry's name in the caption.
			switch (this.mode)
			{
				case EditMode.Add:
				case EditMode.Copy:
					this.Text = Properties.Strings.EditDialogAdd;
					break;
				case EditMode.Edit:
					this.Text = string.Format(CultureInfo.InvariantCulture, Properties.Strings.EditDialogEdit, this.desktop.Name);
					break;
			}
			this.ConnectionName.Text = this.desktop.Name;
			this.SuppressStatusCheck.Checked = this.desktop.SuppressStatusCheck;
			this.Description.Text = this.desktop.Description;
			this.HostName.Text = this.desktop.Hostname;
			// Unknown clears all three boxes, which leaves OK disabled until a default protocol is
			// chosen.
			switch (this.desktop.DefaultDesktop)
			{
				case DefaultType.RDP:
					this.RDPDefault.Checked = true;
					break;
				case DefaultType.VNC:
					this.VNCDefault.Checked = true;
					break;
				case DefaultType.HyperV:
					this.HyperVDefault.Checked = true;
					break;
				case DefaultType.Unknown:
					this.RDPDefault.Checked = false;
					this.VNCDefault.Checked = false;
					this.HyperVDefault.Checked = false;
					break;
			}
			// A stored port of 0 is read as unset and shown as the protocol default: 3389 for RDP,
			// 2179 for Hyper-V and 5900 for VNC. A new entry with RDP port 0 therefore shows 3389,
			// and OK stores 3389.
			this.RDPPort.Value = ((this.desktop.RDP.Host.Port == 0) ? 3389 : this.desktop.RDP.Host.Port);
			// The credential setters set the radio buttons and enable states. In Add mode they
			// ignore the value passed in.
			this.RDPUser = this.desktop.RDP.Credential;
			this.AdminMode.Checked = this.desktop.RDP.AdminMode;
			this.WindowsKeys.Checked = this.desktop.RDP.WindowsKey;
			this.CacheBitmaps.Checked = this.desktop.RDP.CacheBitmap;
			this.RedirectDiskDrives.Checked = this.desktop.RDP.RedirectDisks;
			this.RedirectPrinters.Checked = this.desktop.RDP.RedirectPrinters;
			this.RedirectDevices.Checked = this.desktop.RDP.RedirectDevices;
			this.RedirectPorts.Checked = this.desktop.RDP.RedirectPorts;
			this.AllowThemes.Checked = this.desktop.RDP.AllowThemes;
			this.AllowWallpaper.Checked = this.desktop.RDP.AllowWallpaper;
			// The list position is the enum's integer value, so each of these three-item combos
			// expects enum values 0 to 2 in display order.
			this.RDPAudioMode.SelectedIndex = (int)this.desktop.RDP.AudioMode;
			this.RDPWindowMode.SelectedIndex = (int)this.desktop.RDP.WindowMode;
			this.HyperVHostname.Text = this.desktop.HyperV.Host.Name;
			this.HyperVPort.Value = ((this.desktop.HyperV.Host.Port == 0) ? 2179 : this.desktop.HyperV.Host.Port);
			this.HyperVUser = this.desktop.HyperV.Credential;
			this.HyperVWindowMode.SelectedIndex = (int)this.desktop.HyperV.WindowMode;
			this.VNCPort.Value = ((this.desktop.VNC.Host.Port == 0) ? 5900 : this.desktop.VNC.Host.Port);
			this.VNCUser = this.desktop.VNC.Credential;
			this.UseGateway.Checked = this.desktop.UseGateway;
			// The GWServer setter also refreshes the gateway host field's highlight.
			this.GWServer = this.desktop.GatewayServer;
			this.GWUser = this.desktop.GatewayCredential;
			if (this.desktop.MACAddresses != null)
			{
				// Addresses are listed as their display strings in upper case.
				foreach (MACAddress macaddress in this.desktop.MACAddresses)
				{
					this.MACAddresses.Items.Add(macaddress.Display().ToUpper(CultureInfo.InvariantCulture));
				}
			}
			// Called directly because TextChanged may not have fired for these combos yet.
			this.SetBackColor(this.RDPCredentialList, null);
			this.SetBackColor(this.HyperVCredentialList, null);
			this.SetBackColor(this.VNCCredentialList, null);
			this.SetBackColor(this.GWCredentialList, null);
			this.UpdateButtons();
			base.ResumeLayout();
		}

		/// <summary>
		/// Writes every control back into the desktop object, rebuilds the MAC address array, then
		/// adds or edits through the connection pad and closes.
		/// </summary>
		private void Ok_Click(object sender, EventArgs e)
		{
			this.desktop.Name = this.ConnectionName.Text;
			this.desktop.SuppressStatusCheck = this.SuppressStatusCheck.Checked;
			this.desktop.Description = this.Description.Text;
			this.desktop.Hostname = this.HostName.Text;
			// UpdateButtons keeps OK disabled unless one box is checked. If none were checked,
			// DefaultDesktop would keep its earlier value.
			if (this.RDPDefault.Checked)
			{
				this.desktop.DefaultDesktop = DefaultType.RDP;
			}
			else if (this.HyperVDefault.Checked)
			{
				this.desktop.DefaultDesktop = DefaultType.HyperV;
			}
			else if (this.VNCDefault.Checked)
			{
				this.desktop.DefaultDesktop = DefaultType.VNC;
			}
			// The NumericUpDown range of 1 to 65535 keeps these casts in int range.
			this.desktop.RDP.Host.Port = (int)this.RDPPort.Value;
			this.desktop.RDP.Credential = this.RDPUser;
			this.desktop.RDP.AdminMode = this.AdminMode.Checked;
			this.desktop.RDP.WindowsKey = this.WindowsKeys.Checked;
			this.desktop.RDP.CacheBitmap = this.CacheBitmaps.Checked;
			this.desktop.RDP.RedirectDisks = this.RedirectDiskDrives.Checked;
			this.desktop.RDP.RedirectPrinters = this.RedirectPrinters.Checked;
			this.desktop.RDP.RedirectDevices = this.RedirectDevices.Checked;
			this.desktop.RDP.RedirectPorts = this.RedirectPorts.Checked;
			this.desktop.RDP.AllowThemes = this.AllowThemes.Checked;
			this.desktop.RDP.AllowWallpaper = this.AllowWallpaper.Checked;
			// Turns the list position back into the enum by parsing its decimal string. For
			// example, index 2 becomes the member whose value is 2.
			this.desktop.RDP.AudioMode = (AudioMode)Enum.Parse(typeof(AudioMode), this.RDPAudioMode.SelectedIndex.ToString(CultureInfo.InvariantCulture));
			this.desktop.RDP.WindowMode = (WindowMode)Enum.Parse(typeof(WindowMode), this.RDPWindowMode.SelectedIndex.ToString(CultureInfo.InvariantCulture));
			this.desktop.HyperV.Host.Name = this.HyperVHostname.Text;
			this.desktop.HyperV.Host.Port = (int)this.HyperVPort.Value;
			this.desktop.HyperV.Credential = this.HyperVUser;
			this.desktop.HyperV.WindowMode = (WindowMode)Enum.Parse(typeof(WindowMode), this.HyperVWindowMode.SelectedIndex.ToString(CultureInfo.InvariantCulture));
			this.desktop.VNC.Host.Port = (int)this.VNCPort.Value;
			this.desktop.VNC.Credential = this.VNCUser;
			this.desktop.UseGateway = this.UseGateway.Checked;
			// Read straight from the text box, because GWServer has no getter.
			this.desktop.GatewayServer = this.GWHostname.Text;
			this.desktop.GatewayCredential = this.GWUser;

            // The list replaces the stored addresses completely. Each item is parsed back from its
            // display string.
            MACAddress[] macAddresses = new MACAddress[this.MACAddresses.Items.Count];
			for (int i = 0; i < this.MACAddresses.Items.Count; i++)
			{
                macAddresses[i] = MACAddress.Parse((string)this.MACAddresses.Items[i]);
			}
			this.desktop.MACAddresses = macAddresses;
			// Edit passes the existing node, its original folder and the target folder. Add and
			// Copy pass the new or cloned desktop and the target folder name.
			if (this.mode == EditMode.Edit)
			{
				this.connectionPad.EditNode(this.rdDesktop, this.rdFolder, this.SelectedFolder);
			}
			else
			{
				this.connectionPad.AddNode(this.desktop, this.SelectedFolder);
			}
			base.Close();
		}

		private void Cancel_Click(object sender, EventArgs e)
		{
			base.Close();
		}

		/// <summary>
		/// Opens the compiled help at its editor page. Only a German UI looks in a "de" subfolder
		/// of the startup folder. Every other culture uses the startup folder itself.
		/// </summary>
		private void Help_Click(object sender, EventArgs e)
		{
			string cultureExtension = string.Empty;
			if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de")
			{
				cultureExtension = "\\" + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			}
			try
			{
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
				// The path becomes startup folder, optional \de, then the product name with
				// .chm::editor.html. Process.Start can return null, hence the null-conditional
				// Dispose.
				System.Diagnostics.Process.Start("hh.exe", "-800 \"" + Application.StartupPath + cultureExtension + "\\" + Properties.Strings.ProductName + ".chm::editor.html\"")?.Dispose();
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// The host name is copied from the connection name only when it is still empty, so a host
		/// the user typed is kept.
		/// </summary>
		private void ConnectionName_Leave(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(this.HostName.Text))
			{
				this.HostName.Text = this.ConnectionName.Text;
			}
		}

		/// <summary>
		/// Both text handlers re-colour the field and re-evaluate OK, because name and host are
		/// both required.
		/// </summary>
		private void ConnectionName_TextChanged(object sender, EventArgs e)
		{
			this.SetBackColor(sender, e);
			this.UpdateButtons();
		}

		private void HostName_TextChanged(object sender, EventArgs e)
		{
			this.SetBackColor(sender, e);
			this.UpdateButtons();
		}

		/// <summary>
		/// The host name drop-down offers the VMs of the Hyper-V host. Without a Hyper-V host the
		/// user is sent to that tab instead.
		/// </summary>
		private void HostName_DropDown(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(this.HyperVHostname.Text))
			{
				MessageBox.Show(Properties.Strings.HyperVNotDefined, Properties.Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.tabControl.SelectedTab = this.tabHyperV;
				this.HyperVHostname.Focus();
			}
			else
			{
				// The VM list is fetched only while HostName has no items. A failure leaves the
				// list empty, so the next drop-down tries again; other than an ArgumentException,
				// its message is shown.
				if (this.HostName.Items.Count == 0 && !string.IsNullOrEmpty(this.HyperVHostname.Text))
				{
					try
					{
						base.Cursor = Cursors.WaitCursor;
						Credential credential;
						// Builds the credential the same way the HyperVUser getter does, from the
						// saved list or from the typed fields with the password encrypted.
						if (HyperVSelectCredentialList.Checked)
							credential = new Credential(HyperVCredentialList.Text);
						else
							credential = new Credential(this.HyperVUsername.Text, Talnevik.Password.Encrypt(this.HyperVPassword.Text), this.HyperVDomain.Text);
						List<string> vmlist = HostManager.GetVMList(this.HyperVHostname.Text, credential.GetCredential());
						this.HostName.Items.Clear();
						foreach (string text in vmlist)
						{
							this.HostName.Items.Add(text);
						}
					}
					catch(ArgumentException)
					{
					}
					catch(Exception ex)
					{
						MessageBox.Show(ex.Message, Properties.Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					finally
					{
						base.Cursor = Cursors.Default;
					}
				}
			}
		}

		/// <summary>
		/// Makes the three default checkboxes act like radio buttons. All are cleared, then the
		/// clicked one is checked by control name, so clicking the checked box leaves it checked.
		/// </summary>
		private void OnDefaultClick(object sender, EventArgs e)
		{
			this.RDPDefault.Checked = false;
			this.HyperVDefault.Checked = false;
			this.VNCDefault.Checked = false;
			CheckBox defaultType = (CheckBox)sender;
			if (defaultType.Name == "RDPDefault")
			{
				this.RDPDefault.Checked = true;
			}
			else if (defaultType.Name == "HyperVDefault")
			{
				this.HyperVDefault.Checked = true;
			}
			else if (defaultType.Name == "VNCDefault")
			{
				this.VNCDefault.Checked = true;
			}
			this.UpdateButtons();
		}

		/// <summary>
		/// Wired to both folder radios. Each enables only its own input.
		/// </summary>
		private void SelectFolder_StateChanged(object sender, EventArgs e)
		{
			this.CreateFolderText.Enabled = this.CreateFolder.Checked;
			this.SelectFolderCombo.Enabled = this.SelectFolder.Checked;
			this.UpdateButtons();
		}

		private void CreateFolderText_TextChanged(object sender, EventArgs e)
		{
			this.SetBackColor(sender, e);
			this.UpdateButtons();
		}

		private void RDPSelect_StateChanged(object sender, EventArgs e)
		{
			this.RDPCredentialList.Enabled = this.RDPSelectCredentialList.Checked;
			// The individual fields are enabled only while the individual radio is checked.
			this.RDPUsernameLabel.Enabled=this.RDPUsername.Enabled=this.RDPDomainLabel.Enabled=this.RDPDomain.Enabled=this.RDPPasswordLabel.Enabled=this.RDPPassword.Enabled = this.RDPSelectIndividualCredential.Checked;
			if (this.RDPSelectCredentialList.Checked)
			{
				// Switching to the saved list picks the first credential when nothing is selected
				// yet.
				if (this.RDPCredentialList.SelectedIndex == -1 && this.RDPCredentialList.Items.Count > 0)
				{
					this.RDPCredentialList.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// On leaving the username with an empty domain, the first known domain is filled in, if
		/// any exist.
		/// </summary>
		private void RDPUsername_Leave(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(this.RDPDomain.Text))
			{
				if (this.RDPDomain.Items.Count > 0)
				{
					this.RDPDomain.SelectedIndex = 0;
				}
			}
		}

		private void HyperVHostname_TextChanged(object sender, EventArgs e)
		{
			// This chain enables every Hyper-V control, and the Hyper-V default box, only while a
			// Hyper-V host name is entered.
			this.HyperVSelectCredentialList.Enabled = this.HyperVSelectIndividualCredential.Enabled = (this.HyperVWindowModeLabel.Enabled = (this.HyperVWindowMode.Enabled = this.HyperVLabel.Enabled = (this.HyperVPort.Enabled = (this.HyperVDefault.Enabled = !string.IsNullOrEmpty(this.HyperVHostname.Text)))));
			// Once the host is cleared, a disabled box cannot remain the chosen default.
			if (!this.HyperVDefault.Enabled)
			{
				this.HyperVDefault.Checked = false;
			}
		}

		private void HyperVSelect_StateChanged(object sender, EventArgs e)
		{
			// Also checks the radios' Enabled state. Their EnabledChanged events run this handler,
			// so clearing the host disables the credential fields as well.
			this.HyperVCredentialList.Enabled = this.HyperVSelectCredentialList.Enabled && this.HyperVSelectCredentialList.Checked;
			this.HyperVUsernameLabel.Enabled=this.HyperVUsername.Enabled=this.HyperVDomainLabel.Enabled=this.HyperVDomain.Enabled=this.HyperVPasswordLabel.Enabled=this.HyperVPassword.Enabled = (this.HyperVSelectIndividualCredential.Enabled && this.HyperVSelectIndividualCredential.Checked);
			if (this.HyperVSelectCredentialList.Checked)
			{
				if (this.HyperVCredentialList.SelectedIndex == -1 && this.HyperVCredentialList.Items.Count > 0)
				{
					this.HyperVCredentialList.SelectedIndex = 0;
				}
			}
		}

		private void HyperVUsername_Leave(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(this.HyperVDomain.Text))
			{
				if (this.HyperVDomain.Items.Count > 0)
				{
					this.HyperVDomain.SelectedIndex = 0;
				}
			}
		}

		private void VNCSelect_StateChanged(object sender, EventArgs e)
		{
			// Unlike Hyper-V and gateway, these radios are never disabled, so only Checked
			// matters.
			this.VNCCredentialList.Enabled = this.VNCSelectCredentialList.Checked;
			this.VNCUsernameLabel.Enabled=this.VNCUsername.Enabled=this.VNCDomainLabel.Enabled=this.VNCDomain.Enabled=this.VNCPasswordLabel.Enabled=this.VNCPassword.Enabled = this.VNCSelectIndividualCredential.Checked;
			if (this.VNCSelectCredentialList.Checked)
			{
				if (this.VNCCredentialList.SelectedIndex == -1 && this.VNCCredentialList.Items.Count > 0)
				{
					this.VNCCredentialList.SelectedIndex = 0;
				}
			}
		}

		private void VNCUsername_Leave(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(this.VNCDomain.Text))
			{
				if (this.VNCDomain.Items.Count > 0)
				{
					this.VNCDomain.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// Runs on both Checked and Enabled changes of the gateway radios. Gateway_CheckedChanged
		/// therefore reaches it through the radios' EnabledChanged events.
		/// </summary>
		private void GWSelect_StateChanged(object sender, EventArgs e)
		{
			this.GWCredentialList.Enabled = this.GWSelectCredentialList.Enabled && this.GWSelectCredentialList.Checked;
			this.GWUsernameLabel.Enabled=this.GWUsername.Enabled=this.GWDomainLabel.Enabled=this.GWDomain.Enabled=this.GWPasswordLabel.Enabled=this.GWPassword.Enabled = (this.GWSelectIndividualCredential.Enabled && this.GWSelectIndividualCredential.Checked);
			if (this.GWSelectCredentialList.Checked)
			{
				if (this.GWCredentialList.SelectedIndex == -1 && this.GWCredentialList.Items.Count > 0)
				{
					this.GWCredentialList.SelectedIndex = 0;
				}
			}
		}

		private void Gateway_CheckedChanged(object sender, EventArgs e)
		{
			// The gateway host and credential radios are usable only while UseGateway is checked.
			this.GWSelectCredentialList.Enabled = this.GWSelectIndividualCredential.Enabled = (this.GWHostname.Enabled = this.UseGateway.Checked);
		}

		private void GWUsername_Leave(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(this.GWDomain.Text) && this.GWDomain.Items.Count > 0)
			{
				this.GWDomain.SelectedIndex = 0;
			}
		}

		private void MACAddress_KeyDown(object sender, KeyEventArgs e)
		{
			// Digits and A to F pass, while letters G to Z, keys above them and any Ctrl or Alt
			// chord are dropped. Numeric keypad digits also have codes above Keys.F and are
			// dropped.
			if (e.KeyCode > Keys.F || e.Control || e.Alt)
			{
				// Suppressing the key press keeps the character from reaching the mask at all.
				e.SuppressKeyPress = true;
				if (this.MACAddressText.BeepOnError)
				{
					System.Media.SystemSounds.Beep.Play();
				}
			}
		}

		private void MACAddresses_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Loads the selected address into the edit box for change or removal.
			this.MACAddressText.Text = (string)this.MACAddresses.SelectedItem ?? string.Empty;
			this.MACAddressRemove.Enabled = (this.MACAddressUpdate.Enabled = true);
		}

		/// <summary>
		/// Compares the text exactly, case included, with each listed entry. A duplicate plays the
		/// asterisk sound and adds nothing; text that fails MACAddress.Validate beeps.
		/// </summary>
		private void MACAddressAdd_Click(object sender, EventArgs e)
		{
			bool exists = false;
			foreach (object obj in this.MACAddresses.Items)
			{
				string value = (string)obj;
				if (value == this.MACAddressText.Text)
				{
					exists = true;
					break;
				}
			}
			if (exists)
			{
				System.Media.SystemSounds.Asterisk.Play();
			}
			else
			{
				if (!MACAddress.Validate(this.MACAddressText.Text))
				{
					System.Media.SystemSounds.Beep.Play();
				}
				else
				{
					this.MACAddresses.Items.Add(this.MACAddressText.Text);
					// Remove and Update become usable once at least one address is listed.
					this.MACAddressRemove.Enabled = (this.MACAddressUpdate.Enabled = (this.MACAddresses.Items.Count > 0));
				}
			}
		}

		private void MACAddressUpdate_Click(object sender, EventArgs e)
		{
			this.MACAddresses.SelectedItem = this.MACAddressText.Text;
		}

		private void MACAddressRemove_Click(object sender, EventArgs e)
		{
			this.MACAddresses.Items.Remove(this.MACAddresses.SelectedItem);
			// Both buttons stay disabled until another item is selected.
			this.MACAddressRemove.Enabled = (this.MACAddressUpdate.Enabled = false);
		}

		/// <summary>
		/// Pings the host first. If that succeeds, the list is cleared and refilled from the
		/// network, WMI and NDIS lookups in that order, skipping display strings already listed.
		/// </summary>
		private void GetMACAddress_Click(object sender, EventArgs e)
		{
			try
			{
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
				if (!NetworkManager.Ping(this.HostName.Text))
				{
					MessageBox.Show(string.Format(Setup.AppSettings.Culture, Properties.Strings.GetMACPingTestFailed, this.HostName.Text), Properties.Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					System.Windows.Forms.Cursor.Current = Cursors.Default;
				}
				else
				{
					// The list is cleared before the lookups, so an exception part-way through
					// leaves only the addresses found so far.
					this.MACAddresses.Items.Clear();
					System.Net.IPAddress[] addresses = NetworkManager.ResolveIPAddress(this.HostName.Text);
					MACAddress[] PhysicalAddressesNetwork = NetworkManager.ResolvePhysicalAddressNetwork(addresses);
					MACAddress[] PhysicalAddressesWMI = NetworkManager.ResolvePhysicalAddressWMI(this.HostName.Text, null);
					MACAddress[] PhysicalAddressesNDIS = NetworkManager.ResolvePhysicalAddressNDIS(this.HostName.Text, null);
					foreach (MACAddress macaddress in PhysicalAddressesNetwork)
					{
						if (!this.MACAddresses.Items.Contains(macaddress.Display()))
						{
							this.MACAddresses.Items.Add(macaddress.Display());
						}
					}
					foreach (MACAddress macaddress in PhysicalAddressesWMI)
					{
						if (!this.MACAddresses.Items.Contains(macaddress.Display()))
						{
							this.MACAddresses.Items.Add(macaddress.Display());
						}
					}
					foreach (MACAddress macaddress in PhysicalAddressesNDIS)
					{
						if (!this.MACAddresses.Items.Contains(macaddress.Display()))
						{
							this.MACAddresses.Items.Add(macaddress.Display());
						}
					}
				}
			}
			catch (Exception ex)
			{
				// The message box title is the host name formatted into the txtHostname string.
				MessageBox.Show(ex.Message, string.Format(Setup.AppSettings.Culture, Properties.Strings.txtHostname, this.HostName.Text), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// An enabled empty field turns light coral. A disabled or filled field gets the window
		/// colour, or the tab control's colour when visual styles are off. An empty username box
		/// that becomes disabled returns to normal colour.
		/// </summary>
		private void SetBackColor(object sender, EventArgs e)
		{
			Control control = (Control)sender;
			Color systemColor = VisualStyleInformation.IsEnabledByUser ? SystemColors.Window : this.tabControl.BackColor;
			control.BackColor = ((!control.Enabled || !string.IsNullOrEmpty(control.Text)) ? systemColor : Color.LightCoral);
		}

		private void SetDefaultBackColor(object sender, EventArgs e)
		{
			Color systemColor = VisualStyleInformation.IsEnabledByUser ? SystemColors.Window : this.tabControl.BackColor;
			// RDP and VNC are flagged while no default is chosen.
			this.RDPDefault.BackColor = (this.VNCDefault.BackColor = ((this.RDPDefault.Checked || this.HyperVDefault.Checked || this.VNCDefault.Checked) ? systemColor : Color.LightCoral));
			// Hyper-V is flagged only while it is enabled and no default is chosen, so without a
			// Hyper-V host it is not highlighted.
			this.HyperVDefault.BackColor = ((this.HyperVDefault.Enabled && !this.RDPDefault.Checked && !this.HyperVDefault.Checked && !this.VNCDefault.Checked) ? Color.LightCoral : systemColor);
		}

		/// <summary>
		/// OK is enabled only when all of these hold: the pad's selected node is absent, Ready or
		/// Disconnected; name and host are filled; a default protocol is checked; and an existing
		/// folder is selected or a new folder name is typed. Editing while the selected node is in
		/// any other state keeps OK disabled.
		/// </summary>
		private void UpdateButtons()
		{
			bool enabled;
			if (this.connectionPad.SelectedNode == null || this.connectionPad.SelectedNode.ConnectionState == ConnectionState.Ready || this.connectionPad.SelectedNode.ConnectionState == ConnectionState.Disconnected)
			{
				if (!string.IsNullOrEmpty(this.ConnectionName.Text) && !string.IsNullOrEmpty(this.HostName.Text))
				{
					if (this.RDPDefault.Checked || this.HyperVDefault.Checked || this.VNCDefault.Checked)
					{
						bool folderSelected = this.SelectFolder.Checked && this.SelectFolderCombo.SelectedIndex > -1;
						enabled= (folderSelected || (this.CreateFolder.Checked && !string.IsNullOrEmpty(this.CreateFolderText.Text)));
					}
					else
					{
						enabled = false;
					}
				}
				else
				{
					enabled = false;
				}
			}
			else
			{
				enabled= false;
			}
			this.btnOk.Enabled = enabled;
		}

		/// <summary>
		/// Starts from the current folder's name, or empty when there is none. A different combo
		/// choice wins. Otherwise the typed new folder name is used when it matches no listed
		/// folder, so typing "Test" with no such folder returns "Test".
		/// </summary>
		private string SelectedFolder
		{
			get
			{
				string folder = string.Empty;
				if (this.rdFolder != null)
				{
					folder = this.rdFolder.Text;
				}
				if (this.SelectFolder.Checked && (string)this.SelectFolderCombo.SelectedItem != folder)
				{
					folder = (string)this.SelectFolderCombo.SelectedItem;
				}
				else
				{
					if (this.CreateFolder.Checked && this.SelectFolderCombo.FindStringExact(this.CreateFolderText.Text) == -1)
					{
						folder = this.CreateFolderText.Text;
					}
				}
				return folder;
			}
		}

		/// <summary>
		/// The getter returns either a reference to a saved credential by name or an individual one
		/// with the password encrypted. In Edit and Copy modes, a password that fails to decrypt is
		/// shown empty.
		/// </summary>
		private Credential RDPUser
		{
			get
			{
				return this.RDPSelectCredentialList.Checked ? new Credential(this.RDPCredentialList.Text) : new Credential(this.RDPUsername.Text, Talnevik.Password.Encrypt(this.RDPPassword.Text), this.RDPDomain.Text);
			}
			set
			{
				switch (this.mode)
				{
					case EditMode.Add:
						if (this.RDPCredentialList.Items.Count > 0)
						{
							this.RDPSelectCredentialList.Checked = true;
							this.RDPCredentialList.SelectedIndex = 0;
						}
						else
						{
							this.RDPSelectIndividualCredential.Checked = true;
						}
						break;
					case EditMode.Edit:
					case EditMode.Copy:
						if (value.UseCredentialList)
						{
							this.RDPSelectCredentialList.Checked = true;
							this.RDPCredentialList.Text = value.Name;
						}
						else
						{
							this.RDPSelectIndividualCredential.Checked = true;
							this.RDPUsername.Text = value.UserName;
							this.RDPDomain.Text = value.Domain;
							try
							{
								this.RDPPassword.Text = Talnevik.Password.Decrypt(value.Password);
							}
							catch (System.Security.Cryptography.CryptographicException)
							{
								this.RDPPassword.Text = string.Empty;
							}
						}
						break;
				}
				// Called directly because assigning Checked raises no event when the value is
				// unchanged, and the enable states must still match.
				this.RDPSelect_StateChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Same pattern as RDPUser, applied to the Hyper-V controls.
		/// </summary>
		private Credential HyperVUser
		{
			get
			{
				return this.HyperVSelectCredentialList.Checked ? new Credential(this.HyperVCredentialList.Text) : new Credential(this.HyperVUsername.Text, Talnevik.Password.Encrypt(this.HyperVPassword.Text), this.HyperVDomain.Text);
			}
			set
			{
				switch (this.mode)
				{
					case EditMode.Add:
						if (this.HyperVCredentialList.Items.Count > 0)
						{
							this.HyperVSelectCredentialList.Checked = true;
							this.HyperVCredentialList.SelectedIndex = 0;
						}
						else
						{
							this.HyperVSelectIndividualCredential.Checked = true;
						}
						break;
					case EditMode.Edit:
					case EditMode.Copy:
						if (value.UseCredentialList)
						{
							this.HyperVSelectCredentialList.Checked = true;
							this.HyperVCredentialList.Text = value.Name;
						}
						else
						{
							this.HyperVSelectIndividualCredential.Checked = true;
							this.HyperVUsername.Text = value.UserName;
							this.HyperVDomain.Text = value.Domain;
							try
							{
								this.HyperVPassword.Text = Talnevik.Password.Decrypt(value.Password);
							}
							catch (System.Security.Cryptography.CryptographicException)
							{
								this.HyperVPassword.Text = string.Empty;
							}
						}
						break;
				}
				this.HyperVSelect_StateChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Same pattern as RDPUser, applied to the VNC controls.
		/// </summary>
		private Credential VNCUser
		{
			get
			{
				return this.VNCSelectCredentialList.Checked ? new Credential(this.VNCCredentialList.Text) : new Credential(this.VNCUsername.Text, Talnevik.Password.Encrypt(this.VNCPassword.Text), this.VNCDomain.Text);
			}
			set
			{
				switch (this.mode)
				{
					case EditMode.Add:
						if (this.VNCCredentialList.Items.Count > 0)
						{
							this.VNCSelectCredentialList.Checked = true;
							this.VNCCredentialList.SelectedIndex = 0;
						}
						else
						{
							this.VNCSelectIndividualCredential.Checked = true;
						}
						break;
					case EditMode.Edit:
					case EditMode.Copy:
						if (value.UseCredentialList)
						{
							this.VNCSelectCredentialList.Checked = true;
							this.VNCCredentialList.Text = value.Name;
						}
						else
						{
							this.VNCSelectIndividualCredential.Checked = true;
							this.VNCUsername.Text = value.UserName;
							this.VNCDomain.Text = value.Domain;
							try
							{
								this.VNCPassword.Text = Talnevik.Password.Decrypt(value.Password);
							}
							catch (System.Security.Cryptography.CryptographicException)
							{
								this.VNCPassword.Text = string.Empty;
							}
						}
						break;
				}
				this.VNCSelect_StateChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Same pattern as RDPUser, applied to the gateway controls.
		/// </summary>
		private Credential GWUser
		{
			get
			{
				return this.GWSelectCredentialList.Checked ? new Credential(this.GWCredentialList.Text) : new Credential(this.GWUsername.Text, Talnevik.Password.Encrypt(this.GWPassword.Text), this.GWDomain.Text);
			}
			set
			{
				switch (this.mode)
				{
					case EditMode.Add:
						if (this.GWCredentialList.Items.Count > 0)
						{
							this.GWSelectCredentialList.Checked = true;
							this.GWCredentialList.SelectedIndex = 0;
						}
						else
						{
							this.GWSelectIndividualCredential.Checked = true;
						}
						break;
					case EditMode.Edit:
					case EditMode.Copy:
						if (value.UseCredentialList)
						{
							this.GWSelectCredentialList.Checked = true;
							this.GWCredentialList.Text = value.Name;
						}
						else
						{
							this.GWSelectIndividualCredential.Checked = true;
							this.GWUsername.Text = value.UserName;
							this.GWDomain.Text = value.Domain;
							try
							{
								this.GWPassword.Text = Talnevik.Password.Decrypt(value.Password);
							}
							catch (System.Security.Cryptography.CryptographicException)
							{
								this.GWPassword.Text = string.Empty;
							}
						}
						break;
				}
				// The radio enable state is recomputed from UseGateway, and the change reaches
				// GWSelect_StateChanged through EnabledChanged.
				this.Gateway_CheckedChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Write-only. Ok_Click reads GWHostname directly.
		/// </summary>
		private string GWServer
		{
			set
			{
				this.GWHostname.Text = value;
				this.SetBackColor(this.GWHostname, new EventArgs());
			}
		}

		/// <summary>
		/// Disposes the designer container, which owns the image lists.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the five tab pages and wires every handler used above. Text and layout come from
		/// the form's resources, and the required fields start light coral until SetBackColor runs.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(Editor));
			this.imageList24 = new global::System.Windows.Forms.ImageList(this.components);
			this.imageList32 = new global::System.Windows.Forms.ImageList(this.components);
			this.btnCancel = new global::System.Windows.Forms.Button();
			this.btnOk = new global::System.Windows.Forms.Button();
			this.tabControl = new global::System.Windows.Forms.TabControl();
			this.tabGeneral = new global::System.Windows.Forms.TabPage();
			this.CreateFolderText = new global::System.Windows.Forms.TextBox();
			this.SelectFolderCombo = new global::System.Windows.Forms.ComboBox();
			this.CreateFolder = new global::System.Windows.Forms.RadioButton();
			this.SelectFolder = new global::System.Windows.Forms.RadioButton();
			this.label31 = new global::System.Windows.Forms.Label();
			this.label32 = new global::System.Windows.Forms.Label();
			this.label18 = new global::System.Windows.Forms.Label();
			this.SuppressStatusCheck = new global::System.Windows.Forms.CheckBox();
			this.label30 = new global::System.Windows.Forms.Label();
			this.label27 = new global::System.Windows.Forms.Label();
			this.label21 = new global::System.Windows.Forms.Label();
			this.label16 = new global::System.Windows.Forms.Label();
			this.label19 = new global::System.Windows.Forms.Label();
			this.label13 = new global::System.Windows.Forms.Label();
			this.label15 = new global::System.Windows.Forms.Label();
			this.VNCDefault = new global::System.Windows.Forms.CheckBox();
			this.RDPDefault = new global::System.Windows.Forms.CheckBox();
			this.HostName = new global::System.Windows.Forms.ComboBox();
			this.label26 = new global::System.Windows.Forms.Label();
			this.label14 = new global::System.Windows.Forms.Label();
			this.VNCPort = new global::System.Windows.Forms.NumericUpDown();
			this.RDPPort = new global::System.Windows.Forms.NumericUpDown();
			this.label4 = new global::System.Windows.Forms.Label();
			this.label12 = new global::System.Windows.Forms.Label();
			this.Description = new global::System.Windows.Forms.TextBox();
			this.ConnectionName = new global::System.Windows.Forms.TextBox();
			this.lblConnectionName = new global::System.Windows.Forms.Label();
			this.tabCredentials = new global::System.Windows.Forms.TabPage();
			this.panel2 = new global::System.Windows.Forms.Panel();
			this.VNCUsername = new global::System.Windows.Forms.TextBox();
			this.VNCSelectIndividualCredential = new global::System.Windows.Forms.RadioButton();
			this.VNCSelectCredentialList = new global::System.Windows.Forms.RadioButton();
			this.VNCCredentialList = new global::System.Windows.Forms.ComboBox();
			this.VNCDomain = new global::System.Windows.Forms.ComboBox();
			this.VNCPasswordLabel = new global::System.Windows.Forms.Label();
			this.VNCDomainLabel = new global::System.Windows.Forms.Label();
			this.VNCUsernameLabel = new global::System.Windows.Forms.Label();
			this.VNCPassword = new global::System.Windows.Forms.TextBox();
			this.panel1 = new global::System.Windows.Forms.Panel();
			this.RDPUsername = new global::System.Windows.Forms.TextBox();
			this.RDPSelectIndividualCredential = new global::System.Windows.Forms.RadioButton();
			this.RDPSelectCredentialList = new global::System.Windows.Forms.RadioButton();
			this.RDPCredentialList = new global::System.Windows.Forms.ComboBox();
			this.RDPDomain = new global::System.Windows.Forms.ComboBox();
			this.RDPPasswordLabel = new global::System.Windows.Forms.Label();
			this.RDPDomainLabel = new global::System.Windows.Forms.Label();
			this.RDPPassword = new global::System.Windows.Forms.TextBox();
			this.RDPUsernameLabel = new global::System.Windows.Forms.Label();
			this.label29 = new global::System.Windows.Forms.Label();
			this.label10 = new global::System.Windows.Forms.Label();
			this.label8 = new global::System.Windows.Forms.Label();
			this.label3 = new global::System.Windows.Forms.Label();
			this.label1 = new global::System.Windows.Forms.Label();
			this.label17 = new global::System.Windows.Forms.Label();
			this.tabDesktop = new global::System.Windows.Forms.TabPage();
			this.label7 = new global::System.Windows.Forms.Label();
			this.RDPWindowMode = new global::System.Windows.Forms.ComboBox();
			this.label35 = new global::System.Windows.Forms.Label();
			this.label36 = new global::System.Windows.Forms.Label();
			this.label20 = new global::System.Windows.Forms.Label();
			this.RDPAudioMode = new global::System.Windows.Forms.ComboBox();
			this.RedirectDevices = new global::System.Windows.Forms.CheckBox();
			this.AllowThemes = new global::System.Windows.Forms.CheckBox();
			this.AllowWallpaper = new global::System.Windows.Forms.CheckBox();
			this.RedirectPorts = new global::System.Windows.Forms.CheckBox();
			this.RedirectPrinters = new global::System.Windows.Forms.CheckBox();
			this.RedirectDiskDrives = new global::System.Windows.Forms.CheckBox();
			this.CacheBitmaps = new global::System.Windows.Forms.CheckBox();
			this.WindowsKeys = new global::System.Windows.Forms.CheckBox();
			this.AdminMode = new global::System.Windows.Forms.CheckBox();
			this.label5 = new global::System.Windows.Forms.Label();
			this.tabHardware = new global::System.Windows.Forms.TabPage();
			this.GWUsername = new global::System.Windows.Forms.TextBox();
			this.GWSelectIndividualCredential = new global::System.Windows.Forms.RadioButton();
			this.GWSelectCredentialList = new global::System.Windows.Forms.RadioButton();
			this.label39 = new global::System.Windows.Forms.Label();
			this.label40 = new global::System.Windows.Forms.Label();
			this.MACAddressUpdate = new global::System.Windows.Forms.Button();
			this.MACAddressRemove = new global::System.Windows.Forms.Button();
			this.MACAddressAdd = new global::System.Windows.Forms.Button();
			this.MACAddresses = new global::System.Windows.Forms.ListBox();
			this.GetMACAddress = new global::System.Windows.Forms.Button();
			this.MACAddressText = new global::System.Windows.Forms.MaskedTextBox();
			this.lblMACAdress = new global::System.Windows.Forms.Label();
			this.label11 = new global::System.Windows.Forms.Label();
			this.label38 = new global::System.Windows.Forms.Label();
			this.label2 = new global::System.Windows.Forms.Label();
			this.label37 = new global::System.Windows.Forms.Label();
			this.GWCredentialList = new global::System.Windows.Forms.ComboBox();
			this.GWDomain = new global::System.Windows.Forms.ComboBox();
			this.GWHostname = new global::System.Windows.Forms.TextBox();
			this.GWDomainLabel = new global::System.Windows.Forms.Label();
			this.GWPassword = new global::System.Windows.Forms.TextBox();
			this.GWPasswordLabel = new global::System.Windows.Forms.Label();
			this.GWUsernameLabel = new global::System.Windows.Forms.Label();
			this.UseGateway = new global::System.Windows.Forms.CheckBox();
			this.tabHyperV = new global::System.Windows.Forms.TabPage();
			this.HyperVDefault = new global::System.Windows.Forms.CheckBox();
			this.HyperVLabel = new global::System.Windows.Forms.Label();
			this.HyperVPort = new global::System.Windows.Forms.NumericUpDown();
			this.HyperVWindowModeLabel = new global::System.Windows.Forms.Label();
			this.HyperVWindowMode = new global::System.Windows.Forms.ComboBox();
			this.HyperVUsername = new global::System.Windows.Forms.TextBox();
			this.HyperVSelectIndividualCredential = new global::System.Windows.Forms.RadioButton();
			this.HyperVSelectCredentialList = new global::System.Windows.Forms.RadioButton();
			this.HyperVCredentialList = new global::System.Windows.Forms.ComboBox();
			this.HyperVDomain = new global::System.Windows.Forms.ComboBox();
			this.HyperVPasswordLabel = new global::System.Windows.Forms.Label();
			this.HyperVDomainLabel = new global::System.Windows.Forms.Label();
			this.HyperVUsernameLabel = new global::System.Windows.Forms.Label();
			this.HyperVPassword = new global::System.Windows.Forms.TextBox();
			this.label24 = new global::System.Windows.Forms.Label();
			this.lblHVHost = new global::System.Windows.Forms.Label();
			this.HyperVHostname = new global::System.Windows.Forms.TextBox();
			this.label6 = new global::System.Windows.Forms.Label();
			this.label23 = new global::System.Windows.Forms.Label();
			this.imageList16 = new global::System.Windows.Forms.ImageList(this.components);
			this.btnHelp = new global::System.Windows.Forms.Button();
			this.tabControl.SuspendLayout();
			this.tabGeneral.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.VNCPort).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.RDPPort).BeginInit();
			this.tabCredentials.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tabDesktop.SuspendLayout();
			this.tabHardware.SuspendLayout();
			this.tabHyperV.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.HyperVPort).BeginInit();
			base.SuspendLayout();
			this.imageList24.ImageStream = ((global::System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList24.ImageStream"));
			this.imageList24.TransparentColor = global::System.Drawing.Color.Transparent;
			this.imageList24.Images.SetKeyName(0, "connection.ico");
			this.imageList24.Images.SetKeyName(1, "display_settings.gif");
			this.imageList24.Images.SetKeyName(2, "advancedsettings.ico");
			this.imageList24.Images.SetKeyName(3, "folder.gif");
			this.imageList24.Images.SetKeyName(4, "password.ico");
			this.imageList24.Images.SetKeyName(5, "Gateway24.ico");
			this.imageList24.Images.SetKeyName(6, "hyperv.png");
			this.imageList32.ImageStream = ((global::System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList32.ImageStream"));
			this.imageList32.TransparentColor = global::System.Drawing.Color.Transparent;
			this.imageList32.Images.SetKeyName(0, "password.ico");
			this.imageList32.Images.SetKeyName(1, "hardware.ico");
			this.imageList32.Images.SetKeyName(2, "connection_edit.ico");
			this.imageList32.Images.SetKeyName(3, "link.ico");
			this.imageList32.Images.SetKeyName(4, "folder.ico");
			this.imageList32.Images.SetKeyName(5, "redirection.ico");
			this.imageList32.Images.SetKeyName(6, "Gateway32.ico");
			this.imageList32.Images.SetKeyName(7, "hyper-v32.ico");
			this.imageList32.Images.SetKeyName(8, "display_settings.gif");
			this.imageList32.Images.SetKeyName(9, "logo_hyperv32.png");
			this.imageList32.Images.SetKeyName(10, "server_connect.png");
			this.imageList32.Images.SetKeyName(11, "ultravnc32.png");
			this.imageList32.Images.SetKeyName(12, "rdp32.png");
			this.btnCancel.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new global::System.EventHandler(this.Cancel_Click);
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Name = "btnOk";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new global::System.EventHandler(this.Ok_Click);
			this.tabControl.Controls.Add(this.tabGeneral);
			this.tabControl.Controls.Add(this.tabCredentials);
			this.tabControl.Controls.Add(this.tabDesktop);
			this.tabControl.Controls.Add(this.tabHardware);
			this.tabControl.Controls.Add(this.tabHyperV);
			this.tabControl.ImageList = this.imageList16;
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.SizeMode = global::System.Windows.Forms.TabSizeMode.Fixed;
			this.tabGeneral.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.tabGeneral.Controls.Add(this.CreateFolderText);
			this.tabGeneral.Controls.Add(this.SelectFolderCombo);
			this.tabGeneral.Controls.Add(this.CreateFolder);
			this.tabGeneral.Controls.Add(this.SelectFolder);
			this.tabGeneral.Controls.Add(this.label31);
			this.tabGeneral.Controls.Add(this.label32);
			this.tabGeneral.Controls.Add(this.label18);
			this.tabGeneral.Controls.Add(this.SuppressStatusCheck);
			this.tabGeneral.Controls.Add(this.label30);
			this.tabGeneral.Controls.Add(this.label27);
			this.tabGeneral.Controls.Add(this.label21);
			this.tabGeneral.Controls.Add(this.label16);
			this.tabGeneral.Controls.Add(this.label19);
			this.tabGeneral.Controls.Add(this.label13);
			this.tabGeneral.Controls.Add(this.label15);
			this.tabGeneral.Controls.Add(this.VNCDefault);
			this.tabGeneral.Controls.Add(this.RDPDefault);
			this.tabGeneral.Controls.Add(this.HostName);
			this.tabGeneral.Controls.Add(this.label26);
			this.tabGeneral.Controls.Add(this.label14);
			this.tabGeneral.Controls.Add(this.VNCPort);
			this.tabGeneral.Controls.Add(this.RDPPort);
			this.tabGeneral.Controls.Add(this.label4);
			this.tabGeneral.Controls.Add(this.label12);
			this.tabGeneral.Controls.Add(this.Description);
			this.tabGeneral.Controls.Add(this.ConnectionName);
			this.tabGeneral.Controls.Add(this.lblConnectionName);
			resources.ApplyResources(this.tabGeneral, "tabGeneral");
			this.tabGeneral.Name = "tabGeneral";
			this.tabGeneral.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.CreateFolderText, "CreateFolderText");
			this.CreateFolderText.Name = "CreateFolderText";
			this.CreateFolderText.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.CreateFolderText.TextChanged += new global::System.EventHandler(this.CreateFolderText_TextChanged);
			this.SelectFolderCombo.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.SelectFolderCombo, "SelectFolderCombo");
			this.SelectFolderCombo.FormattingEnabled = true;
			this.SelectFolderCombo.Name = "SelectFolderCombo";
			resources.ApplyResources(this.CreateFolder, "CreateFolder");
			this.CreateFolder.Name = "CreateFolder";
			this.CreateFolder.UseVisualStyleBackColor = true;
			this.CreateFolder.CheckedChanged += new global::System.EventHandler(this.SelectFolder_StateChanged);
			resources.ApplyResources(this.SelectFolder, "SelectFolder");
			this.SelectFolder.Name = "SelectFolder";
			this.SelectFolder.UseVisualStyleBackColor = true;
			this.SelectFolder.CheckedChanged += new global::System.EventHandler(this.SelectFolder_StateChanged);
			this.label31.BackColor = global::System.Drawing.Color.FromArgb(226, 228, 231);
			resources.ApplyResources(this.label31, "label31");
			this.label31.Name = "label31";
			this.label32.BackColor = global::System.Drawing.Color.FromArgb(240, 242, 245);
			resources.ApplyResources(this.label32, "label32");
			this.label32.Name = "label32";
			resources.ApplyResources(this.label18, "label18");
			this.label18.ImageList = this.imageList32;
			this.label18.Name = "label18";
			resources.ApplyResources(this.SuppressStatusCheck, "SuppressStatusCheck");
			this.SuppressStatusCheck.Name = "SuppressStatusCheck";
			this.SuppressStatusCheck.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.label30, "label30");
			this.label30.Name = "label30";
			resources.ApplyResources(this.label27, "label27");
			this.label27.ImageList = this.imageList32;
			this.label27.Name = "label27";
			resources.ApplyResources(this.label21, "label21");
			this.label21.Name = "label21";
			this.label16.BackColor = global::System.Drawing.Color.FromArgb(226, 228, 231);
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			this.label19.BackColor = global::System.Drawing.Color.FromArgb(240, 242, 245);
			resources.ApplyResources(this.label19, "label19");
			this.label19.Name = "label19";
			this.label13.BackColor = global::System.Drawing.Color.FromArgb(226, 228, 231);
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			this.label15.BackColor = global::System.Drawing.Color.FromArgb(240, 242, 245);
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			resources.ApplyResources(this.VNCDefault, "VNCDefault");
			this.VNCDefault.BackColor = global::System.Drawing.Color.LightCoral;
			this.VNCDefault.Name = "VNCDefault";
			this.VNCDefault.UseVisualStyleBackColor = false;
			this.VNCDefault.CheckedChanged += new global::System.EventHandler(this.SetDefaultBackColor);
			this.VNCDefault.Click += new global::System.EventHandler(this.OnDefaultClick);
			resources.ApplyResources(this.RDPDefault, "RDPDefault");
			this.RDPDefault.BackColor = global::System.Drawing.Color.LightCoral;
			this.RDPDefault.Name = "RDPDefault";
			this.RDPDefault.UseVisualStyleBackColor = false;
			this.RDPDefault.CheckedChanged += new global::System.EventHandler(this.SetDefaultBackColor);
			this.RDPDefault.Click += new global::System.EventHandler(this.OnDefaultClick);
			this.HostName.BackColor = global::System.Drawing.Color.LightCoral;
			this.HostName.FormattingEnabled = true;
			resources.ApplyResources(this.HostName, "HostName");
			this.HostName.Name = "HostName";
			this.HostName.DropDown += new global::System.EventHandler(this.HostName_DropDown);
			this.HostName.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.HostName.TextChanged += new global::System.EventHandler(this.HostName_TextChanged);
			resources.ApplyResources(this.label26, "label26");
			this.label26.Name = "label26";
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			resources.ApplyResources(this.VNCPort, "VNCPort");
			this.VNCPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
			this.VNCPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.VNCPort.Name = "VNCPort";
			this.VNCPort.Value = new decimal(new int[] { 5900, 0, 0, 0 });
			resources.ApplyResources(this.RDPPort, "RDPPort");
			this.RDPPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
			this.RDPPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.RDPPort.Name = "RDPPort";
			this.RDPPort.Value = new decimal(new int[] { 3389, 0, 0, 0 });
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			this.label12.Image = Properties.Images.server_connection;
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			resources.ApplyResources(this.Description, "Description");
			this.Description.Name = "Description";
			this.ConnectionName.BackColor = global::System.Drawing.Color.LightCoral;
			resources.ApplyResources(this.ConnectionName, "ConnectionName");
			this.ConnectionName.Name = "ConnectionName";
			this.ConnectionName.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.ConnectionName.TextChanged += new global::System.EventHandler(this.ConnectionName_TextChanged);
			this.ConnectionName.Leave += new global::System.EventHandler(this.ConnectionName_Leave);
			resources.ApplyResources(this.lblConnectionName, "lblConnectionName");
			this.lblConnectionName.Name = "lblConnectionName";
			this.tabCredentials.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.tabCredentials.Controls.Add(this.panel2);
			this.tabCredentials.Controls.Add(this.panel1);
			this.tabCredentials.Controls.Add(this.label29);
			this.tabCredentials.Controls.Add(this.label10);
			this.tabCredentials.Controls.Add(this.label8);
			this.tabCredentials.Controls.Add(this.label3);
			this.tabCredentials.Controls.Add(this.label1);
			this.tabCredentials.Controls.Add(this.label17);
			resources.ApplyResources(this.tabCredentials, "tabCredentials");
			this.tabCredentials.Name = "tabCredentials";
			this.tabCredentials.UseVisualStyleBackColor = true;
			this.panel2.Controls.Add(this.VNCUsername);
			this.panel2.Controls.Add(this.VNCSelectIndividualCredential);
			this.panel2.Controls.Add(this.VNCSelectCredentialList);
			this.panel2.Controls.Add(this.VNCCredentialList);
			this.panel2.Controls.Add(this.VNCDomain);
			this.panel2.Controls.Add(this.VNCPasswordLabel);
			this.panel2.Controls.Add(this.VNCDomainLabel);
			this.panel2.Controls.Add(this.VNCUsernameLabel);
			this.panel2.Controls.Add(this.VNCPassword);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			this.VNCUsername.BackColor = global::System.Drawing.Color.LightCoral;
			resources.ApplyResources(this.VNCUsername, "VNCUsername");
			this.VNCUsername.Name = "VNCUsername";
			this.VNCUsername.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.VNCUsername.TextChanged += new global::System.EventHandler(this.SetBackColor);
			this.VNCUsername.Leave += new global::System.EventHandler(this.VNCUsername_Leave);
			resources.ApplyResources(this.VNCSelectIndividualCredential, "VNCSelectIndividualCredential");
			this.VNCSelectIndividualCredential.Name = "VNCSelectIndividualCredential";
			this.VNCSelectIndividualCredential.UseVisualStyleBackColor = true;
			this.VNCSelectIndividualCredential.CheckedChanged += new global::System.EventHandler(this.VNCSelect_StateChanged);
			resources.ApplyResources(this.VNCSelectCredentialList, "VNCSelectCredentialList");
			this.VNCSelectCredentialList.Name = "VNCSelectCredentialList";
			this.VNCSelectCredentialList.UseVisualStyleBackColor = true;
			this.VNCSelectCredentialList.CheckedChanged += new global::System.EventHandler(this.VNCSelect_StateChanged);
			this.VNCCredentialList.BackColor = global::System.Drawing.SystemColors.Window;
			this.VNCCredentialList.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.VNCCredentialList.FormattingEnabled = true;
			resources.ApplyResources(this.VNCCredentialList, "VNCCredentialList");
			this.VNCCredentialList.Name = "VNCCredentialList";
			this.VNCCredentialList.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.VNCCredentialList.TextChanged += new global::System.EventHandler(this.SetBackColor);
			this.VNCDomain.BackColor = global::System.Drawing.Color.LightCoral;
			this.VNCDomain.FormattingEnabled = true;
			resources.ApplyResources(this.VNCDomain, "VNCDomain");
			this.VNCDomain.Name = "VNCDomain";
			this.VNCDomain.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.VNCDomain.TextChanged += new global::System.EventHandler(this.SetBackColor);
			resources.ApplyResources(this.VNCPasswordLabel, "VNCPasswordLabel");
			this.VNCPasswordLabel.Name = "VNCPasswordLabel";
			resources.ApplyResources(this.VNCDomainLabel, "VNCDomainLabel");
			this.VNCDomainLabel.Name = "VNCDomainLabel";
			resources.ApplyResources(this.VNCUsernameLabel, "VNCUsernameLabel");
			this.VNCUsernameLabel.Name = "VNCUsernameLabel";
			this.VNCPassword.BackColor = global::System.Drawing.Color.LightCoral;
			resources.ApplyResources(this.VNCPassword, "VNCPassword");
			this.VNCPassword.Name = "VNCPassword";
			this.VNCPassword.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.VNCPassword.TextChanged += new global::System.EventHandler(this.SetBackColor);
			this.panel1.Controls.Add(this.RDPUsername);
			this.panel1.Controls.Add(this.RDPSelectIndividualCredential);
			this.panel1.Controls.Add(this.RDPSelectCredentialList);
			this.panel1.Controls.Add(this.RDPCredentialList);
			this.panel1.Controls.Add(this.RDPDomain);
			this.panel1.Controls.Add(this.RDPPasswordLabel);
			this.panel1.Controls.Add(this.RDPDomainLabel);
			this.panel1.Controls.Add(this.RDPPassword);
			this.panel1.Controls.Add(this.RDPUsernameLabel);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			this.RDPUsername.BackColor = global::System.Drawing.Color.LightCoral;
			resources.ApplyResources(this.RDPUsername, "RDPUsername");
			this.RDPUsername.Name = "RDPUsername";
			this.RDPUsername.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.RDPUsername.TextChanged += new global::System.EventHandler(this.SetBackColor);
			this.RDPUsername.Leave += new global::System.EventHandler(this.RDPUsername_Leave);
			resources.ApplyResources(this.RDPSelectIndividualCredential, "RDPSelectIndividualCredential");
			this.RDPSelectIndividualCredential.Name = "RDPSelectIndividualCredential";
			this.RDPSelectIndividualCredential.UseVisualStyleBackColor = true;
			this.RDPSelectIndividualCredential.CheckedChanged += new global::System.EventHandler(this.RDPSelect_StateChanged);
			resources.ApplyResources(this.RDPSelectCredentialList, "RDPSelectCredentialList");
			this.RDPSelectCredentialList.Checked = true;
			this.RDPSelectCredentialList.Name = "RDPSelectCredentialList";
			this.RDPSelectCredentialList.TabStop = true;
			this.RDPSelectCredentialList.UseVisualStyleBackColor = true;
			this.RDPSelectCredentialList.CheckedChanged += new global::System.EventHandler(this.RDPSelect_StateChanged);
			this.RDPCredentialList.BackColor = global::System.Drawing.SystemColors.Window;
			this.RDPCredentialList.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.RDPCredentialList.FormattingEnabled = true;
			resources.ApplyResources(this.RDPCredentialList, "RDPCredentialList");
			this.RDPCredentialList.Name = "RDPCredentialList";
			this.RDPCredentialList.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.RDPCredentialList.TextChanged += new global::System.EventHandler(this.SetBackColor);
			this.RDPDomain.BackColor = global::System.Drawing.Color.LightCoral;
			this.RDPDomain.FormattingEnabled = true;
			resources.ApplyResources(this.RDPDomain, "RDPDomain");
			this.RDPDomain.Name = "RDPDomain";
			this.RDPDomain.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.RDPDomain.TextChanged += new global::System.EventHandler(this.SetBackColor);
			resources.ApplyResources(this.RDPPasswordLabel, "RDPPasswordLabel");
			this.RDPPasswordLabel.Name = "RDPPasswordLabel";
			resources.ApplyResources(this.RDPDomainLabel, "RDPDomainLabel");
			this.RDPDomainLabel.Name = "RDPDomainLabel";
			this.RDPPassword.BackColor = global::System.Drawing.Color.LightCoral;
			resources.ApplyResources(this.RDPPassword, "RDPPassword");
			this.RDPPassword.Name = "RDPPassword";
			this.RDPPassword.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.RDPPassword.TextChanged += new global::System.EventHandler(this.SetBackColor);
			resources.ApplyResources(this.RDPUsernameLabel, "RDPUsernameLabel");
			this.RDPUsernameLabel.Name = "RDPUsernameLabel";
			this.label29.Image = Properties.Images.ultravnc32;
			resources.ApplyResources(this.label29, "label29");
			this.label29.Name = "label29";
			this.label10.BackColor = global::System.Drawing.Color.FromArgb(226, 228, 231);
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			this.label8.BackColor = global::System.Drawing.Color.FromArgb(240, 242, 245);
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			this.label3.BackColor = global::System.Drawing.Color.FromArgb(226, 228, 231);
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			this.label1.BackColor = global::System.Drawing.Color.FromArgb(240, 242, 245);
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			resources.ApplyResources(this.label17, "label17");
			this.label17.ImageList = this.imageList32;
			this.label17.Name = "label17";
			this.tabDesktop.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.tabDesktop.Controls.Add(this.label7);
			this.tabDesktop.Controls.Add(this.RDPWindowMode);
			this.tabDesktop.Controls.Add(this.label35);
			this.tabDesktop.Controls.Add(this.label36);
			this.tabDesktop.Controls.Add(this.label20);
			this.tabDesktop.Controls.Add(this.RDPAudioMode);
			this.tabDesktop.Controls.Add(this.RedirectDevices);
			this.tabDesktop.Controls.Add(this.AllowThemes);
			this.tabDesktop.Controls.Add(this.AllowWallpaper);
			this.tabDesktop.Controls.Add(this.RedirectPorts);
			this.tabDesktop.Controls.Add(this.RedirectPrinters);
			this.tabDesktop.Controls.Add(this.RedirectDiskDrives);
			this.tabDesktop.Controls.Add(this.CacheBitmaps);
			this.tabDesktop.Controls.Add(this.WindowsKeys);
			this.tabDesktop.Controls.Add(this.AdminMode);
			this.tabDesktop.Controls.Add(this.label5);
			resources.ApplyResources(this.tabDesktop, "tabDesktop");
			this.tabDesktop.Name = "tabDesktop";
			this.tabDesktop.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			this.RDPWindowMode.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.RDPWindowMode.FormattingEnabled = true;
			this.RDPWindowMode.Items.AddRange(new object[]
			{
			resources.GetString("RDPWindowMode.Items"),
			resources.GetString("RDPWindowMode.Items1"),
			resources.GetString("RDPWindowMode.Items2")
			});
			resources.ApplyResources(this.RDPWindowMode, "RDPWindowMode");
			this.RDPWindowMode.Name = "RDPWindowMode";
			this.label35.BackColor = global::System.Drawing.Color.FromArgb(226, 228, 231);
			resources.ApplyResources(this.label35, "label35");
			this.label35.Name = "label35";
			this.label36.BackColor = global::System.Drawing.Color.FromArgb(240, 242, 245);
			resources.ApplyResources(this.label36, "label36");
			this.label36.Name = "label36";
			resources.ApplyResources(this.label20, "label20");
			this.label20.Name = "label20";
			this.RDPAudioMode.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.RDPAudioMode.FormattingEnabled = true;
			this.RDPAudioMode.Items.AddRange(new object[]
			{
			resources.GetString("RDPAudioMode.Items"),
			resources.GetString("RDPAudioMode.Items1"),
			resources.GetString("RDPAudioMode.Items2")
			});
			resources.ApplyResources(this.RDPAudioMode, "RDPAudioMode");
			this.RDPAudioMode.Name = "RDPAudioMode";
			resources.ApplyResources(this.RedirectDevices, "RedirectDevices");
			this.RedirectDevices.Name = "RedirectDevices";
			this.RedirectDevices.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.AllowThemes, "AllowThemes");
			this.AllowThemes.Name = "AllowThemes";
			this.AllowThemes.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.AllowWallpaper, "AllowWallpaper");
			this.AllowWallpaper.Name = "AllowWallpaper";
			this.AllowWallpaper.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.RedirectPorts, "RedirectPorts");
			this.RedirectPorts.Name = "RedirectPorts";
			this.RedirectPorts.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.RedirectPrinters, "RedirectPrinters");
			this.RedirectPrinters.Name = "RedirectPrinters";
			this.RedirectPrinters.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.RedirectDiskDrives, "RedirectDiskDrives");
			this.RedirectDiskDrives.Name = "RedirectDiskDrives";
			this.RedirectDiskDrives.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.CacheBitmaps, "CacheBitmaps");
			this.CacheBitmaps.Name = "CacheBitmaps";
			this.CacheBitmaps.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.WindowsKeys, "WindowsKeys");
			this.WindowsKeys.Name = "WindowsKeys";
			this.WindowsKeys.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.AdminMode, "AdminMode");
			this.AdminMode.Name = "AdminMode";
			this.AdminMode.UseVisualStyleBackColor = true;
			this.label5.Image = Properties.Images.display_settings;
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			this.tabHardware.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.tabHardware.Controls.Add(this.GWUsername);
			this.tabHardware.Controls.Add(this.GWSelectIndividualCredential);
			this.tabHardware.Controls.Add(this.GWSelectCredentialList);
			this.tabHardware.Controls.Add(this.label39);
			this.tabHardware.Controls.Add(this.label40);
			this.tabHardware.Controls.Add(this.MACAddressUpdate);
			this.tabHardware.Controls.Add(this.MACAddressRemove);
			this.tabHardware.Controls.Add(this.MACAddressAdd);
			this.tabHardware.Controls.Add(this.MACAddresses);
			this.tabHardware.Controls.Add(this.GetMACAddress);
			this.tabHardware.Controls.Add(this.MACAddressText);
			this.tabHardware.Controls.Add(this.lblMACAdress);
			this.tabHardware.Controls.Add(this.label11);
			this.tabHardware.Controls.Add(this.label38);
			this.tabHardware.Controls.Add(this.label2);
			this.tabHardware.Controls.Add(this.label37);
			this.tabHardware.Controls.Add(this.GWCredentialList);
			this.tabHardware.Controls.Add(this.GWDomain);
			this.tabHardware.Controls.Add(this.GWHostname);
			this.tabHardware.Controls.Add(this.GWDomainLabel);
			this.tabHardware.Controls.Add(this.GWPassword);
			this.tabHardware.Controls.Add(this.GWPasswordLabel);
			this.tabHardware.Controls.Add(this.GWUsernameLabel);
			this.tabHardware.Controls.Add(this.UseGateway);
			resources.ApplyResources(this.tabHardware, "tabHardware");
			this.tabHardware.Name = "tabHardware";
			this.tabHardware.UseVisualStyleBackColor = true;
			this.GWUsername.BackColor = global::System.Drawing.Color.LightCoral;
			resources.ApplyResources(this.GWUsername, "GWUsername");
			this.GWUsername.Name = "GWUsername";
			this.GWUsername.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.GWUsername.TextChanged += new global::System.EventHandler(this.SetBackColor);
			this.GWUsername.Leave += new global::System.EventHandler(this.GWUsername_Leave);
			resources.ApplyResources(this.GWSelectIndividualCredential, "GWSelectIndividualCredential");
			this.GWSelectIndividualCredential.Name = "GWSelectIndividualCredential";
			this.GWSelectIndividualCredential.TabStop = true;
			this.GWSelectIndividualCredential.UseVisualStyleBackColor = true;
			this.GWSelectIndividualCredential.CheckedChanged += new global::System.EventHandler(this.GWSelect_StateChanged);
			this.GWSelectIndividualCredential.EnabledChanged += new global::System.EventHandler(this.GWSelect_StateChanged);
			resources.ApplyResources(this.GWSelectCredentialList, "GWSelectCredentialList");
			this.GWSelectCredentialList.Name = "GWSelectCredentialList";
			this.GWSelectCredentialList.TabStop = true;
			this.GWSelectCredentialList.UseVisualStyleBackColor = true;
			this.GWSelectCredentialList.CheckedChanged += new global::System.EventHandler(this.GWSelect_StateChanged);
			this.GWSelectCredentialList.EnabledChanged += new global::System.EventHandler(this.GWSelect_StateChanged);
			this.label39.BackColor = global::System.Drawing.Color.FromArgb(226, 228, 231);
			resources.ApplyResources(this.label39, "label39");
			this.label39.Name = "label39";
			this.label40.BackColor = global::System.Drawing.Color.FromArgb(240, 242, 245);
			resources.ApplyResources(this.label40, "label40");
			this.label40.Name = "label40";
			resources.ApplyResources(this.MACAddressUpdate, "MACAddressUpdate");
			this.MACAddressUpdate.Name = "MACAddressUpdate";
			this.MACAddressUpdate.UseVisualStyleBackColor = true;
			this.MACAddressUpdate.Click += new global::System.EventHandler(this.MACAddressUpdate_Click);
			resources.ApplyResources(this.MACAddressRemove, "MACAddressRemove");
			this.MACAddressRemove.Name = "MACAddressRemove";
			this.MACAddressRemove.UseVisualStyleBackColor = true;
			this.MACAddressRemove.Click += new global::System.EventHandler(this.MACAddressRemove_Click);
			resources.ApplyResources(this.MACAddressAdd, "MACAddressAdd");
			this.MACAddressAdd.Name = "MACAddressAdd";
			this.MACAddressAdd.UseVisualStyleBackColor = true;
			this.MACAddressAdd.Click += new global::System.EventHandler(this.MACAddressAdd_Click);
			this.MACAddresses.FormattingEnabled = true;
			resources.ApplyResources(this.MACAddresses, "MACAddresses");
			this.MACAddresses.Name = "MACAddresses";
			this.MACAddresses.SelectedIndexChanged += new global::System.EventHandler(this.MACAddresses_SelectedIndexChanged);
			resources.ApplyResources(this.GetMACAddress, "GetMACAddress");
			this.GetMACAddress.Name = "GetMACAddress";
			this.GetMACAddress.UseVisualStyleBackColor = true;
			this.GetMACAddress.Click += new global::System.EventHandler(this.GetMACAddress_Click);
			this.MACAddressText.AllowPromptAsInput = false;
			this.MACAddressText.BeepOnError = true;
			resources.ApplyResources(this.MACAddressText, "MACAddressText");
			this.MACAddressText.Name = "MACAddressText";
			this.MACAddressText.ShortcutsEnabled = false;
			this.MACAddressText.KeyDown += new global::System.Windows.Forms.KeyEventHandler(this.MACAddress_KeyDown);
			resources.ApplyResources(this.lblMACAdress, "lblMACAdress");
			this.lblMACAdress.Name = "lblMACAdress";
			resources.ApplyResources(this.label11, "label11");
			this.label11.ImageList = this.imageList32;
			this.label11.Name = "label11";
			resources.ApplyResources(this.label38, "label38");
			this.label38.ImageList = this.imageList32;
			this.label38.Name = "label38";
			this.label2.BackColor = global::System.Drawing.Color.FromArgb(226, 228, 231);
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			this.label37.BackColor = global::System.Drawing.Color.FromArgb(240, 242, 245);
			resources.ApplyResources(this.label37, "label37");
			this.label37.Name = "label37";
			this.GWCredentialList.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.GWCredentialList, "GWCredentialList");
			this.GWCredentialList.FormattingEnabled = true;
			this.GWCredentialList.Name = "GWCredentialList";
			this.GWCredentialList.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.GWCredentialList.TextChanged += new global::System.EventHandler(this.SetBackColor);
			this.GWDomain.BackColor = global::System.Drawing.Color.LightCoral;
			this.GWDomain.FormattingEnabled = true;
			resources.ApplyResources(this.GWDomain, "GWDomain");
			this.GWDomain.Name = "GWDomain";
			this.GWDomain.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.GWDomain.TextChanged += new global::System.EventHandler(this.SetBackColor);
			resources.ApplyResources(this.GWHostname, "GWHostname");
			this.GWHostname.Name = "GWHostname";
			this.GWHostname.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.GWHostname.TextChanged += new global::System.EventHandler(this.SetBackColor);
			resources.ApplyResources(this.GWDomainLabel, "GWDomainLabel");
			this.GWDomainLabel.Name = "GWDomainLabel";
			this.GWPassword.BackColor = global::System.Drawing.Color.LightCoral;
			resources.ApplyResources(this.GWPassword, "GWPassword");
			this.GWPassword.Name = "GWPassword";
			this.GWPassword.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.GWPassword.TextChanged += new global::System.EventHandler(this.SetBackColor);
			resources.ApplyResources(this.GWPasswordLabel, "GWPasswordLabel");
			this.GWPasswordLabel.Name = "GWPasswordLabel";
			resources.ApplyResources(this.GWUsernameLabel, "GWUsernameLabel");
			this.GWUsernameLabel.Name = "GWUsernameLabel";
			resources.ApplyResources(this.UseGateway, "UseGateway");
			this.UseGateway.Name = "UseGateway";
			this.UseGateway.UseVisualStyleBackColor = true;
			this.UseGateway.CheckedChanged += new global::System.EventHandler(this.Gateway_CheckedChanged);
			this.tabHyperV.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.tabHyperV.Controls.Add(this.HyperVDefault);
			this.tabHyperV.Controls.Add(this.HyperVLabel);
			this.tabHyperV.Controls.Add(this.HyperVPort);
			this.tabHyperV.Controls.Add(this.HyperVWindowModeLabel);
			this.tabHyperV.Controls.Add(this.HyperVWindowMode);
			this.tabHyperV.Controls.Add(this.HyperVUsername);
			this.tabHyperV.Controls.Add(this.HyperVSelectIndividualCredential);
			this.tabHyperV.Controls.Add(this.HyperVSelectCredentialList);
			this.tabHyperV.Controls.Add(this.HyperVCredentialList);
			this.tabHyperV.Controls.Add(this.HyperVDomain);
			this.tabHyperV.Controls.Add(this.HyperVPasswordLabel);
			this.tabHyperV.Controls.Add(this.HyperVDomainLabel);
			this.tabHyperV.Controls.Add(this.HyperVUsernameLabel);
			this.tabHyperV.Controls.Add(this.HyperVPassword);
			this.tabHyperV.Controls.Add(this.label24);
			this.tabHyperV.Controls.Add(this.lblHVHost);
			this.tabHyperV.Controls.Add(this.HyperVHostname);
			this.tabHyperV.Controls.Add(this.label6);
			this.tabHyperV.Controls.Add(this.label23);
			resources.ApplyResources(this.tabHyperV, "tabHyperV");
			this.tabHyperV.Name = "tabHyperV";
			this.tabHyperV.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.HyperVDefault, "HyperVDefault");
			this.HyperVDefault.BackColor = global::System.Drawing.Color.LightCoral;
			this.HyperVDefault.Name = "HyperVDefault";
			this.HyperVDefault.UseVisualStyleBackColor = false;
			this.HyperVDefault.CheckedChanged += new global::System.EventHandler(this.SetDefaultBackColor);
			this.HyperVDefault.Click += new global::System.EventHandler(this.OnDefaultClick);
			resources.ApplyResources(this.HyperVLabel, "HyperVLabel");
			this.HyperVLabel.Name = "HyperVLabel";
			resources.ApplyResources(this.HyperVPort, "HyperVPort");
			this.HyperVPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
			this.HyperVPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.HyperVPort.Name = "HyperVPort";
			this.HyperVPort.Value = new decimal(new int[] { 2179, 0, 0, 0 });
			resources.ApplyResources(this.HyperVWindowModeLabel, "HyperVWindowModeLabel");
			this.HyperVWindowModeLabel.Name = "HyperVWindowModeLabel";
			this.HyperVWindowMode.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.HyperVWindowMode, "HyperVWindowMode");
			this.HyperVWindowMode.FormattingEnabled = true;
			this.HyperVWindowMode.Items.AddRange(new object[]
			{
			resources.GetString("HyperVWindowMode.Items"),
			resources.GetString("HyperVWindowMode.Items1"),
			resources.GetString("HyperVWindowMode.Items2")
			});
			this.HyperVWindowMode.Name = "HyperVWindowMode";
			this.HyperVUsername.BackColor = global::System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.HyperVUsername, "HyperVUsername");
			this.HyperVUsername.Name = "HyperVUsername";
			this.HyperVUsername.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.HyperVUsername.TextChanged += new global::System.EventHandler(this.SetBackColor);
			this.HyperVUsername.Leave += new global::System.EventHandler(this.HyperVUsername_Leave);
			resources.ApplyResources(this.HyperVSelectIndividualCredential, "HyperVSelectIndividualCredential");
			this.HyperVSelectIndividualCredential.Name = "HyperVSelectIndividualCredential";
			this.HyperVSelectIndividualCredential.TabStop = true;
			this.HyperVSelectIndividualCredential.UseVisualStyleBackColor = true;
			this.HyperVSelectIndividualCredential.CheckedChanged += new global::System.EventHandler(this.HyperVSelect_StateChanged);
			this.HyperVSelectIndividualCredential.EnabledChanged += new global::System.EventHandler(this.HyperVSelect_StateChanged);
			resources.ApplyResources(this.HyperVSelectCredentialList, "HyperVSelectCredentialList");
			this.HyperVSelectCredentialList.Name = "HyperVSelectCredentialList";
			this.HyperVSelectCredentialList.TabStop = true;
			this.HyperVSelectCredentialList.UseVisualStyleBackColor = true;
			this.HyperVSelectCredentialList.CheckedChanged += new global::System.EventHandler(this.HyperVSelect_StateChanged);
			this.HyperVSelectCredentialList.EnabledChanged += new global::System.EventHandler(this.HyperVSelect_StateChanged);
			this.HyperVCredentialList.BackColor = global::System.Drawing.SystemColors.Window;
			this.HyperVCredentialList.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.HyperVCredentialList, "HyperVCredentialList");
			this.HyperVCredentialList.FormattingEnabled = true;
			this.HyperVCredentialList.Name = "HyperVCredentialList";
			this.HyperVCredentialList.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.HyperVCredentialList.TextChanged += new global::System.EventHandler(this.SetBackColor);
			this.HyperVDomain.BackColor = global::System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.HyperVDomain, "HyperVDomain");
			this.HyperVDomain.FormattingEnabled = true;
			this.HyperVDomain.Name = "HyperVDomain";
			this.HyperVDomain.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.HyperVDomain.TextChanged += new global::System.EventHandler(this.SetBackColor);
			resources.ApplyResources(this.HyperVPasswordLabel, "HyperVPasswordLabel");
			this.HyperVPasswordLabel.Name = "HyperVPasswordLabel";
			resources.ApplyResources(this.HyperVDomainLabel, "HyperVDomainLabel");
			this.HyperVDomainLabel.Name = "HyperVDomainLabel";
			resources.ApplyResources(this.HyperVUsernameLabel, "HyperVUsernameLabel");
			this.HyperVUsernameLabel.Name = "HyperVUsernameLabel";
			this.HyperVPassword.BackColor = global::System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.HyperVPassword, "HyperVPassword");
			this.HyperVPassword.Name = "HyperVPassword";
			this.HyperVPassword.EnabledChanged += new global::System.EventHandler(this.SetBackColor);
			this.HyperVPassword.TextChanged += new global::System.EventHandler(this.SetBackColor);
			resources.ApplyResources(this.label24, "label24");
			this.label24.Name = "label24";
			resources.ApplyResources(this.lblHVHost, "lblHVHost");
			this.lblHVHost.Name = "lblHVHost";
			resources.ApplyResources(this.HyperVHostname, "HyperVHostname");
			this.HyperVHostname.Name = "HyperVHostname";
			this.HyperVHostname.TextChanged += new global::System.EventHandler(this.HyperVHostname_TextChanged);
			this.label6.BackColor = global::System.Drawing.Color.FromArgb(226, 228, 231);
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			this.label23.BackColor = global::System.Drawing.Color.FromArgb(240, 242, 245);
			resources.ApplyResources(this.label23, "label23");
			this.label23.Name = "label23";
			this.imageList16.ImageStream = ((global::System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList16.ImageStream"));
			this.imageList16.TransparentColor = global::System.Drawing.Color.Transparent;
			this.imageList16.Images.SetKeyName(0, "server16.png");
			this.imageList16.Images.SetKeyName(1, "display_settings16.png");
			this.imageList16.Images.SetKeyName(2, "advancedsettings.ico");
			this.imageList16.Images.SetKeyName(3, "folder.gif");
			this.imageList16.Images.SetKeyName(4, "password.ico");
			this.imageList16.Images.SetKeyName(5, "Gateway24.ico");
			this.imageList16.Images.SetKeyName(6, "hyperv.png");
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new global::System.EventHandler(this.Help_Click);
			this.AcceptButton = this.btnOk;
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			base.Controls.Add(this.btnHelp);
			base.Controls.Add(this.btnCancel);
			base.Controls.Add(this.btnOk);
			base.Controls.Add(this.tabControl);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "Editor";
			this.ShowInTaskbar = false;
			base.Load += new global::System.EventHandler(this.EditDialog_Load);
			this.tabControl.ResumeLayout(false);
			this.tabGeneral.ResumeLayout(false);
			this.tabGeneral.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)this.VNCPort).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.RDPPort).EndInit();
			this.tabCredentials.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.tabDesktop.ResumeLayout(false);
			this.tabDesktop.PerformLayout();
			this.tabHardware.ResumeLayout(false);
			this.tabHardware.PerformLayout();
			this.tabHyperV.ResumeLayout(false);
			this.tabHyperV.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)this.HyperVPort).EndInit();
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Source of the selected node and the folder list, and the target of AddNode and EditNode.
		/// </summary>
		private ConnectionPad connectionPad;

		/// <summary>
		/// The entry read in EditDialog_Load and written back in Ok_Click.
		/// </summary>
		private RemoteDesktop desktop;

		/// <summary>
		/// Decides the caption, which node the dialog works on, how credentials are preset and
		/// which pad call saves.
		/// </summary>
		private EditMode mode;

		/// <summary>
		/// Folder node of the entry. It stays null when nothing was selected.
		/// </summary>
		private RdTreeView.RdNode rdFolder;

		/// <summary>
		/// Set only in Edit mode.
		/// </summary>
		private RdTreeView.RdNode rdDesktop;

		/// <summary>
		/// Owner of the image lists, disposed with the form.
		/// </summary>
		private IContainer components;

		private Button btnOk;

		private Button btnCancel;

		private ImageList imageList24;

		private ImageList imageList32;

		private TabPage tabDesktop;

		/// <summary>
		/// Its background colour replaces the window colour for highlights when visual styles are
		/// off.
		/// </summary>
		private TabControl tabControl;

		private Button btnHelp;

		private TabPage tabHardware;

		private TabPage tabCredentials;

		private TabPage tabGeneral;

		private Label label27;

		private Label label21;

		private Label label16;

		private Label label19;

		private Label label13;

		private Label label15;

		private CheckBox VNCDefault;

		private CheckBox RDPDefault;

		/// <summary>
		/// Editable, and its drop-down is filled with VM names from the Hyper-V host.
		/// </summary>
		private ComboBox HostName;

		private Label label26;

		private Label label14;

		private NumericUpDown VNCPort;

		private NumericUpDown RDPPort;

		private Label label4;

		private Label label12;

		private TextBox Description;

		private TextBox ConnectionName;

		private Label lblConnectionName;

		private Label label29;

		private Label label10;

		private Label label8;

		private Label label3;

		private Label label1;

		private Label label17;

		private Label label30;

		private Label label39;

		private Label label40;

		private Button MACAddressUpdate;

		private Button MACAddressRemove;

		private Button MACAddressAdd;

		/// <summary>
		/// Holds MAC addresses as display strings. Ok_Click parses them back.
		/// </summary>
		private ListBox MACAddresses;

		private Button GetMACAddress;

		/// <summary>
		/// Its KeyDown handler blocks letters beyond F and any Ctrl or Alt chords.
		/// </summary>
		private MaskedTextBox MACAddressText;

		private Label lblMACAdress;

		private Label label11;

		private Label label38;

		private Label label2;

		private Label label37;

		private ComboBox GWCredentialList;

		private ComboBox GWDomain;

		private TextBox GWHostname;

		private Label GWDomainLabel;

		private TextBox GWPassword;

		private Label GWPasswordLabel;

		private Label GWUsernameLabel;

		private CheckBox UseGateway;

		private Label label35;

		private Label label36;

		private Label label20;

		private ComboBox RDPAudioMode;

		private CheckBox RedirectDevices;

		private CheckBox AllowThemes;

		private CheckBox AllowWallpaper;

		private CheckBox RedirectPorts;

		private CheckBox RedirectPrinters;

		private CheckBox RedirectDiskDrives;

		private CheckBox CacheBitmaps;

		private CheckBox WindowsKeys;

		private CheckBox AdminMode;

		private Label label5;

		private TabPage tabHyperV;

		private ComboBox HyperVCredentialList;

		private ComboBox HyperVDomain;

		private Label HyperVPasswordLabel;

		private Label HyperVDomainLabel;

		private Label HyperVUsernameLabel;

		private TextBox HyperVPassword;

		private Label label24;

		private Label lblHVHost;

		private TextBox HyperVHostname;

		private Label label6;

		private Label label23;

		private TextBox GWUsername;

		private RadioButton GWSelectIndividualCredential;

		private RadioButton GWSelectCredentialList;

		private RadioButton HyperVSelectIndividualCredential;

		private RadioButton HyperVSelectCredentialList;

		private TextBox HyperVUsername;

		private Panel panel1;

		private TextBox RDPUsername;

		private RadioButton RDPSelectIndividualCredential;

		private RadioButton RDPSelectCredentialList;

		private ComboBox RDPCredentialList;

		private ComboBox RDPDomain;

		private Label RDPPasswordLabel;

		private Label RDPDomainLabel;

		private TextBox RDPPassword;

		private Label RDPUsernameLabel;

		private Panel panel2;

		private TextBox VNCUsername;

		private RadioButton VNCSelectIndividualCredential;

		private RadioButton VNCSelectCredentialList;

		private ComboBox VNCCredentialList;

		private ComboBox VNCDomain;

		private Label VNCPasswordLabel;

		private Label VNCDomainLabel;

		private Label VNCUsernameLabel;

		private TextBox VNCPassword;

		private Label label7;

		private ComboBox RDPWindowMode;

		private Label HyperVWindowModeLabel;

		private ComboBox HyperVWindowMode;

		private CheckBox SuppressStatusCheck;

		/// <summary>
		/// Lives on the Hyper-V tab but belongs to the same three-way default choice as the RDP and
		/// VNC boxes.
		/// </summary>
		private CheckBox HyperVDefault;

		private Label HyperVLabel;

		private NumericUpDown HyperVPort;

		private TextBox CreateFolderText;

		/// <summary>
		/// A drop-down list, so only existing folder names can be chosen.
		/// </summary>
		private ComboBox SelectFolderCombo;

		private RadioButton CreateFolder;

		private RadioButton SelectFolder;

		private Label label31;

		private Label label32;

		private Label label18;

		private ImageList imageList16;
	}
}
