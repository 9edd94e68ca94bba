using System.ComponentModel;

namespace RdClient
{
    partial class RdpDesktopPad
    {
        private IContainer components = null;

        private System.Windows.Forms.ImageList imageList;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RdpDesktopPad));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.SizeChanged += new System.EventHandler(this.RdpDesktopPad_SizeChanged);
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Mouse.bmp");
            // 
            // RdpDesktopPad
            // 
            this.AllowEndUserDocking = false;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(325,245);
            this.CloseButtonVisible = false;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HideOnClose = true;
            this.Name = "RdpDesktopPad";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Document;
            this.TabText = "Rdp Desktop Pad";
            this.ResumeLayout(false);

        }
    }
}
