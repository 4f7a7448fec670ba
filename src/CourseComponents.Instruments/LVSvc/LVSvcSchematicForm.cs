/*
 * Shows an SVC schematic image in a zoomed picture that fills the form, and keeps the image
 * matched to the SVC control mode. The constructor loads the voltage schematic, takes the SVC
 * settings from the application's main form and subscribes to changes of the CtrlModeSVC setting.
 * SelectImageFromSvcType is the one place that chooses the image. It runs when ScadaView is set,
 * when the UI language changes and when the control mode changes. With the SCADA view off, either
 * known mode hides the form instead of switching images.
 */
#region Using Directives
using System;
using System.Drawing;
using System.Windows.Forms;

using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Settings;
using RaltaLia.Windows.Forms;
#endregion

namespace RaltaLia.Instruments.LVSvc
{
	public class LVSvcSchematicForm : LVForm
	{
		private System.ComponentModel.IContainer components;

		private LVSmoothImage pictureDiagram;

		public LVSvcSchematicForm()
		{
            this.InitializeComponent();
			
			// This image stays in place until the first call to SelectImageFromSvcType, because
			// the constructor does not call it.
			this.pictureDiagram.Image = Resources.Translation.Images.SVC_Voltage_Scada_Schematic;
			// The cast requires the application's main form to be an LVSvcModuleForm, and throws
			// an InvalidCastException otherwise.
			this.settings = ((LVSvcModuleForm)LVSvc.GetApp().MainForm).SettingsSvc;
			this.settings["CtrlModeSVC"].SettingsChanged += new SettingsHandler(this.OnSettingsChanged);
		}			
		
		#region Methods
        public Image Picture
		{
            get
            {
                return this.pictureDiagram.Image;
            }
            set
            {
                this.pictureDiagram.Image = value;
            }
		}
		
		private void SelectImageFromSvcType()
		{
			// Any mode other than the two listed falls to the default case and leaves both the
			// image and the form's visibility unchanged.
			switch((LVEmsSvc.CtrlModeSVC)settings["CtrlModeSVC"].Value)
            {
				case LVEmsSvc.CtrlModeSVC.VoltageRegulation:
					// scadaView stays false until ScadaView is set, so a mode change before then
					// hides the form.
					if(scadaView)
                    {
                        Picture = Resources.Translation.Images.SVC_Voltage_Scada_Schematic;
					}
					else
                    {
                        this.Hide();
					}
					break;
				case LVEmsSvc.CtrlModeSVC.ReactivePowerRegulation:
					if(scadaView)
                    {
                        Picture = Resources.Translation.Images.SVC_Reactive_Power_Scada_Schematic;
					}
					else
                    {
                        this.Hide();
					}
					break;
				default:
					break;
			}
		}
		#endregion
				
		#region Properties
		public bool ScadaView
        {
            set
            {
                scadaView = value;
                SelectImageFromSvcType();
            }
		}
		#endregion
				
		#region EventManagement
		#region Events
		#region Translation
		/// <summary>
		/// Called when the Language of the UI changed.
		/// </summary>
		/// <param name="paramSender">Sender of the event.</param>
		/// <param name="paramEvent">Empty event value.</param>
		public override void OnTranslate(object paramSender, EventArgs paramEvent)
		{
			LVThreadSafe.SetText(this, Resources.Translation.Strings.FormConnections);

			SelectImageFromSvcType();
		
			base.OnTranslate(paramSender, paramEvent);
		}
		#endregion		
		
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing)
			{
				// Cancelling and hiding keeps the form instance alive so it can be shown again;
				// closes for other reasons, such as application exit, go ahead normally.
				e.Cancel = true;
				this.Hide();
			}
			base.OnFormClosing(e);
		}
		#endregion
		#region SettingsChanged
        private void OnSettingsChanged(object obj, SettingEventArgs args)
        {
            switch (args.Setting.Name)
            {
                case "CtrlModeSVC":
                    {
                        SelectImageFromSvcType();
                        break;
                    }
            }
        }
		#endregion
		
		#endregion
		
		#region Attributes
		private LVSvcSettings settings;
		private bool scadaView;

		#endregion
				
		#region Visual component designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer supported code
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
			this.pictureDiagram.Location = new System.Drawing.Point(0, 0);
			this.pictureDiagram.Name = "pictureDiagram";
			this.pictureDiagram.Size = new System.Drawing.Size(800, 340);
			this.pictureDiagram.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureDiagram.TabIndex = 0;
			this.pictureDiagram.TabStop = false;
			// 
			// LVSvcSchematicForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 340);
			this.Controls.Add(this.pictureDiagram);
			this.Name = "LVSvcSchematicForm";
			this.mHelpProvider.SetShowHelp(this, true);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "LVSvcSchematicForm";
			this.TopMost = true;
			((System.ComponentModel.ISupportInitialize)(this.pictureDiagram)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
