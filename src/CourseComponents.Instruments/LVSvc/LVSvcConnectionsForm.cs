/*
 * Shows a zoomed picture of the connections for the SVC control mode in the shared settings, and
 * swaps it whenever that setting changes. The constructor gets the settings object from the
 * running app's main form, subscribes to the "CtrlModeSVC" setting and picks the first picture. A
 * mode without a picture leaves the form empty and hidden. When the user closes the form it is
 * only hidden, so the same instance keeps listening and can be shown again.
 */
#region Using Directives
using System;
using System.Drawing;
using System.Windows.Forms;

using RaltaLia.Settings;
using RaltaLia.Windows.Forms;
#endregion

namespace RaltaLia.Instruments.LVSvc
{
    /// <summary>
    /// Shows the connections (facade) image of the current control mode.
    /// </summary>
    public class LVSvcConnectionsForm : LVForm
    {
        private LVSmoothImage pictureDiagram;

        public LVSvcConnectionsForm()
        {
            // This must run first, because SelectImageFromSvcType below writes to pictureDiagram,
            // which is still null until InitializeComponent creates it.
            this.InitializeComponent();

            this.Text = Resources.Translation.Strings.FormConnections;
            // The main form must be an LVSvcModuleForm, or this cast throws InvalidCastException
            // and the form is never built.
            this.settings = ((LVSvcModuleForm)LVSvc.GetApp().MainForm).SettingsSvc;
            this.settings["CtrlModeSVC"].SettingsChanged += new SettingsHandler(this.OnSettingsChanged);
            this.SelectImageFromSvcType();
        }

        #region Methods
        public Image Picture
        {
            get
            {
                // This is whatever the last selection put in the picture box, so it is null while
                // the current mode has no picture.
                return this.pictureDiagram.Image;
            }
        }

        /// <summary>
        /// Only three modes have a picture. Any other value gives null, for example
        /// ReactivePowerRegulation.
        /// </summary>
        protected virtual Image ImageFromCtrlMode(LVEmsSvc.CtrlModeSVC mode)
        {
            switch (mode)
            {
                case LVEmsSvc.CtrlModeSVC.TCR_Control:
                    return Resources.Translation.Images.SVC_Manual_Facade;
                case LVEmsSvc.CtrlModeSVC.J1_J2_Closed_Control:
                    return Resources.Translation.Images.SVC_Voltage_Facade;
                case LVEmsSvc.CtrlModeSVC.TSC_Control:
                    return Resources.Translation.Images.SVC_Reactive_Power_Facade;
                default:
                    return null;
            }
        }

        // A mode without an image of this form hides the form
        private void SelectImageFromSvcType()
        {
            Image image = this.ImageFromCtrlMode((LVEmsSvc.CtrlModeSVC)this.settings["CtrlModeSVC"].Value);
            if (image == null)
            {
                this.Hide();
            }
            // The image is assigned even when it is null, so a hidden form loses the old picture
            // instead of showing a stale one later. A non-null image does not show the form again;
            // it stays hidden until something else shows it.
            this.pictureDiagram.Image = image;
        }
        #endregion

        #region EventManagement
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only a close by the user is cancelled. Closes for other reasons, such as application
            // exit or Windows shutdown, go through so the program can end.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
            base.OnFormClosing(e);
        }

        private void OnSettingsChanged(object obj, SettingEventArgs args)
        {
            this.SelectImageFromSvcType();
        }
        #endregion

        #region Attributes
        private LVSvcSettings settings;
        #endregion

        #region Designer's Code
        /// <summary>
        /// The picture box fills the client area, and Zoom keeps the picture's aspect ratio when
        /// the form is resized.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureDiagram = new LVSmoothImage();
            ((System.ComponentModel.ISupportInitialize)(this.pictureDiagram)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureDiagram
            // 
            this.pictureDiagram.BackColor = System.Drawing.SystemColors.Window;
            this.pictureDiagram.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureDiagram.Name = "pictureDiagram";
            this.pictureDiagram.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // LVSvcConnectionsForm
            // 
            this.ClientSize = new System.Drawing.Size(800, 340);
            this.Controls.Add(this.pictureDiagram);
            this.Name = "LVSvcConnectionsForm";
            this.mHelpProvider.SetShowHelp(this, true);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureDiagram)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
