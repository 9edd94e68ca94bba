/*
 * Builds a fixed-size registration dialog in code, stacking each control below the one before. The
 * LicenseInfo panel is on top, followed by a rule, a line with the days count from RegManager, a
 * key field, and Save and Close buttons. Save passes a non-blank key to RegManager, shows any
 * RegException in a message box, and then refreshes the days line. A static handler opens the
 * registration site in the user's language when the LicenseInfo web link is clicked.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Media;
using System.Windows.Forms;
using CymeNixLib.Security;
using CymeNixLib.Windows;
using RdClient.Properties;

namespace RdClient.Registration
{
    /// <summary>
    /// Shows the licence and takes a new key.
    /// </summary>
    internal sealed class RegForm : Form
    {
        private Label days = new Label();
        private TextBox key = new TextBox();

        static RegForm()
        {
            // The event is static, and subscribing in the static constructor attaches the handler
            // once per process, no matter how many dialogs are opened.
            LicenseInfo.WebLinkClicked += OnWebLinkClicked;
        }

        internal RegForm()
        {
            LicenseInfo info = new LicenseInfo();
            info.ProdVersion.Text = Strings.ProductName + " " + Utilities.GetVersion(typeof(RegForm), false);
            // Every width follows the LicenseInfo panel, with 8-pixel margins. A width of 400, for
            // example, gives a 384-pixel rule and days line, and a key box running from x 80 to
            // 392.
            int width = info.Width;
            Line line = new Line { ForeColor = SystemColors.ControlDark };
            line.SetBounds(8, info.Bottom + 4, width - 16, 1);
            this.days.SetBounds(8, line.Bottom + 8, width - 16, 20);
            Label label = new Label { Text = Strings.RegFormKey, AutoSize = true };
            label.Location = new Point(8, this.days.Bottom + 7);
            this.key.SetBounds(80, this.days.Bottom + 4, width - 88, 20);
            Button save = new Button { Text = Strings.RegFormSave };
            // Save starts 176 pixels from the right edge and Close 88 pixels from it, both 80
            // wide, so there is an 8-pixel gap between them and Close ends 8 pixels from the edge.
            save.SetBounds(width - 176, this.key.Bottom + 12, 80, 24);
            save.Click += this.OnSaveClick;
            // Close carries DialogResult.Cancel and is also the CancelButton, so both the button
            // and Esc end the dialog with no handler. Save has no DialogResult, so the form stays
            // open after saving.
            Button close = new Button { Text = Strings.RegFormClose, DialogResult = DialogResult.Cancel };
            close.SetBounds(width - 88, save.Top, 80, 24);

            this.Text = Strings.ProductName;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            // The client height ends 8 pixels below the buttons, so the dialog's size follows from
            // where the last control was placed.
            this.ClientSize = new Size(width, close.Bottom + 8);
            this.AcceptButton = save;
            this.CancelButton = close;
            this.Controls.AddRange(new Control[] { info, line, this.days, label, this.key, save, close });
            this.ActiveControl = this.key;
            this.ShowDays();
        }

        private void ShowDays()
        {
            // Days is read again on every call, so after a save the line shows the count that the
            // new key gives.
            this.days.Text = string.Format(CultureInfo.CurrentCulture, Strings.RegFormDaysLeft, RegManager.Instance.Days);
        }

        private void OnSaveClick(object sender, EventArgs e)
        {
            // An empty field is refused; the stored key stays.
            if (this.key.Text.Trim().Length == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            try
            {
                // Only the emptiness test trims the text; the key is saved exactly as typed.
                RegManager.Instance.SaveSingleKey(new SecureString(this.key.Text));
            }
            catch (RegException ex)
            {
                MessageBox.Show(this, ex.Message, Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // This also runs after a failed save, because the catch block does not return.
            this.ShowDays();
        }

        /// <summary>
        /// Opens the registration site in the default browser, or through the shell when none is set.
        /// </summary>
        private static void OnWebLinkClicked(object sender, EventArgs e)
        {
            // The address ends with the two-letter language code of the UI culture, for example
            // "fr" for French.
            string site = "https://www.software-vendor.example/Software/RdClient/" + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            string browser = WinOS.SystemDefaultBrowser;
            try
            {
                // With no default browser known, the shell opens the address by itself; otherwise
                // the browser executable gets the address as its argument.
                if (browser == null)
                {
                    Process.Start(site);
                }
                else
                {
                    Process.Start(browser, site);
                }
            }
            catch (Exception)
            {
                // A failure to start the browser is signalled only by a beep.
                SystemSounds.Beep.Play();
            }
        }
    }
}
