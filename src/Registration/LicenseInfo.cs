namespace RdClient.Registration
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// User Control for showing the license info for RdClient
    /// </summary>
    internal sealed class LicenseInfo : UserControl
    {
        /// <summary>
        /// Static, so one attached handler serves every LicenseInfo instance; the clicked control
        /// is passed as sender.
        /// </summary>
        public static event EventHandler WebLinkClicked; 

        ////::////////////////////////////////////////////////////
        ////::    Methods                                       //   
        ////::////////////////////////////////////////////////////

        public LicenseInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called when the Registration Site link was clicked
        /// </summary>
        private void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The wait cursor shows while handlers run, and finally restores the default even
                // if a handler throws.
                Cursor.Current = Cursors.WaitCursor;

                // With no handler attached the click does nothing.
                if (WebLinkClicked != null)
                {
                    WebLinkClicked(this, EventArgs.Empty);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseInfo));
            this.lblUserName = new System.Windows.Forms.Label();
            this.Logo = new System.Windows.Forms.PictureBox();
            this.ProdVersion = new System.Windows.Forms.Label();
            this.Copyright = new System.Windows.Forms.Label();
            this.lnkInternetSite = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            this.SuspendLayout();
            // 
            // lblUserName
            // 
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.Name = "lblUserName";
            // 
            // Logo
            // 
            resources.ApplyResources(this.Logo, "Logo");
            this.Logo.Name = "Logo";
            this.Logo.TabStop = false;
            // 
            // ProdVersion
            // 
            resources.ApplyResources(this.ProdVersion, "ProdVersion");
            this.ProdVersion.Name = "ProdVersion";
            // 
            // Copyright
            // 
            this.Copyright.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.Copyright, "Copyright");
            this.Copyright.Name = "Copyright";
            // 
            // lnkInternetSite
            // 
            resources.ApplyResources(this.lnkInternetSite, "lnkInternetSite");
            this.lnkInternetSite.Name = "lnkInternetSite";
            this.lnkInternetSite.TabStop = true;
            this.lnkInternetSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkClicked);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // LicenseInfo
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lnkInternetSite);
            this.Controls.Add(this.Copyright);
            this.Controls.Add(this.ProdVersion);
            this.Controls.Add(this.Logo);
            this.Controls.Add(this.lblUserName);
            this.Name = "LicenseInfo";
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Logo and ProdVersion are public and lblUserName internal so the host can fill them in
        /// after construction.
        /// </summary>
        internal System.Windows.Forms.Label lblUserName;
        public System.Windows.Forms.PictureBox Logo;
        public System.Windows.Forms.Label ProdVersion;
        private System.Windows.Forms.Label Copyright;
        private System.Windows.Forms.LinkLabel lnkInternetSite;
        private System.Windows.Forms.Label label1;
    }
}
