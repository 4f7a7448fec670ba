/*
 * Dockable SCADA panel: a zoomed picture of the mode's SCADA diagram above a bottom strip of meter
 * labels and a button that opens the schematic form in its SCADA view. The mode is read from the
 * main module form's settings on every access of CtrlMode, so UpdateDiagram and SetMeterDataScada
 * follow a mode change. The constructor only builds the controls, so the picture stays empty until
 * UpdateDiagram is first called. Both meter methods only format the arrays they receive.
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
    /// Dockable panel of the SCADA view: the SCADA diagram of the current control mode with its metered values.
    /// </summary>
    public class LVSvcScadaPanel : DockContent
    {
        #region Variables

        private LVSmoothImage pictureDiagram;
        private Panel panelMeters;
        private Label labelFiringAngle;
        private Label labelTsc;
        private Label labelVoltage;
        private Label labelCurrent;
        private Label labelBus;
        private Button buttonSchematic;

        #endregion

        public LVSvcScadaPanel()
        {
            this.InitializeComponent();
        }

        #region Methods

        public void UpdateDiagram()
        {
            // Any mode other than the two regulation modes, TCR_Control included, shows the manual
            // diagram.
            switch (this.CtrlMode)
            {
                case LVEmsSvc.CtrlModeSVC.J1_J2_Closed_Control:
                    this.pictureDiagram.Image = Images.SVC_Voltage_Scada;
                    break;
                case LVEmsSvc.CtrlModeSVC.TSC_Control:
                    this.pictureDiagram.Image = Images.SVC_Reactive_Power_Scada;
                    break;
                default:
                    this.pictureDiagram.Image = Images.SVC_Manual;
                    break;
            }
        }

        // Same data as the graphic panel: { firing angle count (4095 = 180°), TSC1, TSC2 }
        public void SetMeterData(float[] data)
        {
            // Example: a count of 2048 gives 2048 / 4095 × 180 = 90.02, shown as "90.0 °". For
            // TSC1 and TSC2, any nonzero value counts as ON. The array needs at least three
            // elements or indexing throws.
            this.labelFiringAngle.Text = Strings.DataFiringAngle + ": " + ((data[0] / 4095.0f) * 180.0f).ToString("#0.0") + " °";
            this.labelTsc.Text = Strings.TSC1 + ": " + (data[1] != 0 ? "ON" : "OFF") + "   " + Strings.TSC2 + ": " + (data[2] != 0 ? "ON" : "OFF");
        }

        // Metered values: { VA (V), IA (A), E3 (V) or Q (var) }
        public void SetMeterDataScada(float[] data)
        {
            this.labelVoltage.Text = "VA: " + data[0].ToString("#0.0") + " V";
            // Current keeps two decimals, e.g. 1.234 A shows as "1.23 A", while the voltages keep
            // one.
            this.labelCurrent.Text = "IA: " + data[1].ToString("#0.00") + " A";
            // The third value is shown as given, only its label and unit depend on the current
            // mode: Q in TSC_Control, E3 in every other mode.
            if (this.CtrlMode == LVEmsSvc.CtrlModeSVC.TSC_Control)
            {
                this.labelBus.Text = "Q: " + data[2].ToString("#0.0") + " var";
            }
            else
            {
                this.labelBus.Text = "E3: " + data[2].ToString("#0.0") + " V";
            }
        }

        private LVEmsSvc.CtrlModeSVC CtrlMode
        {
            // The main form is cast to LVSvcModuleForm and the stored setting is unboxed to the
            // enum each time, so a form of another type throws here.
            get { return (LVEmsSvc.CtrlModeSVC)((LVSvcModuleForm)LVSvc.GetApp().MainForm).SettingsSvc["CtrlModeSVC"].Value; }
        }

        #endregion

        #region Event handlers

        private void OnButtonSchematic(object sender, EventArgs e)
        {
            LVSvcSchematicForm schematicForm = ((LVSvcModuleForm)LVSvc.GetApp().MainForm).SchematicForm;
            // The flag is set before Show so the form opens in its SCADA view. Nothing in this
            // panel clears it afterwards.
            schematicForm.ScadaView = true;
            schematicForm.Show();
        }

        #endregion

        #region Designer's Code

        /// <summary>
        /// The label is added to panelMeters, so panelMeters must be created before the first call.
        /// Every meter label is 260×20 in bold 10-point Arial.
        /// </summary>
        private Label NewMeterLabel(string name, int left, int top)
        {
            Label label = new Label();
            label.Name = name;
            label.Location = new Point(left, top);
            label.Size = new Size(260, 20);
            label.Font = new Font("Arial", 10F, FontStyle.Bold);
            this.panelMeters.Controls.Add(label);
            return label;
        }

        private void InitializeComponent()
        {
            this.pictureDiagram = new LVSmoothImage();
            this.panelMeters = new Panel();
            this.buttonSchematic = new Button();
            this.SuspendLayout();
            // 
            // pictureDiagram
            // 
            this.pictureDiagram.BackColor = SystemColors.Window;
            this.pictureDiagram.Dock = DockStyle.Fill;
            this.pictureDiagram.Name = "pictureDiagram";
            this.pictureDiagram.SizeMode = PictureBoxSizeMode.Zoom;
            // 
            // panelMeters
            // 
            this.panelMeters.Dock = DockStyle.Bottom;
            this.panelMeters.Name = "panelMeters";
            this.panelMeters.Size = new Size(800, 70);
            this.labelFiringAngle = this.NewMeterLabel("labelFiringAngle", 8, 8);
            this.labelTsc = this.NewMeterLabel("labelTsc", 8, 36);
            this.labelVoltage = this.NewMeterLabel("labelVoltage", 280, 8);
            this.labelCurrent = this.NewMeterLabel("labelCurrent", 280, 36);
            this.labelBus = this.NewMeterLabel("labelBus", 550, 8);
            // 
            // buttonSchematic
            // 
            this.buttonSchematic.Location = new Point(550, 36);
            this.buttonSchematic.Name = "buttonSchematic";
            this.buttonSchematic.Size = new Size(90, 23);
            this.buttonSchematic.Text = Strings.FormSchematic;
            this.buttonSchematic.Click += new EventHandler(this.OnButtonSchematic);
            this.panelMeters.Controls.Add(this.buttonSchematic);
            // 
            // LVSvcScadaPanel
            // 
            this.ClientSize = new Size(800, 420);
            this.CloseButton = false;
            this.Controls.Add(this.pictureDiagram);
            this.Controls.Add(this.panelMeters);
            this.Name = "LVSvcScadaPanel";
            this.Text = "SCADA";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
