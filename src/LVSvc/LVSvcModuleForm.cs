/*
 * Hosts the SVC instrument window inside a parent application window, with docking panels for the
 * diagram, the meters, the settings grid and a SCADA view. Menu clicks and meter toolbar buttons
 * go through one command switch, and changes to the "SvcType" and "StartStop" settings decide
 * whether a 500 ms timer keeps writing a refresh setting. On load, the form takes the
 * IEmsDaiController instance selected by module9063Index, creates the panels and opens the
 * controller, and Initialize then builds the settings panel. On closing, it stops the unit, writes
 * all settings and closes the controller. It also builds the column and value lists for recording
 * tables and moves connection-state calls onto the UI thread.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Reflection;

using WeifenLuo.WinFormsUI.Docking;

using RaltaLia;
using RaltaLia.Settings;
using RaltaLia.AcqInterfaces;
using RaltaLia.Acq;
using RaltaLia.Windows.Forms;

using RaltaLia.Windows.GuiComponents;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Localization;
using RaltaLia.Instruments.LVSvc.Resources.Translation;
using System.Timers;

namespace RaltaLia.Instruments.LVSvc
{
    /// <summary>
    /// Module form built with the parent window handle it attaches to; it is kept out of the
    /// taskbar and relies on the parent window for focus when it closes.
    /// </summary>
    public class LVSvcModuleForm : LVModuleForm, ITranslatableContainer
    {
        /// <summary>
        /// Used with Control.Invoke so SetConnectionState and GetConnectionState can call
        /// themselves again on the UI thread when they are reached from another thread.
        /// </summary>
        public delegate void SetConnectionStateThreadSafe(string sn, LVEmsGlobal.ConnectionState state);
        public delegate LVEmsGlobal.ConnectionState GetConnectionStateThreadSafe();

        protected LVSvcSettingsPanel settingsPanel;
        protected LVSvcGraphicPanel svcGraphic;

        private System.ComponentModel.IContainer components;

        private LVModuleMenu mainMenu;
        private MenuItem fileMenu;
        private MenuItem fileCloseMenu;
        private MenuItem viewMenu;
        private MenuItem settingsMenu;
        private MenuItem helpMenu;
        private MenuItem contentsMenu;
        private LVLanguagePropertyProvider languageProvider;
        private LVIdPropertyProvider idProvider;
        private LVSvcSettings settings;
        private LVSvcConnectionsForm connectionsForm;
        private LVSvcSchematicForm schematicForm;
        private LVSvcControllerForm controllerForm;
        private LVSvcDiagramPanel diagramPanel;
        private LVSvcScadaPanel scadaPanel;
        private MenuItem viewRefreshMenu;
        private MenuItem viewContinuousRefreshMenu;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel toolStripStatusLabelSerialNumber;
        /// <summary>
        /// Passed to GetMultiInstanceOf to pick the controller instance; it stays 0 until
        /// SetModule9063Index assigns it.
        /// </summary>
        private int module9063Index;
        /// <summary>
        /// SetConnectionState applies a notification only when its serial equals this value;
        /// SetModule9063Index fills it from the controller.
        /// </summary>
        private string serialNumber = "";
        private DockPanel dockPanelMeters;
        private DockPanel dockPanel;
        /// <summary>
        /// Holds where the settings panel was docked before ShowScada switched it to auto-hide, so
        /// ShowNormal can put it back.
        /// </summary>
        private DockState settingsDockState = DockState.DockRight;
        private MenuItem menuItem3;
        private MenuItem menuZoomIn;
        private MenuItem menuZoomOut;
        private MenuItem menuItem4;
        /// <summary>
        /// True while the SCADA panel is shown; UpdateData and OnRefreshTick use it to choose the
        /// target panel and the refresh setting name.
        /// </summary>
        private bool scadaView;
        private ToolStripStatusLabel toolStripStatusLabelConnectState;
        /// <summary>
        /// Last state accepted by SetConnectionState; GetConnectionState returns it.
        /// </summary>
        private LVEmsGlobal.ConnectionState connectionState;
        /// <summary>
        /// A System.Timers.Timer with no SynchronizingObject raises Elapsed on a thread-pool
        /// thread, so OnRefreshTick does not run on the UI thread.
        /// </summary>
        private System.Timers.Timer timerRefresh;
        /// <summary>
        /// Assigned in OnLoad and again in OnClosing; Initialize and RaiseError read it, so they
        /// depend on Load having already run.
        /// </summary>
        private IEmsDaiController moduleEms;

        public LVSvcModuleForm(IntPtr hParent)
        {
            // Must come first, because the language provider and menu registered below are created
            // by the designer code.
            InitializeComponent();
            settings = new LVSvcSettings();

            // Registers this form's language provider so the translation IDs set in
            // InitializeComponent can be applied to the form.
            LVLanguage.LanguagePropertyProviderHashtable.Add(this, this.languageProvider);
            mainMenu.EnableItemEvents();

            // Both subscriptions lead to SelectStartOrStopMeter, which decides again whether
            // continuous refresh runs.
            settings["SvcType"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            settings["StartStop"].SettingsChanged += new SettingsHandler(OnSettingsChanged);

            base.Initialize();

            // Attaches the window to hParent; releaseParent reverses this by passing IntPtr.Zero.
            Win32.SetWindowLong(this.Handle, Win32.GWW_HWNDPARENT, hParent);

            // The graphic panel goes into the lower dockPanelMeters, not into dockPanel, which
            // holds the diagram, settings and SCADA panels.
            svcGraphic = new LVSvcGraphicPanel();
            this.svcGraphic.DockAreas = DockAreas.Document;
            this.svcGraphic.Show(this.dockPanelMeters, DockState.Document);

            // Only configured here; StartContinuousRefresh starts it and StopContinuousRefresh
            // stops it.
            this.timerRefresh = new System.Timers.Timer();
            this.timerRefresh.Interval = 500;
            this.timerRefresh.Elapsed += new ElapsedEventHandler(this.OnRefreshTick);
            this.Activated += new EventHandler(this.LVSvcModuleForm_Activated);
            this.Deactivate += new EventHandler(this.LVSvcModuleForm_Deactivate);
        }

        #region Translation

        public void Translate(string language)
        {
            // Sets the culture used by Strings lookups so that later resource text comes back in
            // the chosen language.
            Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture(language);
            LVLanguage.SetLanguage(language);
        }

        public override void OnTranslate(object sender, EventArgs e)
        {
            base.OnTranslate(sender, e);

            System.Type translationType = typeof(Strings);
            // Runs after the base translation and sets the window caption from its resource key
            // through LVThreadSafe.
            LVThreadSafe.SetPropertyFromResKey(this, translationType, "LKEY_102", "Text", null);
        }

        public ResourceManager GetRessMgr()
        {
            return RaltaLia.Localization.LVLanguage.GetTranslateResManager(Assembly.GetExecutingAssembly());
        }

        #endregion

        public LVSvcSettingsPanel SvcSettingsPanel
        {
            get { return settingsPanel; }
        }

        public LVSvcSettings SettingsSvc
        {
            get { return settings; }
        }

        public LVSvcGraphicPanel SvcGraphicPanel
        {
            get { return svcGraphic; }
        }

        public LVSvcConnectionsForm ConnectionsForm
        {
            get { return connectionsForm; }
        }

        public LVSvcSchematicForm SchematicForm
        {
            get { return schematicForm; }
        }

        public LVSvcControllerForm ControllerForm
        {
            get { return controllerForm; }
        }

        public LVSvcDiagramPanel DiagramPanel
        {
            get { return diagramPanel; }
        }

        public LVSvcScadaPanel ScadaPanel
        {
            get { return scadaPanel; }
        }


        public void releaseParent() 
        {
            Win32.SetWindowLong(this.Handle, Win32.GWW_HWNDPARENT, IntPtr.Zero);
        }

        /// <summary>
        /// Clears setting and then adds column descriptions in the same order and under the same
        /// conditions as GetTableData, so each column matches its value. If the meter is visible,
        /// the meter comes first. Otherwise, in Mate type with OpenLoop control, the firing angle
        /// in "°" comes first. After that, SVCReference in "V", Kp and Ki are added, each only when
        /// visible.
        /// </summary>
        public void GetTableSetting(ref string instrument, ref string instrumentName, ref ArrayList setting)
        {
            LVRecordSetting recordSett = new LVRecordSetting();
            LVEmsSvc.FunctionType fctType = (LVEmsSvc.FunctionType)this.settings["SvcType"].Value;
            LVEmsSvc.CtrlModeSVC ctrlMode = (LVEmsSvc.CtrlModeSVC)this.settings["CtrlModeSVC"].Value;

            // The instrument name is the type name of the application object; AddRecord tags every
            // data record with the same name.
            instrument = LVSvc.GetApp().GetType().Name;
            instrumentName = Strings.LKEY_120;

            setting.Clear();

            if (svcGraphic.Meter.Visible)
            {
                recordSett = new LVRecordSetting(instrument, svcGraphic.Meter.MeterName + ": " + svcGraphic.Meter.Description, svcGraphic.Meter.Modes.CurrentUnits.CurrentSingleUnit, "");
                setting.Add(recordSett);
            }
            else if (fctType == LVEmsSvc.FunctionType.Mate && ctrlMode == LVEmsSvc.CtrlModeSVC.OpenLoop)
            {
                recordSett = new LVRecordSetting(instrument, Strings.DataFiringAngle, "°", "");
                setting.Add(recordSett);
            }
            if (settings["SVCReference"].Visible)
            {
                recordSett = new LVRecordSetting(instrument, settings["SVCReference"].DisplayName, "V", "");
                setting.Add(recordSett);
            }
            if (settings["Kp"].Visible)
            {
                recordSett = new LVRecordSetting(instrument, settings["Kp"].DisplayName, "", "");
                setting.Add(recordSett);
            }
            if (settings["Ki"].Visible)
            {
                recordSett = new LVRecordSetting(instrument, settings["Ki"].DisplayName, "", "");
                setting.Add(recordSett);
            }
        }

        /// <summary>
        /// Clears data and adds one numeric record for each column that GetTableSetting produced,
        /// following the same branch order.
        /// </summary>
        public void GetTableData(ref ArrayList data)
        {
            LVEmsSvc.FunctionType fctType = (LVEmsSvc.FunctionType)this.settings["SvcType"].Value;
            LVEmsSvc.CtrlModeSVC ctrlMode = (LVEmsSvc.CtrlModeSVC)this.settings["CtrlModeSVC"].Value;

            data.Clear();

            if (svcGraphic.Meter.Visible)
            {
                Meter meter = svcGraphic.Meter;
                string precision = meter.Precision;
                // The meter value is formatted with the meter's precision string and parsed back
                // to a float in AddRecord, so the stored value is rounded as displayed; with
                // precision "F1", 120.46 is stored as 120.5.
                AddRecord(ref data, meter.MeterName + ": " + meter.Description, meter.Value.ToString(precision));
            }
            else if (fctType == LVEmsSvc.FunctionType.Mate && ctrlMode == LVEmsSvc.CtrlModeSVC.OpenLoop)
            {
                AddRecord(ref data, Strings.DataFiringAngle, this.settings["FiringAngle"].Value.ToString());
            }
            if (settings["SVCReference"].Visible)
            {
                AddRecord(ref data, settings["SVCReference"].DisplayName, this.settings["SVCReference"].Value.ToString());
            }
            if (settings["Kp"].Visible)
            {
                AddRecord(ref data, settings["Kp"].DisplayName, this.settings["Kp"].Value.ToString());
            }
            if (settings["Ki"].Visible)
            {
                AddRecord(ref data, settings["Ki"].DisplayName, this.settings["Ki"].Value.ToString());
            }
        }

        /// <summary>
        /// Sends readings to the SCADA panel in SCADA view and to the graphic panel otherwise;
        /// UpdateDataScada always targets the SCADA panel.
        /// </summary>
        public void UpdateData(float[] data)
        {
            if (this.scadaView)
            {
              this.scadaPanel.SetMeterData(data);            
            }
            else
            {
              this.svcGraphic.SetMeterData(data);
            }

        }

        public void UpdateDataScada(float[] data)
        {
            this.scadaPanel.SetMeterDataScada(data);
        }

        public void OnMeterToolbarButton(string id)
        {
            ProcessCommand(id);
        }

        /// <summary>
        /// Stops the unit by writing the setting value; OnSettingsChanged is the handler that
        /// reacts to changes of this setting.
        /// </summary>
        public void StopSvc()
        {
            this.settings["StartStop"].Value = StartStopStatus.Stop;
        }

        /// <summary>
        /// Sets the SVCReference limits and default for the network. OneToOne uses 90 to 150 with a
        /// default of 120. Open120VAC and OpenInternational use 160 to 440 with 280. Open230VAC
        /// uses 180 to 475 with 300. Any other network leaves the reference unchanged. The local
        /// settings variable hides the field and is read from the application's main form.
        /// </summary>
        public void SetACNetwork(LVEmsGlobal.ACNetwork network)
        {
            LVSvcSettings settings = ((LVSvcModuleForm)LVSvc.GetApp().MainForm).SettingsSvc;

            if (network == LVEmsGlobal.ACNetwork.OneToOne)
            {
                settings["SVCReference"].Bottom = 90f;
                settings["SVCReference"].Up = 150f;
                settings["SVCReference"].Value = 120f;
            }
            else if (network == LVEmsGlobal.ACNetwork.Open120VAC || network == LVEmsGlobal.ACNetwork.OpenInternational)
            {
                settings["SVCReference"].Bottom = 160f;
                settings["SVCReference"].Up = 440f;
                settings["SVCReference"].Value = 280f;
            }
            else if (network == LVEmsGlobal.ACNetwork.Open230VAC)
            {
                settings["SVCReference"].Bottom = 180f;
                settings["SVCReference"].Up = 475f;
                settings["SVCReference"].Value = 300f;
            }

            settings.SetACNetwork(network);
            this.Refresh();
        }

        /// <summary>
        /// Reads the serial number from the controller instance at index and shows it with a
        /// connected state. The local moduleEms hides the field, so the field itself is not changed
        /// here.
        /// </summary>
        public void SetModule9063Index(int index)
        {
            LVSvcSettings settingsSvc = ((LVSvcModuleForm)LVSvc.GetApp().MainForm).SettingsSvc;
            LVModule module = LVSvc.GetApp().Module;
            IEmsDaiController moduleEms = (IEmsDaiController)(module.AcqFactory.GetMultiInstanceOf(typeof(IEmsDaiController), index));
            this.module9063Index = index;
            this.serialNumber = moduleEms.GetModuleSerialNumber();

            this.toolStripStatusLabelSerialNumber.Text = Strings.SerialNumberPrefix + serialNumber;
            this.toolStripStatusLabelConnectState.Text = Strings.StateConnected;
            this.toolStripStatusLabelConnectState.ForeColor = Color.Black;

            settingsSvc.SetModule9063Index(this.module9063Index);
        }

        /// <summary>
        /// Called from any thread; Invoke blocks until the UI thread has run it. A notification for
        /// another serial is ignored. Connected shows black text, and every other state shows the
        /// unconnected text in red.
        /// </summary>
        public void SetConnectionState(string sn, LVEmsGlobal.ConnectionState state)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetConnectionStateThreadSafe(SetConnectionState), new object[] {sn, state});
            } 
            else
            {
                if (this.serialNumber == sn)
                {
                    this.connectionState = state;
                    if (state == LVEmsGlobal.ConnectionState.Connected)
                    {
                        this.toolStripStatusLabelConnectState.Text = Strings.StateConnected;
                        this.toolStripStatusLabelConnectState.ForeColor = Color.Black;
                    } 
                    else
                    {
                        this.toolStripStatusLabelConnectState.Text = Strings.StateUnconnected;
                        this.toolStripStatusLabelConnectState.ForeColor = Color.Red;
                    }
                }
            }
        }

        /// <summary>
        /// Invoke returns object, so the value from the UI-thread call is cast back to the enum.
        /// </summary>
        public LVEmsGlobal.ConnectionState GetConnectionState()
        {
            if (this.InvokeRequired)
            {
                return (LVEmsGlobal.ConnectionState)this.Invoke(new GetConnectionStateThreadSafe(GetConnectionState));
            }
            else
            {
                return connectionState;
            }
        }

        /// <summary>
        /// The FctChanged flag is set before Stop is written, so it is already true when the stop
        /// is applied.
        /// </summary>
        public void ReconnectSvc()
        {
            this.SettingsSvc.FctChanged = true;
            this.settings["StartStop"].Value = StartStopStatus.Stop;
        }

        public void AvailablePackages(int[] packages9063, int packages8960)
        {
            this.SettingsSvc.SetPackages(packages9063);
        }
        /// <summary>
        /// Uses the controller obtained in OnLoad.
        /// </summary>
        public void RaiseError(LVEmsGlobal.ErrorType error)
        {
            this.moduleEms.SetErrorType9063(error);
        }

        /// <summary>
        /// Switches the module's SCADA threads on in place of the normal threads, then hides the
        /// diagram and meter panels. The current settings dock state is saved before the panel is
        /// forced to auto-hide, and the diagram is updated before the SCADA panel is shown.
        /// scadaView is set before refresh is re-evaluated, so a restarted timer writes the SCADA
        /// refresh setting.
        /// </summary>
        public void ShowScada()
        {
            LVSvcModule svcModule = LVSvc.GetApp().Module;

            svcModule.StopThreads();
            svcModule.StartThreadsScada();

            this.diagramPanel.Hide();
            this.dockPanelMeters.Hide();

            this.settingsDockState = this.settingsPanel.DockState;
            this.settingsPanel.DockState = DockState.DockRightAutoHide;

            this.scadaPanel.UpdateDiagram();

            this.scadaPanel.Show(this.dockPanel, DockState.Document);

            this.scadaView = true;

            SelectStartOrStopMeter();
        }

        /// <summary>
        /// Reverses ShowScada. The settings dock state is restored only if the panel exists, and
        /// knob and meter positions are updated after the meter panel is shown again.
        /// </summary>
        public void ShowNormal()
        {
            LVSvcModule svcModule = LVSvc.GetApp().Module;

            svcModule.StopThreadsScada();
            svcModule.StartThreads();

            this.scadaPanel.Hide();

            this.diagramPanel.Show(this.dockPanel, DockState.Document);
            this.dockPanelMeters.Show();

            if (this.settingsPanel!=null)
            {
              this.settingsPanel.DockState = this.settingsDockState;
            }

            this.scadaView = false;

            svcGraphic.UpdateKnobsAndMetersPosition();

            SelectStartOrStopMeter();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The timer is created outside the designer container, so it is disposed separately;
            // the three helper forms are created together at the end of OnLoad, so a null
            // connectionsForm means none of them were made.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                this.timerRefresh.Dispose();
                if (this.connectionsForm != null)
                {
                    this.connectionsForm.Dispose();
                    this.controllerForm.Dispose();
                    this.schematicForm.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Required Methods

        /// <summary>
        /// Casts args to SettingEventArgs; both watched settings lead to the same start or stop
        /// decision.
        /// </summary>
        protected void OnSettingsChanged(Object sender, EventArgs args)
        {
            SettingEventArgs setArgs = (SettingEventArgs)args;

            switch (setArgs.Setting.Name)
            {
                case "SvcType":
						  			  this.SelectStartOrStopMeter();
                    break;

                case "StartStop":
													this.SelectStartOrStopMeter();
            						break;
            }
        }
        #endregion

        #region Abstract module methods

        /// <summary>
        /// Must run after moduleEms is assigned, because it asks the controller for the serial
        /// number shown in the settings panel.
        /// </summary>
        protected override void Initialize()
        {
            settingsPanel = new LVSvcSettingsPanel();

            settingsPanel.SetSerialNumber(this.moduleEms.GetModuleSerialNumber());
            settingsPanel.DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom;
            settingsPanel.InitGrid(settings);
            settingsPanel.Show(this.dockPanel, DockState.DockRight);

            this.dockPanel.DockRightPortion = 370;
            svcGraphic.Activate();
        }

        protected override void OnMenuItemClick(Object sender, EventArgs e)
        {
            string id = ((LVModuleMenuEventArgs)e).Id;
            ProcessCommand(id);
        }

        /// <summary>
        /// When the View menu opens, the Settings item is checked if the settings panel is visible;
        /// ShowSvcSettingsPanel reads this check to decide whether to show or hide the panel.
        /// </summary>
        protected override void OnMenuPopUp(Object sender, EventArgs e)
        {
            string id = ((LVModuleMenuEventArgs)e).Id;

            switch (id)
            {
                case "View":
                    this.settingsMenu.Checked = !this.SvcSettingsPanel.IsHidden;
                    break;
            }
        }

        #endregion

        #region Win EventHandlers

        /// <summary>
        /// Order matters: the controller is fetched first, then the diagram panel is shown and the
        /// SCADA panel is created but kept hidden until ShowScada. The controller is opened next,
        /// and Initialize follows because it needs moduleEms. The helper forms are created last.
        /// </summary>
        private void OnLoad(Object sender, EventArgs e)
        {
            LVModule module = LVSvc.GetApp().Module;
            IFactory moduleFactory = module.AcqFactory;
            this.moduleEms = (IEmsDaiController)(moduleFactory.GetMultiInstanceOf(typeof(IEmsDaiController), this.module9063Index));
            this.diagramPanel = new LVSvcDiagramPanel();
            this.diagramPanel.DockAreas = DockAreas.Document;
            this.diagramPanel.Show(this.dockPanel, DockState.Document);

            this.scadaPanel = new LVSvcScadaPanel();
            this.scadaPanel.DockAreas = DockAreas.Document;

            moduleEms.OpenSvc();

            this.Initialize();

            connectionsForm = new LVSvcConnectionsForm();
            controllerForm = new LVSvcControllerForm();
            schematicForm = new LVSvcSchematicForm();
        }

        /// <summary>
        /// Focus goes back to the parent window, the unit is stopped, all settings are written and
        /// only then is the controller closed.
        /// </summary>
        private void OnClosing(Object sender, CancelEventArgs e)
        {
            LVSvcSettings settingsSvc = ((LVSvcModuleForm)LVSvc.GetApp().MainForm).SettingsSvc;
            LVModule module = LVSvc.GetApp().Module;
            IFactory moduleFactory = module.AcqFactory;
            this.moduleEms = (IEmsDaiController)(moduleFactory.GetMultiInstanceOf(typeof(IEmsDaiController), this.module9063Index));

            IntPtr hWnd = LVSvc.GetApp().GetWndParent();
            Win32.SetActiveWindow(hWnd.ToInt32());
            Win32.SetFocus(LVSvc.GetApp().GetWndParent().ToInt32());

            settingsSvc["StartStop"].Value = StartStopStatus.Stop;
            settingsSvc.WriteAllSettings();

            moduleEms.CloseSvc();
        }

        /// <summary>
        /// Runs on a timer thread and writes "RefreshScadaMeters" in SCADA view or "Refresh"
        /// otherwise.
        /// </summary>
        private void OnRefreshTick(Object sender, EventArgs e)
        {
            if (this.scadaView)
            {
                settings.WriteSetting("RefreshScadaMeters");
            }
            else
            {
                settings.WriteSetting("Refresh");
            }
        }

        /// <summary>
        /// Ids match those assigned through idProvider in InitializeComponent or sent by the meter
        /// toolbar; an unknown id is only traced. A single refresh stops continuous refresh first,
        /// and continuous refresh toggles based on the menu check, which
        /// Start/StopContinuousRefresh keep in step with the timer.
        /// </summary>
        private void ProcessCommand(string id)
        {
            switch (id)
            {
                case "File.Close":
                    this.Close();
                    break;
                case "View.Settings":
                    ShowSvcSettingsPanel();
                    break;
                case "View.ZoomIn":
                    this.diagramPanel.ZoomIn();
                    break;
                case "View.ZoomOut":
                    this.diagramPanel.ZoomOut();
                    break;
                case "View.Refresh":
                    StopContinuousRefresh();
                    settings.WriteSetting("Refresh");
                    break;
                case "View.ContinuousRefresh":
                    if (viewContinuousRefreshMenu.Checked)
                    {
                        StopContinuousRefresh();                       
                    }
                    else
                    {
                        StartContinuousRefresh();                       
                    }
                    break;
                case "Help.Contents":
                    MessageBox.Show(Strings.LKEY_131, Strings.LKEY_130, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                default:
                    System.Diagnostics.Trace.WriteLine("OnMenuItemClick - Id de menu invalide : " + id);
                    break;
            }

        }

        /// <summary>
        /// A checked menu item means the panel is visible, so the click hides it; an unchecked item
        /// shows the existing panel.
        /// </summary>
        private void ShowSvcSettingsPanel()
        {
            if (!settingsMenu.Checked)
            {
                if (settingsPanel == null)
                {
                    settingsPanel = new LVSvcSettingsPanel();
                }
                else
                {
                    this.settingsPanel.Show();
                }
            }
            else this.settingsPanel.Hide();
        }

        /// <summary>
        /// The menu check, the toolbar button and the timer change together so the toggle in
        /// ProcessCommand reads the right state.
        /// </summary>
        private void StartContinuousRefresh()
        {
            this.viewContinuousRefreshMenu.Checked = true;
            this.svcGraphic.ContRefreshButton.Checked = true;
            this.timerRefresh.Start();
        }

        /// <summary>
        /// In Mate type it also writes one final Refresh and switches both Tsc pictures to their
        /// Off images; this runs on every stop path, including a change of SVC type.
        /// </summary>
        private void StopContinuousRefresh()
        {
            LVEmsSvc.FunctionType fctType = (LVEmsSvc.FunctionType)this.settings["SvcType"].Value;

            this.timerRefresh.Stop();
            this.viewContinuousRefreshMenu.Checked = false;
            this.svcGraphic.ContRefreshButton.Checked = false;

            if (fctType == LVEmsSvc.FunctionType.Mate)
            {
                this.settings.WriteSetting("Refresh");
                this.svcGraphic.PictureBoxTsc1Off.Visible = true;
                this.svcGraphic.PictureBoxTsc1On.Visible = false;
                this.svcGraphic.PictureBoxTsc2Off.Visible = true;
                this.svcGraphic.PictureBoxTsc2On.Visible = false;
            }
        }

        /// <summary>
        /// Any conversion failure is caught and gives 0, so "abc" is stored as 0 while "12.5" is
        /// stored as 12.5 under the current culture.
        /// </summary>
        private void AddRecord(ref ArrayList data, string text, string obj)
        {
            string app = LVSvc.GetApp().GetType().Name;
            LVRecordData record = new LVRecordData();

            float value;
            try
            {
                value = Convert.ToSingle(obj);
            }
            catch
            {
                value = 0;
            }

            record = new LVRecordData(app, text, value);
            data.Add(record);
        }

        /// <summary>
        /// Continuous refresh runs only when StartStop is Start and SvcType is Mate; every other
        /// combination stops it.
        /// </summary>
        private void SelectStartOrStopMeter()
        {
            LVEmsSvc.FunctionType fctType = (LVEmsSvc.FunctionType)this.settings["SvcType"].Value;
            StartStopStatus startStop = (StartStopStatus)this.settings["StartStop"].Value;

            if (startStop == StartStopStatus.Start)
            {
                if (fctType == LVEmsSvc.FunctionType.Mate)
                {
                    StartContinuousRefresh();                                      
                }
                else
                {
                    StopContinuousRefresh();
                }
            }
            else
            {
                StopContinuousRefresh();
            }
        }

        /// <summary>
        /// Calls Win32.SetWindowPos with fixed arguments each time the form is activated;
        /// Deactivate makes two calls, first with -1 and then with -2 in the same argument
        /// position.
        /// </summary>
        private void LVSvcModuleForm_Activated(object sender, EventArgs e)
        {
            Win32.SetWindowPos((uint)this.Handle, -2, 50, 50, 0, 0, 67u);
        }

        private void LVSvcModuleForm_Deactivate(object sender, EventArgs e)
        {
            Win32.SetWindowPos((uint)this.Handle, -1, 50, 50, 0, 0, 67u);
            Win32.SetWindowPos((uint)this.Handle, -2, 50, 50, 0, 0, 67u);
        }

        #endregion

        /// <summary>
        /// Designer layout. The ids set through idProvider are the strings ProcessCommand switches
        /// on. Both refresh menu items start disabled and the Settings item starts checked. The
        /// status labels show placeholder text until SetModule9063Index runs, and dockPanel fills
        /// the space above the bottom-docked meter panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LVSvcModuleForm));
            WeifenLuo.WinFormsUI.Docking.DockPanelSkin dockPanelSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPanelSkin();
            WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin autoHideStripSkin1 = new WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient1 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin dockPaneStripSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient dockPaneStripGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient2 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient2 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient3 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient4 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient5 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient3 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient6 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient7 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelSkin dockPanelSkin2 = new WeifenLuo.WinFormsUI.Docking.DockPanelSkin();
            WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin autoHideStripSkin2 = new WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient4 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient8 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin dockPaneStripSkin2 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient dockPaneStripGradient2 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient9 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient5 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient10 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient2 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient11 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient12 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient6 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient13 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient14 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            this.mainMenu = new RaltaLia.Windows.Forms.LVModuleMenu();
            this.idProvider = new RaltaLia.Windows.Forms.LVIdPropertyProvider(this.components);
            this.fileCloseMenu = new System.Windows.Forms.MenuItem();
            this.settingsMenu = new System.Windows.Forms.MenuItem();
            this.contentsMenu = new System.Windows.Forms.MenuItem();
            this.viewMenu = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuZoomIn = new System.Windows.Forms.MenuItem();
            this.menuZoomOut = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.viewRefreshMenu = new System.Windows.Forms.MenuItem();
            this.viewContinuousRefreshMenu = new System.Windows.Forms.MenuItem();
            this.fileMenu = new System.Windows.Forms.MenuItem();
            this.helpMenu = new System.Windows.Forms.MenuItem();
            this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelSerialNumber = new System.Windows.Forms.ToolStripStatusLabel();
            this.dockPanelMeters = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.dockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.toolStripStatusLabelConnectState = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.IdProvider = this.idProvider;
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileMenu,
            this.viewMenu,
            this.helpMenu});
            // 
            // idProvider
            // 
            this.idProvider.SetId(this.fileCloseMenu, "File.Close");
            // 
            // fileCloseMenu
            // 
            this.fileCloseMenu.Index = 0;
            this.fileCloseMenu.Text = "&Close";
            this.languageProvider.SetTranslationID(this.fileCloseMenu, "LKEY_111");
            // 
            // settingsMenu
            // 
            this.settingsMenu.Checked = true;
            this.idProvider.SetId(this.settingsMenu, "View.Settings");
            this.settingsMenu.Index = 0;
            this.settingsMenu.Text = "&Settings";
            this.languageProvider.SetTranslationID(this.settingsMenu, "LKEY_113");
            // 
            // contentsMenu
            // 
            this.idProvider.SetId(this.contentsMenu, "Help.Contents");
            this.contentsMenu.Index = 0;
            this.contentsMenu.Text = "&Contents and Index...";
            this.languageProvider.SetTranslationID(this.contentsMenu, "LKEY_115");
            // 
            // viewMenu
            // 
            this.idProvider.SetId(this.viewMenu, "View");
            this.viewMenu.Index = 1;
            this.viewMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.settingsMenu,
            this.menuItem3,
            this.menuZoomIn,
            this.menuZoomOut,
            this.menuItem4,
            this.viewRefreshMenu,
            this.viewContinuousRefreshMenu});
            this.viewMenu.Text = "&View";
            this.languageProvider.SetTranslationID(this.viewMenu, "LKEY_112");
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 1;
            this.menuItem3.Text = "-";
            // 
            // menuZoomIn
            // 
            this.idProvider.SetId(this.menuZoomIn, "View.ZoomIn");
            this.menuZoomIn.Index = 2;
            this.menuZoomIn.Shortcut = System.Windows.Forms.Shortcut.CtrlIns;
            this.menuZoomIn.Text = "Zoom-In";
            this.languageProvider.SetTranslationID(this.menuZoomIn, "MenuZoomIn");
            // 
            // menuZoomOut
            // 
            this.idProvider.SetId(this.menuZoomOut, "View.ZoomOut");
            this.menuZoomOut.Index = 3;
            this.menuZoomOut.Shortcut = System.Windows.Forms.Shortcut.CtrlDel;
            this.menuZoomOut.Text = "Zoom-Out";
            this.languageProvider.SetTranslationID(this.menuZoomOut, "MenuZoomOut");
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 4;
            this.menuItem4.Text = "-";
            // 
            // viewRefreshMenu
            // 
            this.viewRefreshMenu.Enabled = false;
            this.idProvider.SetId(this.viewRefreshMenu, "View.Refresh");
            this.viewRefreshMenu.Index = 5;
            this.viewRefreshMenu.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.viewRefreshMenu.Text = "&Refresh";
            this.languageProvider.SetTranslationID(this.viewRefreshMenu, "MenuRefresh");
            // 
            // viewContinuousRefreshMenu
            // 
            this.viewContinuousRefreshMenu.Enabled = false;
            this.idProvider.SetId(this.viewContinuousRefreshMenu, "View.ContinuousRefresh");
            this.viewContinuousRefreshMenu.Index = 6;
            this.viewContinuousRefreshMenu.Shortcut = System.Windows.Forms.Shortcut.F6;
            this.viewContinuousRefreshMenu.Text = "&Continuous Refresh";
            this.languageProvider.SetTranslationID(this.viewContinuousRefreshMenu, "MenuContinuousRefresh");
            // 
            // fileMenu
            // 
            this.fileMenu.Index = 0;
            this.fileMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileCloseMenu});
            this.fileMenu.Text = "&File";
            this.languageProvider.SetTranslationID(this.fileMenu, "LKEY_110");
            // 
            // helpMenu
            // 
            this.helpMenu.Index = 2;
            this.helpMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.contentsMenu});
            this.helpMenu.Text = "&Help";
            this.languageProvider.SetTranslationID(this.helpMenu, "LKEY_114");
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelSerialNumber,
            this.toolStripStatusLabelConnectState});
            this.statusStrip.Location = new System.Drawing.Point(0, 542);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(854, 22);
            this.statusStrip.TabIndex = 3;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStripStatusLabelSerialNumber
            // 
            this.toolStripStatusLabelSerialNumber.Name = "toolStripStatusLabelSerialNumber";
            this.toolStripStatusLabelSerialNumber.Size = new System.Drawing.Size(118, 17);
            this.toolStripStatusLabelSerialNumber.Text = "toolStripStatusLabel1";
            // 
            // dockPanelMeters
            // 
            this.dockPanelMeters.ActiveAutoHideContent = null;
            this.dockPanelMeters.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dockPanelMeters.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dockPanelMeters.DockBackColor = System.Drawing.SystemColors.Control;
            this.dockPanelMeters.DockTabStatusDocument = false;
            this.dockPanelMeters.DockTabStatusToolWindow = false;
            this.dockPanelMeters.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingSdi;
            this.dockPanelMeters.Location = new System.Drawing.Point(0, 352);
            this.dockPanelMeters.Name = "dockPanelMeters";
            this.dockPanelMeters.Size = new System.Drawing.Size(854, 190);
            tabGradient1.EndColor = System.Drawing.SystemColors.Control;
            tabGradient1.StartColor = System.Drawing.SystemColors.Control;
            dockPanelGradient1.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient1.StartColor = System.Drawing.SystemColors.ControlLight;
            tabGradient1.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            autoHideStripSkin1.DockStripGradient = dockPanelGradient1;
            autoHideStripSkin1.TabGradient = tabGradient1;
            dockPanelSkin1.AutoHideStripSkin = autoHideStripSkin1;
            tabGradient2.EndColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient2.StartColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient2.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient1.ActiveTabGradient = tabGradient2;
            dockPanelGradient2.EndColor = System.Drawing.SystemColors.Control;
            dockPanelGradient2.StartColor = System.Drawing.SystemColors.Control;
            dockPaneStripGradient1.DockStripGradient = dockPanelGradient2;
            tabGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
            tabGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
            tabGradient3.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient1.InactiveTabGradient = tabGradient3;
            dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
            tabGradient4.EndColor = System.Drawing.SystemColors.ActiveCaption;
            tabGradient4.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient4.StartColor = System.Drawing.SystemColors.GradientActiveCaption;
            tabGradient4.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
            dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient4;
            tabGradient5.EndColor = System.Drawing.SystemColors.Control;
            tabGradient5.StartColor = System.Drawing.SystemColors.Control;
            tabGradient5.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient5;
            dockPanelGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
            dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient3;
            tabGradient6.EndColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient6.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient6.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient6.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient6;
            tabGradient7.EndColor = System.Drawing.Color.Transparent;
            tabGradient7.StartColor = System.Drawing.Color.Transparent;
            tabGradient7.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient7;
            dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
            dockPanelSkin1.DockPaneStripSkin = dockPaneStripSkin1;
            this.dockPanelMeters.Skin = dockPanelSkin1;
            this.dockPanelMeters.TabIndex = 4;
            // 
            // dockPanel
            // 
            this.dockPanel.ActiveAutoHideContent = null;
            this.dockPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockPanel.DockBackColor = System.Drawing.SystemColors.Control;
            this.dockPanel.DockTabStatusDocument = false;
            this.dockPanel.DockTabStatusToolWindow = false;
            this.dockPanel.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingSdi;
            this.dockPanel.Location = new System.Drawing.Point(0, 0);
            this.dockPanel.Name = "dockPanel";
            this.dockPanel.Size = new System.Drawing.Size(854, 352);
            tabGradient8.EndColor = System.Drawing.SystemColors.Control;
            tabGradient8.StartColor = System.Drawing.SystemColors.Control;
            dockPanelGradient4.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient4.StartColor = System.Drawing.SystemColors.ControlLight;
            tabGradient8.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            autoHideStripSkin2.DockStripGradient = dockPanelGradient4;
            autoHideStripSkin2.TabGradient = tabGradient8;
            dockPanelSkin2.AutoHideStripSkin = autoHideStripSkin2;
            tabGradient9.EndColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient9.StartColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient9.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient2.ActiveTabGradient = tabGradient9;
            dockPanelGradient5.EndColor = System.Drawing.SystemColors.Control;
            dockPanelGradient5.StartColor = System.Drawing.SystemColors.Control;
            dockPaneStripGradient2.DockStripGradient = dockPanelGradient5;
            tabGradient10.EndColor = System.Drawing.SystemColors.ControlLight;
            tabGradient10.StartColor = System.Drawing.SystemColors.ControlLight;
            tabGradient10.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient2.InactiveTabGradient = tabGradient10;
            dockPaneStripSkin2.DocumentGradient = dockPaneStripGradient2;
            tabGradient11.EndColor = System.Drawing.SystemColors.ActiveCaption;
            tabGradient11.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient11.StartColor = System.Drawing.SystemColors.GradientActiveCaption;
            tabGradient11.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
            dockPaneStripToolWindowGradient2.ActiveCaptionGradient = tabGradient11;
            tabGradient12.EndColor = System.Drawing.SystemColors.Control;
            tabGradient12.StartColor = System.Drawing.SystemColors.Control;
            tabGradient12.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient2.ActiveTabGradient = tabGradient12;
            dockPanelGradient6.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient6.StartColor = System.Drawing.SystemColors.ControlLight;
            dockPaneStripToolWindowGradient2.DockStripGradient = dockPanelGradient6;
            tabGradient13.EndColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient13.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient13.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient13.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient2.InactiveCaptionGradient = tabGradient13;
            tabGradient14.EndColor = System.Drawing.Color.Transparent;
            tabGradient14.StartColor = System.Drawing.Color.Transparent;
            tabGradient14.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient2.InactiveTabGradient = tabGradient14;
            dockPaneStripSkin2.ToolWindowGradient = dockPaneStripToolWindowGradient2;
            dockPanelSkin2.DockPaneStripSkin = dockPaneStripSkin2;
            this.dockPanel.Skin = dockPanelSkin2;
            this.dockPanel.TabIndex = 5;
            // 
            // toolStripStatusLabelConnectState
            // 
            this.toolStripStatusLabelConnectState.Name = "toolStripStatusLabelConnectState";
            this.toolStripStatusLabelConnectState.Size = new System.Drawing.Size(118, 17);
            this.toolStripStatusLabelConnectState.Text = "toolStripStatusLabel1";
            // 
            // LVSvcModuleForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(854, 564);
            this.Controls.Add(this.dockPanel);
            this.Controls.Add(this.dockPanelMeters);
            this.Controls.Add(this.statusStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu;
            this.MinimumSize = new System.Drawing.Size(16, 415);
            this.Name = "LVSvcModuleForm";
            this.mHelpProvider.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.Text = "Svc";
            this.languageProvider.SetTranslationID(this, "LKEY_120");
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
            this.Load += new System.EventHandler(this.OnLoad);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
