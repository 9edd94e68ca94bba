/*
 * Hosts an event log list view in a dockable pad that hides instead of closing. The constructor
 * builds the designer layout, places the view at the origin and subscribes to the main form's
 * language-change event, whose handler reloads the pad's captions and the view's column and menu
 * texts from localized strings. The Visible property keeps the form's visibility and the docking
 * handler's show or hide state in step, and each resize copies the pad's size onto the view.
 */
using System;
using System.Drawing;
using System.Threading;
using WeifenLuo.WinFormsUI.Docking;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;

namespace RdClient
{
	/// <summary>
	/// Protocol pad for log
	/// </summary>
	internal sealed class ProtocolPad : DockContent
	{
        /// <summary>
        /// Created by the field initializer, so it already exists when the constructor body
        /// configures it and adds it to the controls.
        /// </summary>
        private EventLogView eventLogView = new EventLogView();

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
		internal ProtocolPad()
		{
			InitializeComponent();
            Icon = Properties.Images.protocol16;

            eventLogView.AutoSize = true;
            eventLogView.Location = new System.Drawing.Point(0, 0);
            eventLogView.Name = "eventLogView";
            eventLogView.TabIndex = 0;
            base.Controls.Add(eventLogView);

            // Captions are only replaced when the event fires; until then the pad keeps the
            // designer texts such as "Protocol".
            MainForm.ChangeLanguage += new ChangeLanguageHandler(OnChangeLanguage);
        }
        #endregion

        #region properties
        /// <summary>
        /// Get/set the visibility of the pad
        /// </summary>
        internal bool Visible
        {
            get { return base.Visible; }
            set
            {
                base.Visible = value;
                // Showing or hiding through the dock handler makes the docking panel follow the
                // new state, not just the form.
                if (value) DockHandler.Show();
                else DockHandler.Hide();
                DockHandler.SetVisible();
            }
        }
        #endregion

        #region CultureInfo
        /// <summary>
        /// On change language
        /// </summary>
        private void OnChangeLanguage()
        {            
            //set current UI
            Thread.CurrentThread.CurrentUICulture = Setup.AppSettings.Culture;

            // Layout is suspended so the caption changes below cause a single layout pass at
            // ResumeLayout.
            base.SuspendLayout();
            //set window name and captions
            string text = Properties.Strings.logPadCaption;            
            // A missing string leaves the current text in place, and the same rule holds for each
            // caption below.
            if (text != null) base.TabText = text;
            text = Properties.Strings.logPadColumn1;
            if (text != null) eventLogView.clmDateTime.Text = text;
            text = Properties.Strings.logPadColumn2;
            if (text != null) eventLogView.clmMessage.Text = text;
            text = Properties.Strings.contextMenuProtocolPadCopy;
            if (text != null) eventLogView.contextMenuEventLogViewCopy.Text = text;
            text = Properties.Strings.contextMenuProtocolPadHelp;
            if (text != null) eventLogView.contextMenuEventLogViewHelp.Text = text;

            // autohide
            text = Properties.Strings.AutoHide;
            if (text != null)
            {
                foreach (Control control in DockHandler.Pane.Controls)
                {
                    // An exact type comparison only matches that caption class, not subclasses of
                    // it.
                    if (control.GetType() == typeof(CurrentDockPaneCaption))
                    {
                        CurrentDockPaneCaption autoHideCaption = (CurrentDockPaneCaption)control;
                        autoHideCaption.ButtonAutoHideToolTipText = text;
                    }
                }
            }
            base.ResumeLayout();
        }
        #endregion

		#region Windows Form Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

                /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // ProtocolPad
            // 
            this.AutoHidePortion = 500D;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.CloseButtonVisible = false;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HideOnClose = true;
            this.Name = "ProtocolPad";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockRightAutoHide;
            this.ShowInTaskbar = false;
            this.TabText = "Protocol";
            this.Text = "Protocol";
            this.Resize += new System.EventHandler(this.OnResize);
            this.ResumeLayout(false);
		}
		#endregion

        #region OnResize
		/// <summary>
		///  Handle a WM_SIZE event and set the controls size accordingly.
		/// </summary>
		private void OnResize(object sender, EventArgs e)
		{
            // Uses the pad's outer Width and Height rather than ClientSize, so the view is sized
            // to the whole pad.
            eventLogView.Width = Width;
            eventLogView.Height = Height;
		}
		#endregion
    }
}
