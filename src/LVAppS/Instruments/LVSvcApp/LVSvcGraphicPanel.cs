/*
 * Runs the docked control strip for an SVC module: a knob, a start/stop toggle, two TSC toggles
 * with on/off indicator images, and a meter group. User actions write values into the module
 * form's SettingsSvc collection rather than acting directly. The panel listens for SettingsChanged
 * on SvcType, CtrlModeSVC and StartStop to rebuild the meter and mirror the start/stop state.
 * Meter readings arrive through SetMeterData, are scaled, cached in meter1Data and drawn by
 * DisplayMeter1. OnLoad must run before any handler or SetMeterData, because moduleForm is only
 * assigned there.
 */
using System.Resources;
using System.Windows.Forms;
using System;
using System.Reflection;
using WeifenLuo.WinFormsUI.Docking;
using RaltaLia;
using RaltaLia.Settings;
using RaltaLia.Instruments.LVSvc.Resources.Translation;
using RaltaLia.Acq;
using RaltaLia.Windows.Forms;
using RaltaLia.Localization;
using System.Drawing;
using RaltaLia.LVDacEms.LVEmsCommon.LVEmsSvc;

namespace RaltaLia.Instruments.LVSvc
{
    /// <summary>
    /// Implements ITranslatableContainer; OnTranslate reapplies the localized captions and then
    /// rebuilds the meter.
    /// </summary>
    public class LVSvcGraphicPanel : DockContent, ITranslatableContainer
    {
        #region Variables

        private LVLanguagePropertyProvider languageProvider;
        private LVGroupBox firstKnobGrpBox;
        private LVKnobBtn firstKnobButton;
        private LVCheckBox buttonStartStop;
        private System.ComponentModel.IContainer components;
        private LVLabel labelStartStop;

        private LVGroupBox metersGroupBox;
        public Meter meter1;
        private LVCheckBox contRefreshButton;
        private LVCheckBox refreshButton;

        /// <summary>
        /// Null until OnLoad runs; every handler, SetMeterData and UpdateMeters dereference it.
        /// </summary>
        private LVSvcModuleForm moduleForm;

        private LVGroupBox tscGrpBox;
        private LVLabel labelTsc2;
        private System.Windows.Forms.Button buttonTsc2;
        private LVLabel labelTsc1;
        private System.Windows.Forms.Button buttonTsc1;

        /// <summary>
        /// Holds the last scaled meter reading, so DisplayMeter1 can redraw it after a meter
        /// setting change without waiting for new data.
        /// </summary>
        private float meter1Data;
        /// <summary>
        /// The four picture boxes form two on/off pairs, one pair per TSC; SetMeterData keeps
        /// exactly one image of each pair visible.
        /// </summary>
        private PictureBox pictureBoxTsc2On;
        private PictureBox pictureBoxTsc2Off;
        private PictureBox pictureBoxTsc1On;
        private PictureBox pictureBoxTsc1Off;
        #endregion Variables
        public LVSvcGraphicPanel()
        {
            // Required for Windows Forms Designer support
            InitializeComponent();
            // Must follow InitializeComponent, which creates languageProvider; the shared table is
            // keyed by this panel instance.
            LVLanguage.LanguagePropertyProviderHashtable.Add(this, languageProvider);
        }
        public ResourceManager GetRessMgr()
        {
            // Resolves translations from the assembly that contains this panel.
            return LVLanguage.GetTranslateResManager(Assembly.GetExecutingAssembly());
        }
        #region public properties
        public LVGroupBox FirstKnobGrpBox
        {
            get { return firstKnobGrpBox; }
        }
        public string FirstKnobGrpBoxText
        {
            set
            {
                // Write-only; the caption goes through LVThreadSafe.SetText instead of being
                // assigned to Text directly.
                LVThreadSafe.SetText(firstKnobGrpBox, value);
            }
        }
        public LVKnobBtn FirstKnobButton
        {
            get { return firstKnobButton; }
        }
        public LVCheckBox ButtonStartStop
        {
            get { return buttonStartStop; }
        }
        public string StartStopLabelText
        {
            set
            {
                LVThreadSafe.SetText(labelStartStop, value);
            }
        }
        public LVGroupBox TscGrpBox
        {
            get { return tscGrpBox; }
        }
        public Button ButtonTsc1
        {
            get { return buttonTsc1; }
        }
        public Label LabelTsc1
        {
            get { return labelTsc1; }
        }
        public PictureBox PictureBoxTsc1Off
        {
            get { return pictureBoxTsc1Off; }
        }
        public PictureBox PictureBoxTsc1On
        {
            get { return pictureBoxTsc1On; }
        }
        public PictureBox PictureBoxTsc2Off
        {
            get { return pictureBoxTsc2Off; }
        }
        public PictureBox PictureBoxTsc2On
        {
            get { return pictureBoxTsc2On; }
        }
        public Button ButtonTsc2
        {
            get { return buttonTsc2; }
        }
        public Label LabelTsc2
        {
            get { return labelTsc2; }
        }
        public LVGroupBox MetersGroupBox
        {
            get { return metersGroupBox; }
        }
        public Meter Meter
        {
            get { return meter1; }
        }
        public CheckBox RefreshButton
        {
            get { return refreshButton; }
        }

        public CheckBox ContRefreshButton
        {
            get { return contRefreshButton; }
        }
        #endregion public properties

        // Allow to update actual data like voltage, current, reactive power, etc...
        public virtual void UpdateData(LVAcqData inputData)
        {
        }

        // This function is called by the SVC module when the meter data has been read. It is stored to be displayed to the user if demanded.
        public void SetMeterData(float[] data)
        {
            // Reads the function type on every call, so a type change applies to the next reading.
            FunctionType svcType = (FunctionType)moduleForm.SettingsSvc["SvcType"].Value;
            // Any type other than SVC leaves the meter at 0.
            meter1Data = 0;
            if (svcType == FunctionType.SVC)
            {
                // Maps a 0..4095 raw value onto 0..180, e.g. 2048 gives 2048 / 4095 * 180 ≈ 90.02
                // and 4095 gives 180.
                meter1Data = (data[0] / 4095.0f) * 180.0f;
            }
            DisplayMeter1();
            // Element 1 is the TSC1 state and element 2 the TSC2 state, so the array needs at
            // least three entries; any nonzero value counts as on.
            if (data[1] != 0)
            {
                pictureBoxTsc1Off.Visible = false;
                pictureBoxTsc1On.Visible = true;
            }
            else
            {
                pictureBoxTsc1Off.Visible = true;
                pictureBoxTsc1On.Visible = false;
            }
            if (data[2] != 0)
            {
                pictureBoxTsc2Off.Visible = false;
                pictureBoxTsc2On.Visible = true;
            }
            else
            {
                pictureBoxTsc2Off.Visible = true;
                pictureBoxTsc2On.Visible = false;
            }            
        }

        // Update the knob, switch, and meters position according to the knobs and meters visibility
        public void UpdateKnobsAndMetersPosition()
        {
            // Lays the groups out left to right from x = 12. With every group visible: knob group
            // at 12, TSC group at 123, label at 277, start/stop button at 299, meters at 353. With
            // the knob and TSC groups hidden: label at 6, button at 28, meters at 82.
            int position = 12;
            if (firstKnobGrpBox.Visible)
            {
                // Adds the knob group width plus a gap: 101 + 10 = 111.
                position += 101 + 10;
            }
            if (tscGrpBox.Visible)
            {
                // The indicator images get fixed x positions inside the TSC group, replacing the
                // designer positions.
                pictureBoxTsc1Off.Left = 40;
                pictureBoxTsc1On.Left = 40;
                pictureBoxTsc2Off.Left = 102;
                pictureBoxTsc2On.Left = 102;
                // When the TSC buttons are shown, the images sit below them at y = 123; otherwise
                // they move up to y = 75.
                if (buttonTsc1.Visible == true)
                {
                    pictureBoxTsc1Off.Top = 123;
                    pictureBoxTsc1On.Top = 123;
                    pictureBoxTsc2Off.Top = 123;
                    pictureBoxTsc2On.Top = 123;
                }
                else
                {
                    pictureBoxTsc1Off.Top = 75;
                    pictureBoxTsc1On.Top = 75;
                    pictureBoxTsc2Off.Top = 75;
                    pictureBoxTsc2On.Top = 75;
                }

                tscGrpBox.Left = position;
                // Adds the TSC group width plus a gap: 157 + 3 = 160.
                position += 157 + 3;
            }
            // The label starts 6 px left of the slot and the button 16 px right of it; the slot is
            // 70 px wide before the meters group.
            labelStartStop.Left = position - 6;
            buttonStartStop.Left = position + 16;
            position += 63 + 7;
            metersGroupBox.Left = position;
        }

        #region Overridden functions

        // OnTranslate: Contains translation
        public override void OnTranslate(object paramSender, EventArgs paramEvent)
        {
            Type ResourceStringsType = typeof(Strings);
            // Runs the base translation before the keyed captions below are applied.
            base.OnTranslate(paramSender, paramEvent);
            LVThreadSafe.SetPropertyFromResKey(metersGroupBox,ResourceStringsType, "Meter", "Text", null);
            LVThreadSafe.SetPropertyFromResKey(labelStartStop, ResourceStringsType, "StartStop", "Text", null);
            LVThreadSafe.SetPropertyFromResKey(firstKnobGrpBox, ResourceStringsType, "FiringAngle", "Text", null);

            LVThreadSafe.SetPropertyFromResKey(tscGrpBox, ResourceStringsType, "TSC", "Text", null);
            LVThreadSafe.SetPropertyFromResKey(labelTsc1, ResourceStringsType, "TSC1", "Text", null);
            LVThreadSafe.SetPropertyFromResKey(labelTsc2, ResourceStringsType, "TSC2", "Text", null);

            //Meter
            UpdateMeters();
        }
        #endregion Overridden functions
        #region Event handlers

        private void OnLoad(Object sender, EventArgs e)
        {
            moduleForm = (LVSvcModuleForm)LVSvc.GetApp().MainForm;
            // SetValueNoEvent shows the stored firing angle on the knob without raising
            // ValueChanged, so OnFirstKnobButtonMovement does not write the value straight back.
            moduleForm.SvcGraphicPanel.FirstKnobButton.SetValueNoEvent((float)moduleForm.SettingsSvc["FiringAngle"].Value);
            // All three subscriptions share OnSettingsChanged, which dispatches on the setting
            // name.
            moduleForm.SettingsSvc["CtrlModeSVC"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            moduleForm.SettingsSvc["SvcType"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            moduleForm.SettingsSvc["StartStop"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            // Builds the meter once at load, matching the current SvcType and CtrlModeSVC.
            UpdateMeters();
        }

        // OnFirstKnobButtonMovement: Called when the first knob has been moved
        private void OnFirstKnobButtonMovement(KnobButtonEventArgs e)
        {
            // The knob writes FiringAngle when that setting is visible, otherwise SVCReference
            // when that one is visible. If neither is visible, the movement is not stored.
            if (moduleForm.SettingsSvc["FiringAngle"].Visible)
            {
                moduleForm.SettingsSvc["FiringAngle"].Value = (float)firstKnobButton.Value;
            }
            else
            {
                if (moduleForm.SettingsSvc["SVCReference"].Visible)
                {
                    moduleForm.SettingsSvc["SVCReference"].Value = (float)firstKnobButton.Value;
                }
            }
        }

        // OnKnobButtonStartStop: Called when the start/stop button was pressed
        private void OnButtonStartStop(object sender, EventArgs e)
        {
            // Any state other than Start becomes Start, and Start becomes Stop. The checkbox state
            // is set later by OnSettingsChanged, not here.
            if ((StartStopStatus)moduleForm.SettingsSvc["StartStop"].Value != StartStopStatus.Start)
            {
                    moduleForm.SettingsSvc["StartStop"].Value = StartStopStatus.Start;
            }
            else
            {
                moduleForm.SettingsSvc["StartStop"].Value = StartStopStatus.Stop;
            }
        }

        // OnButtonTSC1: Called when TSC1 button is clicked
        private void OnButtonTSC1(object sender, EventArgs e)
        {
            // Toggles the stored state only; the on/off images change only when SetMeterData
            // reports the state back.
            if ((TscState)(moduleForm.SettingsSvc["Tsc1"].Value) != TscState.ON)
            {
                moduleForm.SettingsSvc["Tsc1"].Value = TscState.ON;
            }
            else
            {
                moduleForm.SettingsSvc["Tsc1"].Value = TscState.OFF;
            }
        }

        // OnButtonTSC2: Called when TSC2 button is clicked
        private void OnButtonTSC2(object sender, EventArgs e)
        {
            // Same toggle as TSC1, applied to the Tsc2 setting.
            if ((TscState)(moduleForm.SettingsSvc["Tsc2"].Value) != TscState.ON)
            {
                moduleForm.SettingsSvc["Tsc2"].Value = TscState.ON;
            }
            else
            {
                moduleForm.SettingsSvc["Tsc2"].Value = TscState.OFF;
            }
        }

        // OnButtonShowConnections: Called whenever a show connections button has been pressed
        private void OnButtonShowConnections(object sender, EventArgs e)
        {
            // Looks the form up through the application module instead of the cached moduleForm.
            LVSvcModule module = LVSvc.GetApp().Module;
            LVSvcModuleForm mForm = (LVSvcModuleForm)module.ModuleForm;
            mForm.ConnectionsForm.Show();
        }

        // OnSettingsChanged: Called whenever a setting has been changed
        private void OnSettingsChanged(Object obj, SettingEventArgs args)
        {
            LVSvc applicationSvc = LVSvc.GetApp();
            // Names other than these three need no action here.
            switch (args.Setting.Name)
            {
                case "SvcType":
                case "CtrlModeSVC":
                    {
                        UpdateMeters();
                        // After the meter is rebuilt, the application is told that settings
                        // affecting the data table changed.
                        applicationSvc.SendSettingsForDataTableChanged();
                        break;
                    }
                case "StartStop":
                    {
                        // Keeps the toggle's checked state in step with the setting, whether the
                        // change came from this panel or elsewhere.
                        buttonStartStop.Checked = ((StartStopStatus)moduleForm.SettingsSvc["StartStop"].Value == StartStopStatus.Start);
                        break;
                    }
            }
        }

       
        // Reponse to "refresh" click
        private void OnRefreshClick(object sender, EventArgs e)
        {
            // The control's Tag ("View.Refresh" or "View.ContinuousRefresh") is passed through as
            // the toolbar command name.
            moduleForm.OnMeterToolbarButton((string)((Control)sender).Tag);
            // Unchecking right away makes single refresh act as a push button, while continuous
            // refresh keeps its checked state as a toggle.
            refreshButton.Checked = false;
        }

        // Response to "Continuous Refresh" click
        private void OnContRefreshClick(object sender, EventArgs e)
        {
            moduleForm.OnMeterToolbarButton((string)((Control)sender).Tag);
        }

        // Response to meter settings change 
        private void OnMeterSettingsChanged(Object sender, MeterEventArgs e)
        {
            // Redraws the cached value, because a settings change does not bring a new reading.
            DisplayMeter1();
        }
 
        #endregion Event handlers

        #region Meter functions
       // This function displays the current meter value for meter number 1 
        private void DisplayMeter1()
        {
            meter1.Value = meter1Data;
        }
        private void UpdateMeters()
        {
            Type ResourceStringsType = typeof(Strings);
            // Hides the group and the meter first, so they stay hidden unless both conditions
            // below hold.
            metersGroupBox.Visible = false;

            meter1.Visible = false;


            FunctionType svcType= (FunctionType)moduleForm.SettingsSvc["SvcType"].Value;
            if (svcType == FunctionType.SVC)
            {
                // Shows the meter only for the SVC type with a control mode other than None.
                if ((CtrlModeSVC)moduleForm.SettingsSvc["CtrlModeSVC"].Value != CtrlModeSVC.None)
                {
                    metersGroupBox.Width = 130;
                    metersGroupBox.Height = 170;
                    metersGroupBox.Visible = true;
                    // Configures the meter as a firing-angle meter at index 0, using the SVC angle
                    // function.
                    meter1.MeterType = new LVMeterType("FiringAngle", 0, new LVSvcAngleFunction());
                    meter1.Precision = "#0.0";
                    LVThreadSafe.SetPropertyFromResKey(meter1, ResourceStringsType, "MeterFiringAngleDesc", "Description", null);
                    // Selects the first mode before UpdateMode applies the new type and precision.
                    meter1.Modes.CurrentModeIndex = 0;
                    meter1.UpdateMode();
                    meter1.Visible = true;
                }
            }
        }
        #endregion Meter functions
        #region other methods

        private void UpdateScadaButton()
        {
        }
        #endregion

        #region Designer's Code
        // Required method for Designer support - do not modify the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LVSvcGraphicPanel));
            this.firstKnobButton = new RaltaLia.Windows.Forms.LVKnobBtn();
            this.firstKnobGrpBox = new RaltaLia.Windows.Forms.LVGroupBox();
            this.buttonStartStop = new RaltaLia.Windows.Forms.LVCheckBox();
            this.labelStartStop = new RaltaLia.Windows.Forms.LVLabel();
            this.metersGroupBox = new RaltaLia.Windows.Forms.LVGroupBox();
            this.meter1 = new RaltaLia.Windows.Forms.Meter();
            this.contRefreshButton = new RaltaLia.Windows.Forms.LVCheckBox();
            this.refreshButton = new RaltaLia.Windows.Forms.LVCheckBox();
            this.tscGrpBox = new RaltaLia.Windows.Forms.LVGroupBox();
            this.pictureBoxTsc2On = new System.Windows.Forms.PictureBox();
            this.pictureBoxTsc2Off = new System.Windows.Forms.PictureBox();
            this.pictureBoxTsc1On = new System.Windows.Forms.PictureBox();
            this.pictureBoxTsc1Off = new System.Windows.Forms.PictureBox();
            this.labelTsc2 = new RaltaLia.Windows.Forms.LVLabel();
            this.buttonTsc2 = new System.Windows.Forms.Button();
            this.labelTsc1 = new RaltaLia.Windows.Forms.LVLabel();
            this.buttonTsc1 = new System.Windows.Forms.Button();
            this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
            this.firstKnobGrpBox.SuspendLayout();
            this.metersGroupBox.SuspendLayout();
            this.tscGrpBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTsc2On)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTsc2Off)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTsc1On)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTsc1Off)).BeginInit();
            this.SuspendLayout();
            // 
            // firstKnobButton
            // 
            this.firstKnobButton.DragType = RaltaLia.Windows.Forms.DragType.Angular;
            this.firstKnobButton.FineStep = ((float)(10));
            this.firstKnobButton.ForeColor = System.Drawing.Color.White;
            this.firstKnobButton.Invert = false;
            this.firstKnobButton.Location = new System.Drawing.Point(6, 28);
            this.firstKnobButton.MaxAngle = 330F;
            this.firstKnobButton.MaxText = "20000";
            this.firstKnobButton.MaxValue = 20000F;
            this.firstKnobButton.MinAngle = 30F;
            this.firstKnobButton.MinText = "100";
            this.firstKnobButton.MinValue = 100F;
            this.firstKnobButton.Name = "firstKnobButton";
            this.firstKnobButton.Radius = 50F;
            this.firstKnobButton.ShowArrows = true;
            this.mHelpProvider.SetShowHelp(this.firstKnobButton, false);
            this.firstKnobButton.Size = new System.Drawing.Size(95, 136);
            this.firstKnobButton.TabIndex = 3;
            this.firstKnobButton.TextFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.firstKnobButton.ThickMarkDegre = 30F;
            this.firstKnobButton.ThickMarkVisible = true;
            this.firstKnobButton.Value = 10000F;
            this.firstKnobButton.ValueChanged += new RaltaLia.Windows.Forms.KnobButtonChanged(this.OnFirstKnobButtonMovement);
            // 
            // firstKnobGrpBox
            // 
            this.firstKnobGrpBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.firstKnobGrpBox.Controls.Add(this.firstKnobButton);
            this.firstKnobGrpBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.firstKnobGrpBox.Location = new System.Drawing.Point(10, 7);
            this.firstKnobGrpBox.Name = "firstKnobGrpBox";
            this.firstKnobGrpBox.Size = new System.Drawing.Size(105, 170);
            this.firstKnobGrpBox.TabIndex = 6;
            this.firstKnobGrpBox.TabStop = false;
            this.firstKnobGrpBox.Text = "Switching Frequency";
            // 
            // buttonStartStop
            // 
            this.buttonStartStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonStartStop.Appearance = System.Windows.Forms.Appearance.Button;
            this.buttonStartStop.Location = new System.Drawing.Point(149, 71);
            this.buttonStartStop.Name = "buttonStartStop";
            this.buttonStartStop.Size = new System.Drawing.Size(41, 41);
            this.buttonStartStop.TabIndex = 8;
            this.buttonStartStop.UseVisualStyleBackColor = true;
            this.buttonStartStop.Click += new System.EventHandler(this.OnButtonStartStop);
            // 
            // labelStartStop
            // 
            this.labelStartStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelStartStop.Location = new System.Drawing.Point(135, 33);
            this.labelStartStop.Name = "labelStartStop";
            this.labelStartStop.Size = new System.Drawing.Size(84, 34);
            this.labelStartStop.TabIndex = 10;
            this.labelStartStop.Text = "Start/Stop";
            this.labelStartStop.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.languageProvider.SetTranslationID(this.labelStartStop, "StartStop");
            // 
            // metersGroupBox
            // 
            this.metersGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.metersGroupBox.Controls.Add(this.meter1);
            this.metersGroupBox.Controls.Add(this.contRefreshButton);
            this.metersGroupBox.Controls.Add(this.refreshButton);
            this.metersGroupBox.Location = new System.Drawing.Point(701, 7);
            this.metersGroupBox.Name = "metersGroupBox";
            this.metersGroupBox.Size = new System.Drawing.Size(147, 170);
            this.metersGroupBox.TabIndex = 12;
            this.metersGroupBox.TabStop = false;
            this.languageProvider.SetTranslationID(this.metersGroupBox, "Meter");
            // 
            // meter1
            // 
            this.meter1.Active = true;
            this.meter1.AllowDrop = true;
            this.meter1.AnalogRange = RaltaLia.Windows.Forms.Meter.Range.Bipolar;
            this.meter1.AnalogValue = 0;
            this.meter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.meter1.Clipping = false;
            this.meter1.Description = "PQS1 (E1,I1)";
            this.meter1.DigitalValMax = 9999D;
            this.meter1.DigitalValMin = -9999D;
            this.meter1.DisplayState = RaltaLia.Windows.Forms.DisplayState.Master;
            this.meter1.DisplayType = RaltaLia.Windows.Forms.DeviceType.Meter;
            this.meter1.IsEditable = true;
            this.meter1.IsMeteringEms = false;
            this.meter1.Location = new System.Drawing.Point(6, 51);
            this.meter1.MeterFunction = "lvButton1";
            this.meter1.MeterName = "S1";
            this.meter1.MeterType = null;
            this.meter1.Name = "meter1";
            this.meter1.Precision = "#0.0";
            this.meter1.Size = new System.Drawing.Size(117, 109);
            this.meter1.TabIndex = 2;
            this.meter1.Value = 0;
            this.meter1.MeterSettingChanged += new RaltaLia.Windows.Forms.Meter.MeterSettingChangedHandler(this.OnMeterSettingsChanged);
            // 
            // contRefreshButton
            // 
            this.contRefreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.contRefreshButton.Appearance = System.Windows.Forms.Appearance.Button;
            this.contRefreshButton.Image = ((System.Drawing.Image)(resources.GetObject("contRefreshButton.Image")));
            this.contRefreshButton.Location = new System.Drawing.Point(30, 22);
            this.contRefreshButton.Margin = new System.Windows.Forms.Padding(0);
            this.contRefreshButton.Name = "contRefreshButton";
            this.contRefreshButton.Size = new System.Drawing.Size(24, 23);
            this.contRefreshButton.TabIndex = 1;
            this.contRefreshButton.Tag = "View.ContinuousRefresh";
            this.contRefreshButton.UseVisualStyleBackColor = true;
            this.contRefreshButton.Click += new System.EventHandler(this.OnContRefreshClick);
            // 
            // refreshButton
            // 
            this.refreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.refreshButton.Appearance = System.Windows.Forms.Appearance.Button;
            this.refreshButton.Image = ((System.Drawing.Image)(resources.GetObject("refreshButton.Image")));
            this.refreshButton.Location = new System.Drawing.Point(6, 22);
            this.refreshButton.Margin = new System.Windows.Forms.Padding(0);
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new System.Drawing.Size(24, 23);
            this.refreshButton.TabIndex = 0;
            this.refreshButton.Tag = "View.Refresh";
            this.refreshButton.UseVisualStyleBackColor = true;
            this.refreshButton.Click += new System.EventHandler(this.OnRefreshClick);
            // 
            // tscGrpBox
            // 
            this.tscGrpBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tscGrpBox.Controls.Add(this.pictureBoxTsc2On);
            this.tscGrpBox.Controls.Add(this.pictureBoxTsc2Off);
            this.tscGrpBox.Controls.Add(this.pictureBoxTsc1On);
            this.tscGrpBox.Controls.Add(this.pictureBoxTsc1Off);
            this.tscGrpBox.Controls.Add(this.labelTsc2);
            this.tscGrpBox.Controls.Add(this.buttonTsc2);
            this.tscGrpBox.Controls.Add(this.labelTsc1);
            this.tscGrpBox.Controls.Add(this.buttonTsc1);
            this.tscGrpBox.Location = new System.Drawing.Point(535, 7);
            this.tscGrpBox.Name = "tscGrpBox";
            this.tscGrpBox.Size = new System.Drawing.Size(160, 170);
            this.tscGrpBox.TabIndex = 14;
            this.tscGrpBox.TabStop = false;
            this.tscGrpBox.Text = "TSC";
            this.languageProvider.SetTranslationID(this.tscGrpBox, "TSC");
            // 
            // pictureBoxTsc2On
            // 
            this.pictureBoxTsc2On.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBoxTsc2On.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxTsc2On.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTsc2On.Image")));
            this.pictureBoxTsc2On.Location = new System.Drawing.Point(121, 123);
            this.pictureBoxTsc2On.Name = "pictureBoxTsc2On";
            this.pictureBoxTsc2On.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxTsc2On.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxTsc2On.TabIndex = 18;
            this.pictureBoxTsc2On.TabStop = false;
            // 
            // pictureBoxTsc2Off
            // 
            this.pictureBoxTsc2Off.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBoxTsc2Off.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxTsc2Off.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTsc2Off.Image")));
            this.pictureBoxTsc2Off.Location = new System.Drawing.Point(92, 123);
            this.pictureBoxTsc2Off.Name = "pictureBoxTsc2Off";
            this.pictureBoxTsc2Off.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxTsc2Off.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxTsc2Off.TabIndex = 17;
            this.pictureBoxTsc2Off.TabStop = false;
            // 
            // pictureBoxTsc1On
            // 
            this.pictureBoxTsc1On.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBoxTsc1On.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxTsc1On.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTsc1On.Image")));
            this.pictureBoxTsc1On.Location = new System.Drawing.Point(59, 123);
            this.pictureBoxTsc1On.Name = "pictureBoxTsc1On";
            this.pictureBoxTsc1On.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxTsc1On.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxTsc1On.TabIndex = 16;
            this.pictureBoxTsc1On.TabStop = false;
            // 
            // pictureBoxTsc1Off
            // 
            this.pictureBoxTsc1Off.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBoxTsc1Off.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxTsc1Off.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTsc1Off.Image")));
            this.pictureBoxTsc1Off.Location = new System.Drawing.Point(30, 123);
            this.pictureBoxTsc1Off.Name = "pictureBoxTsc1Off";
            this.pictureBoxTsc1Off.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxTsc1Off.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxTsc1Off.TabIndex = 15;
            this.pictureBoxTsc1Off.TabStop = false;
            // 
            // labelTsc2
            // 
            this.labelTsc2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelTsc2.Location = new System.Drawing.Point(87, 48);
            this.labelTsc2.Name = "labelTsc2";
            this.labelTsc2.Size = new System.Drawing.Size(50, 14);
            this.labelTsc2.TabIndex = 13;
            this.labelTsc2.Text = "TSC #1";
            this.labelTsc2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.languageProvider.SetTranslationID(this.labelTsc2, "OpenClose");
            // 
            // buttonTsc2
            // 
            this.buttonTsc2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonTsc2.BackColor = System.Drawing.SystemColors.Control;
            this.buttonTsc2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonTsc2.Location = new System.Drawing.Point(92, 64);
            this.buttonTsc2.Name = "buttonTsc2";
            this.buttonTsc2.Size = new System.Drawing.Size(41, 41);
            this.buttonTsc2.TabIndex = 12;
            this.buttonTsc2.UseVisualStyleBackColor = true;
            this.buttonTsc2.Click += new System.EventHandler(this.OnButtonTSC2);
            // 
            // labelTsc1
            // 
            this.labelTsc1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelTsc1.Location = new System.Drawing.Point(25, 48);
            this.labelTsc1.Name = "labelTsc1";
            this.labelTsc1.Size = new System.Drawing.Size(50, 14);
            this.labelTsc1.TabIndex = 11;
            this.labelTsc1.Text = "TSC #1";
            this.labelTsc1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.languageProvider.SetTranslationID(this.labelTsc1, "OpenClose");
            // 
            // buttonTsc1
            // 
            this.buttonTsc1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonTsc1.BackColor = System.Drawing.SystemColors.Control;
            this.buttonTsc1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonTsc1.Location = new System.Drawing.Point(30, 64);
            this.buttonTsc1.Name = "buttonTsc1";
            this.buttonTsc1.Size = new System.Drawing.Size(41, 41);
            this.buttonTsc1.TabIndex = 9;
            this.buttonTsc1.UseVisualStyleBackColor = true;
            this.buttonTsc1.Click += new System.EventHandler(this.OnButtonTSC1);
            // 
            // LVSvcGraphicPanel
            // 
            this.AllowEndUserDocking = false;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(1024, 189);
            this.CloseButton = false;
            this.ControlBox = false;
            this.Controls.Add(this.tscGrpBox);
            this.Controls.Add(this.metersGroupBox);
            this.Controls.Add(this.labelStartStop);
            this.Controls.Add(this.buttonStartStop);
            this.Controls.Add(this.firstKnobGrpBox);
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LVSvcGraphicPanel";
            this.mHelpProvider.SetShowHelp(this, true);
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockBottom;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.OnLoad);
            this.firstKnobGrpBox.ResumeLayout(false);
            this.metersGroupBox.ResumeLayout(false);
            this.tscGrpBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTsc2On)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTsc2Off)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTsc1On)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTsc1Off)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Designer's Code
    }
} 
