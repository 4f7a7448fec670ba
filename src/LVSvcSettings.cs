/*
 * Holds the user settings of the LVSvc instrument, sends each changed value to the acquisition
 * controller, and keeps the module form's knobs, buttons and property list matched to the chosen
 * function and control mode. The constructor subscribes OnSettingsChanged to the SettingsChanged
 * event of each editable setting. A change first goes through WriteSetting, which maps the
 * property name to one IEmsDaiController call on the controller picked by module9063Index.
 * OnSettingsChanged then mirrors the value on the knob or, for CtrlModeSVC and SvcType, resets
 * dependent settings, rebuilds the interface and starts rangeTimer. Each timer tick compares the
 * controller's input range selection with what the current mode needs, locks StartStop on a
 * mismatch and offers or requests a range change. SetModule9063Index, SetACNetwork and
 * SetDAIOpened feed the state these paths read, so they should be called before settings are
 * written.
 */
using System;
using System.Timers;
using System.Globalization;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
using System.ComponentModel;

using RaltaLia.Settings;
using RaltaLia.Windows.Forms;
using RaltaLia.Acq;
using RaltaLia.AcqInterfaces;
using RaltaLia.Localization;

using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.LVDacEms.LVEmsCommon.LVEmsGlobal;
using RaltaLia.LVDacEms.LVEmsCommon.LVEmsSvc;

namespace RaltaLia.Instruments.LVSvc
{
    /// <summary>
    /// The string indexer inherited from Setting returns the setting entry of a property by name;
    /// those names must match the property names below because WriteSetting and OnSettingsChanged
    /// both switch on them.
    /// </summary>
    public class LVSvcSettings : RaltaLia.Settings.Setting
    {
        /// <summary>
        /// Passed as the order argument of the Translation attribute on SvcType; the other
        /// browsable settings use FunctionSettingsOrder instead.
        /// </summary>
        public const int FunctionSelectionOrder = 2;
        /// <summary>
        /// Order value used by the Translation attributes of the settings grouped under LKEY_125
        /// and by the ChangeCategory call in UpdateInterface.
        /// </summary>
        public const int FunctionSettingsOrder = 1;

        /// <summary>
        /// These initial values match the DefaultValue attributes on the matching properties.
        /// </summary>
        private FunctionType svcType = FunctionType.RegulationActivation;
        private float firingAngle = (float)180.0;
        private StartStopStatus startStop = StartStopStatus.Stop;

        /// <summary>
        /// Range check timer; it is created in the constructor but only started by a CtrlModeSVC or
        /// SvcType change, and OnTimerRange stops and restarts it on each tick.
        /// </summary>
        private System.Timers.Timer rangeTimer;

        /// <summary>
        /// Raised when the function or control mode changes so that the next range mismatch seen by
        /// OnTimerRange shows the dialog or sends the range request once; OnTimerRange clears it
        /// when it does so.
        /// </summary>
        private bool fctChanged;
        /// <summary>
        /// Index handed to GetMultiInstanceOf to pick the controller instance, and compared in
        /// SetDAIOpened to decide whether the open module is this one.
        /// </summary>
        private int module9063Index;
        /// <summary>
        /// Chooses the base frequency in RefreshScadaMeters and the default SVCReference when the
        /// control mode becomes J1_J2_Closed_Control.
        /// </summary>
        private ACNetwork acNetwork;
        private bool rangeInitialized;
        private InputRangeE rangeE3 = InputRangeE.High;
        private InputRangeI rangeI4 = InputRangeI.High;

        //SVC VoltageRegulation
        private CtrlModeSVC ctrlModeSVC = CtrlModeSVC.TCR_Control;
        /// <summary>
        /// Both TSC states start Closed, while mode and function changes set them to Opened.
        /// </summary>
        private TscState tsc1 = TscState.Closed, tsc2 = TscState.Closed;
        /// <summary>
        /// Starting values for the voltage regulation loop; OnSettingsChanged writes new defaults
        /// into them when the control mode or function changes.
        /// </summary>
        private float svcReference = (float)120.0;
        private float kp = (float)1.0;
        private float ki = (float)4.0;
        //SVC ReactivePower
        private float phaseAdjuster = (float)0.0;
        //Closed Loop
        private bool daiOpened;

        #region Settings

        /// <summary>
        /// Subscribes one shared handler to each setting, so a change of any of them writes that
        /// single value to the controller before the handler's per-name work runs.
        /// </summary>
        public LVSvcSettings()
        {
            this["SvcType"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["FiringAngle"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["CtrlModeSVC"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["Tsc1"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["Tsc2"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["SVCReference"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["Kp"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["Ki"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["PhaseAdjuster"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            this["StartStop"].SettingsChanged += new SettingsHandler(OnSettingsChanged);

            // The timer is not started here; its SynchronizingObject is set to the module form
            // just before each start in OnSettingsChanged so Elapsed runs on the form's thread.
            this.rangeTimer = new System.Timers.Timer();
            this.rangeTimer.Elapsed += new ElapsedEventHandler(this.OnTimerRange);
            // One tick per 1000 ms while running.
            this.rangeTimer.Interval = 1000;
        }

        /// <summary>
        /// Function selection; the setter only stores the value, and the controller write and
        /// interface changes come from the SettingsChanged event of the named setting.
        /// </summary>
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [DefaultValue(FunctionType.RegulationActivation)]
        [TypeConverter(typeof(EnumerationConverter))]
        [Translation("RaltaLia.Instruments.LVSvc.Resources.Translation.Strings", FunctionSelectionOrder,
            "LKEY_124", "LKEY_123", "")]
        public FunctionType SvcType
        {
            get
            {
                return svcType;
            }
            set
            {
                svcType = value;
            }
        }

        #region SVC VoltageRegulation

        /// <summary>
        /// Control mode of the regulation function; it decides which of Tsc1, Tsc2, Kp, Ki and
        /// PhaseAdjuster are shown and which input ranges OnTimerRange requires.
        /// </summary>
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [DefaultValue(CtrlModeSVC.TCR_Control)]
        [TypeConverter(typeof(EnumerationConverter))]
        [Translation("RaltaLia.Instruments.LVSvc.Resources.Translation.Strings", FunctionSettingsOrder,
            "LKEY_125", "SVCControlModeSVC", "")]
        public CtrlModeSVC CtrlModeSVC
        {
            get
            {
                return ctrlModeSVC;
            }
            set
            {
                ctrlModeSVC = value;
            }
        }

        /// <summary>
        /// Validation limits the angle to 0 to 180 shown with one decimal; in TCR_Control mode the
        /// first knob runs over the same 0 to 180 span and takes this setting's FineStep.
        /// </summary>
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [DefaultValue((float)180.0)]
        [TypeConverter(typeof(FloatTypeConverter))]
        [Step(10.0f, 1.0f)]
        [Validation(typeof(float), 0.0f, 180.0f, "0.0", false)]
        [Translation("RaltaLia.Instruments.LVSvc.Resources.Translation.Strings", FunctionSettingsOrder,
                     "LKEY_125", "FiringAngle", "")]
        public float FiringAngle
        {
            get
            {
                return firingAngle;
            }
            set
            {
                firingAngle = value;
            }
        }

        /// <summary>
        /// State of the first TSC; its button is shown only in TCR_Control mode, and mode and
        /// function changes force it to Opened.
        /// </summary>
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [DefaultValue(TscState.Closed)]
        [TypeConverter(typeof(EnumerationConverter))]
        [Translation("RaltaLia.Instruments.LVSvc.Resources.Translation.Strings", FunctionSettingsOrder,
                     "LKEY_125", "SVCTsc1", "")]
        public TscState Tsc1
        {
            get
            {
                return tsc1;
            }
            set
            {
                tsc1 = value;
            }
        }

        /// <summary>
        /// Second TSC state; handled the same way as Tsc1.
        /// </summary>
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [DefaultValue(TscState.Closed)]
        [TypeConverter(typeof(EnumerationConverter))]
        [Translation("RaltaLia.Instruments.LVSvc.Resources.Translation.Strings", FunctionSettingsOrder,
                     "LKEY_125", "SVCTsc2", "")]
        public TscState Tsc2
        {
            get
            {
                return tsc2;
            }
            set
            {
                tsc2 = value;
            }
        }

        /// <summary>
        /// Voltage command with validation from 90 to 150; in J1_J2_Closed_Control mode the knob
        /// range is taken from this setting's Bottom and Up.
        /// </summary>
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [DefaultValue((float)120.0)]
        [TypeConverter(typeof(FloatTypeConverter))]
        [Step(10.0f, 1.0f)]
        [Validation(typeof(float), 90.0f, 150.0f, "0.0", false)]
        [Translation("RaltaLia.Instruments.LVSvc.Resources.Translation.Strings", FunctionSettingsOrder,
                     "LKEY_125", "SVCVoltageCommand", "")]
        public float SVCReference
        {
            get
            {
                return svcReference;
            }
            set
            {
                svcReference = value;
            }
        }

        /// <summary>
        /// Proportional gain limited to 0 to 10 with two decimals; shown in every regulation mode
        /// except TCR_Control.
        /// </summary>
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [DefaultValue((float)1.0)]
        [TypeConverter(typeof(FloatTypeConverter))]
        [Step(0.1f, 0.01f)]
        [Validation(typeof(float), 0.0f, 10.0f, "0.00", false)]
        [Translation("RaltaLia.Instruments.LVSvc.Resources.Translation.Strings", FunctionSettingsOrder,
                     "LKEY_125", "Kp", "")]
        public float Kp
        {
            get
            {
                return kp;
            }
            set
            {
                kp = value;
            }
        }

        /// <summary>
        /// Integral gain limited to 0 to 200 with two decimals; it gets 4.0 in J1_J2_Closed_Control
        /// mode and 6.0 in TSC_Control mode.
        /// </summary>
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [DefaultValue((float)4.0)]
        [TypeConverter(typeof(FloatTypeConverter))]
        [Step(0.1f, 0.01f)]
        [Validation(typeof(float), 0.0f, 200.0f, "0.00", false)]
        [Translation("RaltaLia.Instruments.LVSvc.Resources.Translation.Strings", FunctionSettingsOrder,
                     "LKEY_125", "Ki", "")]
        public float Ki
        {
            get
            {
                return ki;
            }
            set
            {
                ki = value;
            }
        }

        #endregion

        #region SVC ReactivePower

        /// <summary>
        /// Signed phase correction from -90 to 90 shown as a whole number; it is visible only in
        /// the control mode that is neither TCR_Control nor J1_J2_Closed_Control.
        /// </summary>
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [DefaultValue((float)0.0)]
        [TypeConverter(typeof(FloatTypeConverter))]
        [Step(1.0f, 1.0f)]
        [Validation(typeof(float), -90.0f, 90.0f, "0", false)]
        [Translation("RaltaLia.Instruments.LVSvc.Resources.Translation.Strings", FunctionSettingsOrder,
                     "LKEY_125", "PhaseAdjuster", "")]
        public float PhaseAdjuster
        {
            get
            {
                return phaseAdjuster;
            }
            set
            {
                phaseAdjuster = value;
            }
        }
        #endregion

        /// <summary>
        /// Run state; OnTimerRange forces it to Stop and makes it read-only while the input ranges
        /// don't suit the current mode.
        /// </summary>
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [DefaultValue(StartStopStatus.Stop)]
        [TypeConverter(typeof(EnumerationConverter))]
        [Translation("RaltaLia.Instruments.LVSvc.Resources.Translation.Strings", FunctionSettingsOrder,
                     "LKEY_125", "LKEY_129", "")]
        public StartStopStatus StartStop
        {
            get
            {
                return startStop;
            }
            set
            {
                startStop = value;
            }
        }

        /// <summary>
        /// Write-only access to the flag that makes the next range mismatch in OnTimerRange show
        /// the dialog or send the range request.
        /// </summary>
        public bool FctChanged
        {
            set
            {
                this.fctChanged = value;
            }
        }
        /// <summary>
        /// Write a setting in the Data Acquisition card and in the field of the Module
        /// </summary>
        /// <param name="name">Name of the setting to write</param>
        public override void WriteSetting(string name)
        {
            // The module, form and controller are looked up again on each call, so the controller
            // picked follows the current module9063Index.
            LVSvcModule moduleSvc = LVSvc.GetApp().Module;
            LVSvcModuleForm moduleForm = (LVSvcModuleForm)moduleSvc.ModuleForm;
            RaltaLia.AcqInterfaces.IFactory factory = moduleSvc.AcqFactory;
            IEmsDaiController daiController
                     = (IEmsDaiController)factory.GetMultiInstanceOf(typeof(IEmsDaiController), this.module9063Index);

            // Starts as SUCCESS; the error is passed to RaiseError only when it holds another
            // value.
            ErrorType error = ErrorType.SUCCESS;

            // A name that matches none of these cases writes nothing.
            switch (name)
            {
                case "SvcType":
                    daiController.SetSvcType((FunctionType)this["SvcType"].Value);
                    break;
                case "FiringAngle":
                    daiController.SetSvcFiringAngle((float)this["FiringAngle"].Value);
                    break;
                case "StartStop":
                    // Power is switched on only for Start; Stop and any other state send false.
                    daiController.SetSvcPower((StartStopStatus)this["StartStop"].Value == StartStopStatus.Start);
                    // After a stop both the reading and the writing pools are refreshed, in that
                    // order.
                    if ((StartStopStatus)this["StartStop"].Value == StartStopStatus.Stop)
                    {
                        daiController.RefreshSvc(PoolAdding.Reading);
                        daiController.RefreshSvc(PoolAdding.Writing);
                    }
                    break;
                //SVC VoltageRegulation
                case "CtrlModeSVC":
                    daiController.SetSvcModeSVC((CtrlModeSVC)this["CtrlModeSVC"].Value);
                    break;
                case "Tsc1":
                    daiController.SetSvcTsc1((TscState)this["Tsc1"].Value);
                    break;
                case "Tsc2":
                    daiController.SetSvcTsc2((TscState)this["Tsc2"].Value);
                    break;
                case "SVCReference":
                    daiController.SetSvcReference((float)this["SVCReference"].Value);
                    break;
                case "Kp":
                    daiController.SetSvcKp((float)this["Kp"].Value);
                    break;
                case "Ki":
                    daiController.SetSvcKi((float)this["Ki"].Value);
                    break;
                //SVC ReactivePower
                case "PhaseAdjuster":
                    daiController.SetSvcPhaseAdjuster((float)this["PhaseAdjuster"].Value);
                    break;
                //Refresh
                case "Refresh":
                    daiController.RefreshSvc(PoolAdding.Reading);
                    break;
                // Sets up metering: channel 0 takes VA, channel 1 takes IA and channel 2 takes E3;
                // one list is cleared and refilled between the calls.
                case "RefreshScadaMeters":
                    ArrayList arr = new ArrayList();
                    arr.Add(Input.VA);
                    daiController.SetMeteringInputs(0, arr);
                    arr.Clear();
                    arr.Add(Input.IA);
                    daiController.SetMeteringInputs(1, arr);

                    arr.Clear();
                    arr.Add(Input.E3);
                    daiController.SetMeteringInputs(2, arr);
                    // The sample count per input and the cycle count are fixed values here, not
                    // settings.
                    daiController.SetNbSamplePerInput(2048);
                    daiController.SetNbCycles(8);

                    // Networks 1 and 4 get a 60 Hz base and networks 2 and 3 get 50 Hz; any other
                    // value leaves the base frequency as it was.
                    switch (acNetwork)
                    {
                        case ACNetwork.ACNetwork1:
                        case ACNetwork.ACNetwork4:
                            daiController.SetBaseFrequency(0, 60.0f);
                            break;
                        case ACNetwork.ACNetwork2:
                        case ACNetwork.ACNetwork3:
                            daiController.SetBaseFrequency(0, 50.0f);
                            break;
                    }

                    // Metering acquisition start is set to false before the reading pool is
                    // refreshed.
                    daiController.SetStartMeteringAcq(false);
                    daiController.RefreshSvc(PoolAdding.Reading);
                    break;
            }

            // Reports a failure on the module form.
            if (error != ErrorType.SUCCESS)
            {
                moduleForm.RaiseError(error);
            }

        }

        /// <summary>
        /// Write all settings in the Data Acquisition card and in the field of the Module
        /// </summary>
        public override void WriteAllSettings()
        {
            // Pushes the settings one by one, StartStop first; SvcType, Refresh and
            // RefreshScadaMeters are not written here.
            this.WriteSetting("StartStop");
            this.WriteSetting("FiringAngle");
            this.WriteSetting("CtrlModeSVC");
            this.WriteSetting("Tsc1");
            this.WriteSetting("Tsc2");
            this.WriteSetting("SVCReference");
            this.WriteSetting("Kp");
            this.WriteSetting("Ki");
            this.WriteSetting("PhaseAdjuster");
        }

        /// <summary>
        /// Rebuilds the allowed SvcType values from the package list and then writes all settings
        /// to the controller, whatever the packages are.
        /// </summary>
        public void SetPackages(int[] package)
        {
            // With SVCActive the size equals the SVCPack length, so a pack of 3 entries gives a
            // 3-slot array; without it the size stays 0.
            int size = 0;
            Module9063Packages p = new Module9063Packages(package);
            if (p.SVCActive)
            {
                size += Module9063Packages.SVCPack.Length;
            }

            // When SVCActive is false the allowed values become an empty array.
            this["SvcType"].AllowedEnumValues = new object[size];

            int offset = 0;

            if (p.SVCActive)
            {
                // The pack entries are copied at offset 0, which fills the array exactly as sized
                // above.
                Module9063Packages.SVCPack.CopyTo((Array)this["SvcType"].AllowedEnumValues, offset);
                offset += Module9063Packages.SVCPack.Length;
            }

            if (p.SVCActive)
            {
                // Selects the regulation function whenever the SVC package is present.
                this["SvcType"].Value = FunctionType.RegulationActivation;
            }

            WriteAllSettings();
        }

        /// <summary>
        /// Should be set before any write or timer tick, since it picks the controller instance
        /// both of them use.
        /// </summary>
        public void SetModule9063Index(int index)
        {
            this.module9063Index = index;
        }

        /// <summary>
        /// True only when the opened module index equals this one; with module9063Index 3, opening
        /// module 3 gives true and opening module 2 gives false.
        /// </summary>
        public void SetDAIOpened(int moduleIndex)
        {
            daiOpened = moduleIndex == module9063Index;
        }

        /// <summary>
        /// Turns off the confirmation dialog, so a range mismatch after a mode change sends the
        /// range request without asking.
        /// </summary>
        public void SetDAIClosed()
        {
            daiOpened = false;
        }

        /// <summary>
        /// Only stores the network; nothing is sent until RefreshScadaMeters or a CtrlModeSVC
        /// change reads it.
        /// </summary>
        public void SetACNetwork(ACNetwork networkFreq)
        {
            acNetwork = networkFreq;
        }
        /// <summary>
        /// Writes the changed setting to the controller first, then does the UI work and the resets
        /// that depend on which setting changed.
        /// </summary>
        protected void OnSettingsChanged(object sender, SettingEventArgs args)
        {
            LVSvcModule LVSvcMod = LVSvc.GetApp().Module;
            LVSvcModuleForm moduleForm = (LVSvcModuleForm)LVSvcMod.ModuleForm;

            this.WriteSetting(args.Setting.PropertyName);

            switch (args.Setting.PropertyName)
            {
                // These settings need no interface work beyond the controller write done above.
                case "StartStop":
                case "Tsc1":
                case "Tsc2":
                case "Kp":
                case "Ki":
                case "PhaseAdjuster":
                    break;
                case "FiringAngle":
                    // Puts the new angle on the knob with SetValueNoEvent.
                    moduleForm.SvcGraphicPanel.FirstKnobButton.SetValueNoEvent((float)this["FiringAngle"].Value);
                    break;
                case "CtrlModeSVC":
                    // The timer is tied to the form before starting so its tick, which opens a
                    // message box, runs on the form's thread.
                    this.rangeTimer.SynchronizingObject = moduleForm;
                    this.rangeTimer.Start();
                    // Set before the interface updates so the next tick treats a range mismatch as
                    // new and reports it.
                    fctChanged = true;
                    this.UpdateInterface();
                    this.UpdateButtonSetting();
                    this.UpdateKnobSetting();
                    moduleForm.DiagramPanel.UpdateDiagram();
                    // After a mode change the unit is stopped and both TSCs are opened before the
                    // mode defaults are applied.
                    this["StartStop"].Value = StartStopStatus.Stop;
                    this["Tsc1"].Value = TscState.Opened;
                    this["Tsc2"].Value = TscState.Opened;
                    // J1_J2_Closed_Control sets SVCReference by network: network 1 gives 120,
                    // networks 2 and 4 give 280, any other gives 300, with Kp 1.0 and Ki 4.0.
                    // TSC_Control sets Kp 0.5, Ki 6.0 and PhaseAdjuster 0. TCR_Control keeps its
                    // values.
                    switch ((CtrlModeSVC)this["CtrlModeSVC"].Value)
                    {
                        case CtrlModeSVC.J1_J2_Closed_Control:
                            if (acNetwork == ACNetwork.ACNetwork1)
                            {
                                this["SVCReference"].Value = 120f;
                            }
                            else if (acNetwork == ACNetwork.ACNetwork2 || acNetwork == ACNetwork.ACNetwork4)
                            {
                                this["SVCReference"].Value = 280f;
                            }
                            else
                            {
                                this["SVCReference"].Value = 300f;
                            }
                            this["Kp"].Value = (float)1.0;
                            this["Ki"].Value = (float)4.0;
                            break;
                        case CtrlModeSVC.TSC_Control:
                            this["Kp"].Value = (float)0.5;
                            this["Ki"].Value = (float)6.0;
                            this["PhaseAdjuster"].Value = (float)0.0;
                            break;
                    }
                    break;
                case "SVCReference":
                    // Keeps the knob matched to the typed voltage command with SetValueNoEvent.
                    moduleForm.SvcGraphicPanel.FirstKnobButton.SetValueNoEvent((float)this["SVCReference"].Value);
                    break;
                case "SvcType":
                    // A function change starts the range check the same way as a control mode
                    // change.
                    this.rangeTimer.SynchronizingObject = moduleForm;
                    this.rangeTimer.Start();
                    fctChanged = true;
                    moduleForm.DiagramPanel.UpdateDiagram();
                    this["StartStop"].Value = StartStopStatus.Stop;

                    // FiringAngle is made writable again and reset to 180 for every function.
                    this["FiringAngle"].ReadOnly = false;
                    this["FiringAngle"].Value = (float)180.0;
                    switch ((FunctionType)this["SvcType"].Value)
                    {
                        // RegulationActivation resets mode and loop settings: TCR_Control, both
                        // TSCs Opened, FiringAngle and SVCReference 180, Kp 1.0, Ki 4.0,
                        // PhaseAdjuster 0.
                        case FunctionType.RegulationActivation:
                            this["CtrlModeSVC"].Value = CtrlModeSVC.TCR_Control;
                            this["Tsc1"].Value = TscState.Opened;
                            this["Tsc2"].Value = TscState.Opened;
                            this["FiringAngle"].Value = (float)180.0;
                            this["SVCReference"].Value = (float)180.0;
                            this["Kp"].Value = (float)1.0;
                            this["Ki"].Value = (float)4.0;
                            this["PhaseAdjuster"].Value = (float)0.0;
                            break;
                    }
                    // The interface is rebuilt after the resets so the shown settings match the
                    // new values.
                    this.UpdateInterface();
                    break;
            }
        }

        /// <summary>
        /// Hides all mode-specific settings, then shows the ones needed by the current function and
        /// control mode, and updates knob, buttons and layout to match.
        /// </summary>
        private void UpdateInterface()
        {
            LVSvcModule LVSvcMod = LVSvc.GetApp().Module;
            LVSvcModuleForm moduleForm = (LVSvcModuleForm)LVSvcMod.ModuleForm;

            this["StartStop"].Visible = false;
            this["CtrlModeSVC"].Visible = false;
            this["Tsc1"].Visible = false;
            this["Tsc2"].Visible = false;
            this["Kp"].Visible = false;
            this["Ki"].Visible = false;
            this["PhaseAdjuster"].Visible = false;

            // StartStop is moved into the LKEY_125 category with the FunctionSettingsOrder order.
            this["StartStop"].ChangeCategory(Resources.Translation.Strings.LKEY_125, "LKEY_125", FunctionSettingsOrder);

            // Reads the svcType field rather than the setting entry; functions other than
            // RegulationActivation leave all these settings hidden.
            switch (this.svcType)
            {
                case FunctionType.RegulationActivation:
                    this["StartStop"].Visible = true;
                    this["CtrlModeSVC"].Visible = true;
                    // TCR_Control shows the TSC states, J1_J2_Closed_Control shows Kp and Ki, and
                    // any other mode shows Kp, Ki and PhaseAdjuster.
                    if ((CtrlModeSVC)this["CtrlModeSVC"].Value == CtrlModeSVC.TCR_Control)
                    {
                        this["Tsc1"].Visible = true;
                        this["Tsc2"].Visible = true;
                    }
                    else if ((CtrlModeSVC)this["CtrlModeSVC"].Value == CtrlModeSVC.J1_J2_Closed_Control)
                    {
                        this["Kp"].Visible = true;
                        this["Ki"].Visible = true;
                    }
                    else
                    {
                        this["Kp"].Visible = true;
                        this["Ki"].Visible = true;
                        this["PhaseAdjuster"].Visible = true;
                    }
                    break;
            }

            // The knob and buttons are set before the panel repositions its knobs and meters.
            UpdateKnobSetting();
            UpdateButtonSetting();
            moduleForm.SvcGraphicPanel.UpdateKnobsAndMetersPosition();
        }

        /// <summary>
        /// Resets the first knob and its settings to a hidden 0 to 100 state, then sets them up for
        /// TCR_Control or J1_J2_Closed_Control; TSC_Control and other functions keep the knob group
        /// hidden.
        /// </summary>
        private void UpdateKnobSetting()
        {
            LVSvcModule LVSvcMod = LVSvc.GetApp().Module;
            LVSvcModuleForm moduleForm = (LVSvcModuleForm)LVSvcMod.ModuleForm;
            FunctionType fct = (FunctionType)this["SvcType"].Value;
            CtrlModeSVC fctSvc = (CtrlModeSVC)this["CtrlModeSVC"].Value;
            Type tStrings = typeof(Resources.Translation.Strings);


            this["FiringAngle"].Visible = false;
            this["FiringAngle"].SetDisplayName(Resources.Translation.Strings.FiringAngle);
            // Bottom of FiringAngle is reset to 0 with the display name, before the mode decides
            // what is shown.
            this["FiringAngle"].Bottom = 0.0f;
            this["SVCReference"].Visible = false;
            moduleForm.SvcGraphicPanel.FirstKnobButton.MinValue = (float)0.0;
            moduleForm.SvcGraphicPanel.FirstKnobButton.MinText = "0";
            moduleForm.SvcGraphicPanel.FirstKnobButton.MaxValue = (float)100.0;
            moduleForm.SvcGraphicPanel.FirstKnobButton.MaxText = "100";
            moduleForm.SvcGraphicPanel.FirstKnobGrpBox.Hide();
            // The group box stays enabled while hidden so it is usable as soon as a mode shows it.
            moduleForm.SvcGraphicPanel.FirstKnobGrpBox.Enabled = true;

            switch (fct)
            {
                case FunctionType.RegulationActivation:
                    switch (fctSvc)
                    {
                        case CtrlModeSVC.TCR_Control:
                            // TCR_Control shows the firing angle knob over 0 to 180, with the TCR
                            // display name and that setting's fine step.
                            this["FiringAngle"].SetDisplayName(Resources.Translation.Strings.TCRFiringAngle);
                            this["FiringAngle"].Visible = true;
                            moduleForm.SvcGraphicPanel.FirstKnobButton.MaxValue = (float)180.0;
                            moduleForm.SvcGraphicPanel.FirstKnobButton.MaxText = "180";
                            // Sets the panel's FirstKnobGrpBoxText property from the
                            // TCRFiringAngle entry of the Strings resource type.
                            LVThreadSafe.SetPropertyFromResKey(moduleForm.SvcGraphicPanel, tStrings, "TCRFiringAngle", "FirstKnobGrpBoxText", null);
                            moduleForm.SvcGraphicPanel.FirstKnobButton.FineStep = Convert.ToSingle(this["FiringAngle"].FineStep);
                            // The knob value is set without an event so that showing the knob does
                            // not send a new setting back.
                            moduleForm.SvcGraphicPanel.FirstKnobButton.SetValueNoEvent((float)this["FiringAngle"].Value);
                            moduleForm.SvcGraphicPanel.FirstKnobGrpBox.Show();
                            break;
                        case CtrlModeSVC.J1_J2_Closed_Control:
                            this["SVCReference"].Visible = true;
                            // Knob limits and labels come from the setting's Bottom and Up; a
                            // Bottom of 90 and Up of 150 would give MinText "90" and MaxText
                            // "150".
                            moduleForm.SvcGraphicPanel.FirstKnobButton.MinValue = (float)this["SVCReference"].Bottom;
                            moduleForm.SvcGraphicPanel.FirstKnobButton.MinText = ((float)this["SVCReference"].Bottom).ToString();
                            moduleForm.SvcGraphicPanel.FirstKnobButton.MaxValue = (float)this["SVCReference"].Up;
                            moduleForm.SvcGraphicPanel.FirstKnobButton.MaxText = ((float)this["SVCReference"].Up).ToString();
                            LVThreadSafe.SetPropertyFromResKey(moduleForm.SvcGraphicPanel, tStrings, "SVCVoltageCommand", "FirstKnobGrpBoxText", null);
                            moduleForm.SvcGraphicPanel.FirstKnobButton.FineStep = Convert.ToSingle(this["SVCReference"].FineStep);
                            moduleForm.SvcGraphicPanel.FirstKnobButton.SetValueNoEvent((float)this["SVCReference"].Value);
                            moduleForm.SvcGraphicPanel.FirstKnobGrpBox.Show();
                            break;
                    }
                    break;
            }
            moduleForm.SvcGraphicPanel.Refresh();
        }



        /// <summary>
        /// Hides the TSC group and all three buttons, then shows the ones the current function and
        /// control mode need, and repaints the panel.
        /// </summary>
        private void UpdateButtonSetting()
        {
            LVSvcModule LVSvcMod = LVSvc.GetApp().Module;
            LVSvcModuleForm moduleForm = (LVSvcModuleForm)LVSvcMod.ModuleForm;
            FunctionType fct = (FunctionType)this["SvcType"].Value;
            CtrlModeSVC fctSvc = (CtrlModeSVC)this["CtrlModeSVC"].Value;

            moduleForm.SvcGraphicPanel.TscGrpBox.Hide();
            moduleForm.SvcGraphicPanel.ButtonTsc1.Hide();
            moduleForm.SvcGraphicPanel.ButtonTsc2.Hide();
            moduleForm.SvcGraphicPanel.ButtonStartStop.Hide();
            switch (fct)
            {
                case FunctionType.RegulationActivation:
                    // Both TSC buttons are shown only in TCR_Control mode, while the TSC group box
                    // and StartStop button are shown in every regulation mode.
                    if (fctSvc == CtrlModeSVC.TCR_Control)
                    {
                        moduleForm.SvcGraphicPanel.ButtonTsc1.Show();
                        moduleForm.SvcGraphicPanel.ButtonTsc2.Show();
                    }
                    moduleForm.SvcGraphicPanel.TscGrpBox.Show();
                    moduleForm.SvcGraphicPanel.ButtonStartStop.Show();
                    break;
                // Functions other than RegulationActivation get the StartStop button only.
                default:
                    moduleForm.SvcGraphicPanel.ButtonStartStop.Show();
                    break;
            }
            moduleForm.SvcGraphicPanel.Refresh();
        }



        /// <summary>
        /// On each tick checks that the controller's selected input ranges suit the current mode;
        /// on a mismatch it stops the unit, locks StartStop and, after a mode change, asks for or
        /// requests a range change.
        /// </summary>
        private void OnTimerRange(object source, ElapsedEventArgs e)
        {
            LVSvc applicationSvc = LVSvc.GetApp();
            LVModule LVSvcMod = LVSvc.GetApp().Module;
            LVSvcModuleForm moduleForm = (LVSvcModuleForm)LVSvcMod.ModuleForm;
            RaltaLia.AcqInterfaces.IFactory factory = LVSvcMod.AcqFactory;
            IEmsDaiController daiController = (IEmsDaiController)factory.GetMultiInstanceOf(typeof(IEmsDaiController), this.module9063Index);

            // The timer is stopped during the check so a modal message box can't let further ticks
            // start while it is open; it is started again at the end.
            rangeTimer.Stop();

            if (!rangeInitialized)
            {
                rangeE3 = daiController.GetInputRangeE(2);
                rangeI4 = daiController.GetInputRangeI(3);
                rangeInitialized = true;
            }

            // The UI culture is set from the selected language on each tick so the resource texts
            // used in the dialog come out in that language.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(LVLanguage.GetLanguage());

            // Range selections are read for inputs 2 and 3, named E3/E4 and I3/I4 below.
            InputRangeE selectionRangeE3 = daiController.GetInputRangeSettingE(2);
            InputRangeE selectionRangeE4 = daiController.GetInputRangeSettingE(3);
            InputRangeI selectionRangeI3 = daiController.GetInputRangeSettingI(2);
            InputRangeI selectionRangeI4 = daiController.GetInputRangeSettingI(3);
            String textAlert;

            switch (this.svcType)
            {
                case FunctionType.RegulationActivation:
                    switch ((CtrlModeSVC)this["CtrlModeSVC"].Value)
                    {
                        // J1_J2_Closed_Control needs both E3 and E4 High; if either is not,
                        // StartStop is forced to Stop, made read-only and its button disabled.
                        case CtrlModeSVC.J1_J2_Closed_Control:
                            if (selectionRangeE4 != InputRangeE.High || selectionRangeE3 != InputRangeE.High)
                            {
                                if ((StartStopStatus)this["StartStop"].Value != StartStopStatus.Stop)
                                {
                                    this["StartStop"].Value = StartStopStatus.Stop;
                                }
                                this["StartStop"].ReadOnly = true;
                                moduleForm.SvcGraphicPanel.ButtonStartStop.Enabled = false;
                                // Only the first mismatch after a function or mode change is
                                // reported; later ticks keep StartStop locked without asking
                                // again.
                                if (fctChanged)
                                {
                                    fctChanged = false;
                                    // With the DAI open for this module the user is asked first
                                    // and the request goes out only on Yes; otherwise it is sent
                                    // without asking.
                                    if (daiOpened)
                                    {
                                        textAlert = Resources.Translation.Strings.WarningRangeE4HE3H + "\n\n" + Resources.Translation.Strings.RangeChangingOption;
                                        DialogResult answer = MessageBox.Show(moduleForm, textAlert, Resources.Translation.Strings.LKEY_102, MessageBoxButtons.YesNo);
                                        if (answer == DialogResult.Yes)
                                        {
                                            applicationSvc.SendRangeUpdateNeeded(RangeSelection.E3E4HighI3I4High);
                                        }
                                    }
                                    else
                                    {
                                        applicationSvc.SendRangeUpdateNeeded(RangeSelection.E3E4HighI3I4High);
                                    }
                                }
                            }
                            else
                            {
                                // Ranges suit the mode, so StartStop and its button are unlocked
                                // again.
                                this["StartStop"].ReadOnly = false;
                                moduleForm.SvcGraphicPanel.ButtonStartStop.Enabled = true;
                            }
                            break;
                        // TSC_Control needs E4 High, I3 I3Low and I4 I4Low; with E4 High, I3 I3Low
                        // and I4 High the I4 test fails and the unit is stopped and locked.
                        case CtrlModeSVC.TSC_Control:
                            if (selectionRangeE4 != InputRangeE.High || selectionRangeI3 != InputRangeI.I3Low || selectionRangeI4 != InputRangeI.I4Low)
                            {
                                if ((StartStopStatus)this["StartStop"].Value != StartStopStatus.Stop)
                                {
                                    this["StartStop"].Value = StartStopStatus.Stop;
                                }
                                this["StartStop"].ReadOnly = true;
                                moduleForm.SvcGraphicPanel.ButtonStartStop.Enabled = false;
                                if (fctChanged)
                                {
                                    fctChanged = false;
                                    if (daiOpened)
                                    {
                                        textAlert = Resources.Translation.Strings.WarningRangeE4HI3LI4L + "\n\n" + Resources.Translation.Strings.RangeChangingOption;
                                        DialogResult answer = MessageBox.Show(moduleForm, textAlert, Resources.Translation.Strings.LKEY_102, MessageBoxButtons.YesNo);
                                        if (answer == DialogResult.Yes)
                                        {
                                            applicationSvc.SendRangeUpdateNeeded(RangeSelection.E3High_I3Low_I4Low);
                                        }
                                    }
                                    else
                                    {
                                        applicationSvc.SendRangeUpdateNeeded(RangeSelection.E3High_I3Low_I4Low);
                                    }

                                }
                            }
                            else
                            {
                                this["StartStop"].ReadOnly = false;
                                moduleForm.SvcGraphicPanel.ButtonStartStop.Enabled = true;
                            }
                            break;
                        // TCR_Control checks E4 only and needs it High.
                        case CtrlModeSVC.TCR_Control:
                            if (selectionRangeE4 != InputRangeE.High)
                            {
                                if ((StartStopStatus)this["StartStop"].Value != StartStopStatus.Stop)
                                {
                                    this["StartStop"].Value = StartStopStatus.Stop;
                                }
                                this["StartStop"].ReadOnly = true;
                                moduleForm.SvcGraphicPanel.ButtonStartStop.Enabled = false;
                                if (fctChanged)
                                {
                                    fctChanged = false;
                                    if (daiOpened)
                                    {
                                        textAlert = Resources.Translation.Strings.WarningRangeE4H + "\n\n" + Resources.Translation.Strings.RangeChangingOption;
                                        DialogResult answer = MessageBox.Show(moduleForm, textAlert, Resources.Translation.Strings.LKEY_102, MessageBoxButtons.YesNo);
                                        if (answer == DialogResult.Yes)
                                        {
                                            applicationSvc.SendRangeUpdateNeeded(RangeSelection.E3High);
                                        }
                                    }
                                    else
                                    {
                                        applicationSvc.SendRangeUpdateNeeded(RangeSelection.E3High);
                                    }

                                }
                            }
                            else
                            {
                                this["StartStop"].ReadOnly = false;
                                moduleForm.SvcGraphicPanel.ButtonStartStop.Enabled = true;
                            }
                            break;
                    }
                    break;
                // Any function other than RegulationActivation needs E4 Low and is handled the
                // same way on a mismatch.
                default:
                    if (selectionRangeE4 != InputRangeE.Low)
                    {
                        if ((StartStopStatus)this["StartStop"].Value != StartStopStatus.Stop)
                        {
                            this["StartStop"].Value = StartStopStatus.Stop;
                        }
                        this["StartStop"].ReadOnly = true;
                        moduleForm.SvcGraphicPanel.ButtonStartStop.Enabled = false;
                        if (fctChanged)
                        {
                            fctChanged = false;
                            if (daiOpened)
                            {
                                textAlert = Resources.Translation.Strings.WarningRangeE4L + "\n\n" + Resources.Translation.Strings.RangeChangingOption;
                                DialogResult answer = MessageBox.Show(moduleForm, textAlert, Resources.Translation.Strings.LKEY_102, MessageBoxButtons.YesNo);
                                if (answer == DialogResult.Yes)
                                {
                                    applicationSvc.SendRangeUpdateNeeded(RangeSelection.E3Low);
                                }
                            }
                            else
                            {
                                applicationSvc.SendRangeUpdateNeeded(RangeSelection.E3Low);
                            }

                        }
                    }
                    else
                    {
                        this["StartStop"].ReadOnly = false;
                        moduleForm.SvcGraphicPanel.ButtonStartStop.Enabled = true;
                    }
                    break;
            }


            // Restarts the timer, so the check repeats each second until a new mode or function
            // change.
            rangeTimer.Start();
        }
        #endregion
    }
}
