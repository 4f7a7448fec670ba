/*
 * Dockable panel showing the SVC diagram for the control mode stored in the main module form's
 * settings, with two buttons that open the connections and controller forms that the main form
 * holds. The mode is read in the constructor and on each UpdateDiagram call. The picture sits in
 * an auto-scrolling panel and is sized to that panel's client area times a zoom factor. The size
 * is recomputed on every zoom step and every resize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using WeifenLuo.WinFormsUI.Docking;

using RaltaLia.Windows.Forms;
using RaltaLia.Instruments.LVSvc.Resources.Translation;

namespace RaltaLia.Instruments.LVSvc
{
    /// <summary>
    /// Dockable panel showing the SVC diagram of the current control mode.
    /// </summary>
    public class LVSvcDiagramPanel : DockContent
    {
        #region Variables

        /// <summary>
        /// Each ZoomIn multiplies the zoom by this and each ZoomOut divides by it: 1 → 1.25 →
        /// 1.5625, and back down the same steps.
        /// </summary>
        private const float ZoomStep = 1.25f;

        private Panel panelDiagram;
        private LVSmoothImage pictureDiagram;
        private Button buttonConnections;
        private Button buttonController;
        private float zoom = 1.0f;

        #endregion

        public LVSvcDiagramPanel()
        {
            // The controls must exist before UpdateDiagram sets the picture. The main form must
            // already be an LVSvcModuleForm with its settings, or the cast in UpdateDiagram
            // throws.
            this.InitializeComponent();
            this.UpdateDiagram();
        }

        #region Methods

        public void UpdateDiagram()
        {
            LVSvcSettings settings = ((LVSvcModuleForm)LVSvc.GetApp().MainForm).SettingsSvc;

            // A mode not listed leaves the previous picture in place; on the first call that means
            // no picture.
            switch ((LVEmsSvc.CtrlModeSVC)settings["CtrlModeSVC"].Value)
            {
                case LVEmsSvc.CtrlModeSVC.TCR_Control:
                    this.pictureDiagram.Image = Images.SVC_Manual;
                    break;
                case LVEmsSvc.CtrlModeSVC.J1_J2_Closed_Control:
                    this.pictureDiagram.Image = Images.SVC_Voltage;
                    break;
                case LVEmsSvc.CtrlModeSVC.TSC_Control:
                    this.pictureDiagram.Image = Images.SVC_Reactive_Power;
                    break;
            }
        }

        public void ZoomIn()
        {
            this.zoom *= ZoomStep;
            this.ApplyZoom();
        }

        public void ZoomOut()
        {
            this.zoom /= ZoomStep;
            this.ApplyZoom();
        }

        // The diagram fills the panel at zoom 1, with scroll bars when it is bigger
        private void ApplyZoom()
        {
            // Example: a 400×300 client at zoom 1.5625 gives 625×468, because 468.75 is truncated;
            // the auto-scrolling panel then shows scroll bars. A zoom of 0.8 gives 320×240,
            // smaller than the panel.
            Size client = this.panelDiagram.ClientSize;
            this.pictureDiagram.Size = new Size((int)(client.Width * this.zoom), (int)(client.Height * this.zoom));
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// The picture gets its size only here and in the zoom methods, so each resize keeps it at
        /// the current zoom of the new client area.
        /// </summary>
        private void OnPanelResize(object sender, EventArgs e)
        {
            this.ApplyZoom();
        }

        private void OnButtonConnections(object sender, EventArgs e)
        {
            ((LVSvcModuleForm)LVSvc.GetApp().MainForm).ConnectionsForm.Show();
        }

        private void OnButtonController(object sender, EventArgs e)
        {
            ((LVSvcModuleForm)LVSvc.GetApp().MainForm).ControllerForm.Show();
        }

        #endregion

        #region Designer's Code

        private void InitializeComponent()
        {
            this.panelDiagram = new Panel();
            this.pictureDiagram = new LVSmoothImage();
            this.buttonConnections = new Button();
            this.buttonController = new Button();
            this.SuspendLayout();
            // 
            // pictureDiagram
            // 
            this.pictureDiagram.BackColor = SystemColors.Window;
            this.pictureDiagram.Location = new Point(0, 0);
            this.pictureDiagram.Name = "pictureDiagram";
            this.pictureDiagram.SizeMode = PictureBoxSizeMode.Zoom;
            // 
            // panelDiagram
            // 
            this.panelDiagram.AutoScroll = true;
            this.panelDiagram.Dock = DockStyle.Fill;
            this.panelDiagram.Controls.Add(this.pictureDiagram);
            this.panelDiagram.Name = "panelDiagram";
            this.panelDiagram.Resize += new EventHandler(this.OnPanelResize);
            // 
            // buttonConnections
            // 
            this.buttonConnections.Location = new Point(4, 4);
            this.buttonConnections.Name = "buttonConnections";
            this.buttonConnections.Size = new Size(90, 23);
            this.buttonConnections.Text = Strings.FormConnections;
            this.buttonConnections.Click += new EventHandler(this.OnButtonConnections);
            // 
            // buttonController
            // 
            this.buttonController.Location = new Point(98, 4);
            this.buttonController.Name = "buttonController";
            this.buttonController.Size = new Size(90, 23);
            this.buttonController.Text = Strings.FormController;
            this.buttonController.Click += new EventHandler(this.OnButtonController);
            // 
            // LVSvcDiagramPanel
            // 
            this.ClientSize = new Size(800, 340);
            this.CloseButton = false;
            this.Controls.Add(this.buttonController);
            this.Controls.Add(this.buttonConnections);
            this.Controls.Add(this.panelDiagram);
            this.buttonController.BringToFront();
            this.buttonConnections.BringToFront();
            this.Name = "LVSvcDiagramPanel";
            this.Text = "SVC";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
