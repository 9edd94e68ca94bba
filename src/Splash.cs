using System;
using System.Drawing;
using System.Windows.Forms;
using CymeNixLib.Windows;
using RdClient.Properties;

namespace RdClient
{
    /// <summary>
    /// The start screen, whose bar names the current start step; with about set, the About box
    /// that a click or a key closes.
    /// </summary>
    internal sealed class Splash : Form
    {
        private Label bar = new Label();

        internal Splash(bool about)
        {
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.ControlBox = false;
            this.ShowInTaskbar = !about;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(360, 140);
            this.BackColor = Color.White;
            this.Text = Strings.ProductName;

            Label title = new Label();
            title.Text = Strings.ProductName + " " + Utilities.GetVersion(typeof(Splash), false);
            title.Font = new Font(this.Font.FontFamily, 16F, FontStyle.Bold);
            title.SetBounds(16, 24, 328, 40);

            this.bar.SetBounds(16, 100, 328, 24);
            this.Controls.Add(title);
            this.Controls.Add(this.bar);

            if (about)
            {
                this.Bar = Application.CompanyName;
                this.Click += (sender, e) => this.Close();
                this.bar.Click += (sender, e) => this.Close();
                title.Click += (sender, e) => this.Close();
                this.KeyPreview = true;
                this.KeyDown += (sender, e) => this.Close();
            }
        }

        /// <summary>
        /// The text of the status bar line
        /// </summary>
        internal string Bar
        {
            get { return this.bar.Text; }
            set
            {
                this.bar.Text = value;

                // The start steps keep the message loop busy: paint the screen and its lines now.
                this.Refresh();
                foreach (Control control in this.Controls)
                {
                    control.Update();
                }
            }
        }
    }
}
