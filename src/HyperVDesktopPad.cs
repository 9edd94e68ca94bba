using System;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.Resources;
using System.Windows.Forms;
using MSTSCLib;
using RdClient;
using RdClient.Properties;
using WeifenLuo.WinFormsUI.Docking;

namespace RdClient
{
    /// <summary>
    /// The Hyper-V desktop pad
    /// </summary>
    internal sealed class HyperVDesktopPad : RdpDesktopBase, IDesktopPad
    {       

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private ImageList imageList;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="node">The associated node</param>
        internal HyperVDesktopPad(RdTreeView.RdNode node)
            : base(node)
        {
            // this call is required by the Win Forms Designer.
            InitializeComponent();                        
        }

        /// <summary>
        /// Connect to the desktop session
        /// </summary>
        public void Connect()
        {
            //init the rdp activeX control and sets up host and port
            InitActiveXControl();
            rdpclient.Server = node.Desktop.HyperV.Host.Name;
            rdpclient.AdvancedSettings9.RDPPort = node.Desktop.HyperV.Host.Port;
            rdpclient.AdvancedSettings9.Compress = 1;

            // Credentials are checked here, before the WMI lookup, and again in SetCredential.
            Credential desktopCredential = node.Desktop.HyperV.Credential.GetCredential();
            //if user not allow to save password
            if (desktopCredential == null || String.IsNullOrEmpty(desktopCredential.UserName))
            {
                throw new RdClientException(
                    String.Format(Setup.AppSettings.Culture, Properties.Strings.InvalidUserCredential, DefaultType.HyperV.ToString()));
            }

            //get vm instance id acoording to vm name
            if (node.HostManager == null)
            {
                throw new ArgumentException(
                    String.Format(Setup.AppSettings.Culture, Properties.Strings.txtHyperVHostNotFound, node.Desktop.HyperV.Host.Name));                
            }
            // The VM's WMI object is cached on the host manager; its "Name" property becomes the
            // PCB token set below.
            ManagementObject virtualMachine = node.HostManager.VirtualMachine;
            // GetEnabledState is called only to fill VirtualMachine, so the value is read again
            // afterwards instead of using a return value.
            if(virtualMachine == null)
            {
                //try to get virtual machine guid
                node.HostManager.GetEnabledState();
                
                //check
                virtualMachine = node.HostManager.VirtualMachine;
                if (virtualMachine == null)
                {
                    // A missing VM on the local machine is reported as a rights problem, elsewhere
                    // as not found. Machine names are compared regardless of case.
                    if (System.Environment.MachineName.Equals(node.Desktop.HyperV.Host.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new RdClientException(Properties.Strings.NotRunningAsAdministrator);
                    }
                    else
                    {
                        throw new RdClientException(
                            String.Format(Setup.AppSettings.Culture, Properties.Strings.VirtualMachineNotFound, node.Desktop.HyperV.Host.Name));
                    }                    
                }                
            }

            //set token
            rdpclient.AdvancedSettings9.PCB = virtualMachine["Name"].ToString();

            //set smart sizing to false - 
            //we'll send a "Resize" event to the ActiveX control on the form "Resize" event            
            rdpclient.AdvancedSettings9.SmartSizing = false;                        

            //set the control's sizing according to the window mode
            switch (node.Desktop.HyperV.WindowMode)
            {
                // Full screen takes the primary screen's full Bounds, taskbar included, not the
                // working area used for Maximized.
                case WindowMode.Fullscreen:
                    rdpclient.DesktopWidth = Screen.PrimaryScreen.Bounds.Width;
                    rdpclient.DesktopHeight = Screen.PrimaryScreen.Bounds.Height;
                    rdpclient.FullScreen = true;
                    rdpclient.FullScreenTitle = node.Text;
                    break;
                // The pad is resized first so ClientSize, read afterwards, gives the remote
                // desktop the area inside the borders and caption.
                case WindowMode.Maximized:
                    WindowState = FormWindowState.Maximized;
                    Top = 0;
                    Left = 0;
                    Width = Screen.PrimaryScreen.WorkingArea.Width;
                    Height = Screen.PrimaryScreen.WorkingArea.Height;
                    rdpclient.DesktopWidth = ClientSize.Width;
                    rdpclient.DesktopHeight = ClientSize.Height;
                    rdpclient.FullScreen = false;
                    break;
                case WindowMode.Embedded:
                    // Embedded mode uses the pad's outer Width and Height, not ClientSize.
                    rdpclient.DesktopWidth = Width;
                    rdpclient.DesktopHeight = Height;
                    rdpclient.FullScreen = false;
                    break;
            }
            //base function
            base.Connect();            
        }

        /// <summary>
        /// Sets the security level of the protocol
        /// </summary>
        protected override void NegotiateSecurityLayer()
        {
            try
            {
                // If the control rejects this setting with ArgumentException, it is reported as
                // Hyper-V not supported, and the original message is not passed on.
                irdpclient.NegotiateSecurityLayer = false;
            }
            catch (System.ArgumentException)
            {
                throw new ArgumentException(
                    String.Format(Setup.AppSettings.Culture, Properties.Strings.txtHyperVNotSupported));            
            }                        
        }

        /// <summary>
        /// Sets the user credentials on the protocol 
        /// </summary>
        protected override void SetCredential()
        {

            //get user domain password for rdp protocol
            Credential desktopCredential = node.Desktop.HyperV.Credential.GetCredential();
            //if user not allow to save password
            if (desktopCredential == null || String.IsNullOrEmpty(desktopCredential.UserName))
            {
                throw new RdClientException(
                    String.Format(Setup.AppSettings.Culture, Properties.Strings.InvalidUserCredential, DefaultType.HyperV.ToString()));
            }
            //username
            this.rdpclient.UserName = desktopCredential.UserName;
            //if there is a domain
            if (!String.IsNullOrEmpty(desktopCredential.Domain))
            {
                // With no domain, rdpclient.Domain is left as it was rather than set to an empty
                // string.
                this.rdpclient.Domain = desktopCredential.Domain;
            }
            //password
            irdpclient.ClearTextPassword = Talnevik.Password.Decrypt(
                desktopCredential.Password);            
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HyperVDesktopPad));
            this.imageList = new System.Windows.Forms.ImageList(this.components);

            this.SuspendLayout();

            this.imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
            this.imageList.TransparentColor = Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Mouse.bmp");

            this.AllowEndUserDocking = false;
            this.AutoScroll = true;            
            this.ClientSize = new Size(221, 365);            
            this.CloseButtonVisible = false;
            this.DockAreas = DockAreas.Document;
            this.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));            
            this.HideOnClose = true;
            this.Name = "HyperVDesktopPad";
            this.ShowHint = DockState.Document;
            this.ShowInTaskbar = false;
            this.TabText = "HyperV Desktop";

            this.ResumeLayout(false);
        }

        #endregion

        # region IDesktopPad Members

        /// <summary>
        /// This explicit implementation lets IDesktopPad callers close the pad through the Form's
        /// Close.
        /// </summary>
        void IDesktopPad.Close()
        {
            this.Close();
        }
        #endregion
    }
}
