// Stand-in for the LVDAC-EMS DAI 9063 module (its SVC function, metering and input ranges) served by the host's acquisition server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.LVDacEms.Host
{
    public class Dai9063 : MarshalByRefObject, IEmsDaiController
    {
        #region Network constants

        // A source (VA) behind a line reactance, a load (resistance and inductance) and the SVC on the bus (E3)
        private const float SourceInductance = 0.025f;   // H
        private const float LoadInductance = 0.2f;       // H
        private const float LoadResistance = 60.0f;      // ohm
        private const float TcrInductance = 0.16f;       // H
        private const float TscCapacitance = 22.0e-6f;   // F, each TSC
        private const float VoltageGain = 0.0003f;       // S of susceptance demand per V of error
        private const float CurrentGain = 0.003f;        // S of susceptance demand per A of error
        private const float StepTime = 0.25f;            // s, one regulation step per reading

        #endregion

        private readonly object sync = new object();
        private readonly List<string> calls = new List<string>();
        private int moduleIndex;
        private string serialNumber;

        // Writing pool
        private LVEmsSvc.FunctionType svcType = LVEmsSvc.FunctionType.RegulationActivation;
        private LVEmsSvc.CtrlModeSVC mode = LVEmsSvc.CtrlModeSVC.TCR_Control;
        private float firingAngle = 180.0f;
        private LVEmsSvc.TscState tsc1 = LVEmsSvc.TscState.OFF;
        private LVEmsSvc.TscState tsc2 = LVEmsSvc.TscState.OFF;
        private float reference = 120.0f;
        private float kp = 1.0f;
        private float ki = 4.0f;
        private float phaseAdjuster = 0.0f;
        private bool powered;

        // Running SVC and its controller
        private float runAngle = 180.0f;
        private bool runTsc1;
        private bool runTsc2;
        private float integral;

        // Reading pool
        private int readingCount;
        private float[] svcState = new float[] { 4095f, 0f, 0f };
        private float latchedVA;
        private float latchedIA;
        private float latchedE3;

        // Metering
        private SortedDictionary<int, ArrayList> meteringInputs = new SortedDictionary<int, ArrayList>();
        private Dictionary<int, float> baseFrequencies = new Dictionary<int, float>();
        private float baseFrequency = 60.0f;
        private int samplesPerInput = 1024;
        private int cycles = 8;
        private bool continuousMetering;

        private InputRangeE[] rangesE = new InputRangeE[] { InputRangeE.High, InputRangeE.High, InputRangeE.High, InputRangeE.High };
        private InputRangeI[] rangesI = new InputRangeI[] { InputRangeI.High, InputRangeI.High, InputRangeI.High, InputRangeI.High };
        private int[] packages = new int[0];
        private bool isOpen;
        private LVEmsGlobal.ErrorType lastError = LVEmsGlobal.ErrorType.SUCCESS;
        private float supplyVoltage = 120.0f;

        public Dai9063(int moduleIndex)
        {
            this.moduleIndex = moduleIndex;
            this.serialNumber = "9063-" + (moduleIndex + 1).ToString("D5", CultureInfo.InvariantCulture);
            this.Latch();
            this.readingCount = 0;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        #region Call log (for tests)

        public string[] GetCalls()
        {
            lock (this.calls)
            {
                return this.calls.ToArray();
            }
        }

        public void ClearCalls()
        {
            lock (this.calls)
            {
                this.calls.Clear();
            }
        }

        private void Log(string method, params object[] args)
        {
            List<string> parts = new List<string>();
            parts.Add("DAI " + this.moduleIndex + ":");
            parts.Add(method);
            foreach (object arg in args)
            {
                parts.Add(Text(arg));
            }
            string line = string.Join(" ", parts.ToArray());
            lock (this.calls)
            {
                this.calls.Add(line);
                Console.Out.WriteLine(line);
                Console.Out.Flush();
            }
        }

        // The first declared name of an enumeration value (TscState.ON rather than Closed), floats invariant, lists item by item
        internal static string Text(object value)
        {
            if (value == null)
            {
                return "null";
            }
            if (value is Enum)
            {
                FieldInfo[] fields = value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static);
                Array.Sort(fields, delegate (FieldInfo a, FieldInfo b) { return a.MetadataToken.CompareTo(b.MetadataToken); });
                foreach (FieldInfo field in fields)
                {
                    if (field.GetValue(null).Equals(value))
                    {
                        return field.Name;
                    }
                }
                return Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            }
            if (value is ICollection)
            {
                List<string> items = new List<string>();
                foreach (object item in (ICollection)value)
                {
                    items.Add(Text(item));
                }
                return "[" + string.Join(" ", items.ToArray()) + "]";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Kept state (for tests)

        public int ModuleIndex { get { return this.moduleIndex; } }
        public LVEmsSvc.FunctionType SvcType { get { lock (this.sync) { return this.svcType; } } }
        public bool Powered { get { lock (this.sync) { return this.powered; } } }
        public float FiringAngle { get { lock (this.sync) { return this.firingAngle; } } }
        public LVEmsSvc.CtrlModeSVC Mode { get { lock (this.sync) { return this.mode; } } }
        public LVEmsSvc.TscState Tsc1 { get { lock (this.sync) { return this.tsc1; } } }
        public LVEmsSvc.TscState Tsc2 { get { lock (this.sync) { return this.tsc2; } } }
        public float Reference { get { lock (this.sync) { return this.reference; } } }
        public float Kp { get { lock (this.sync) { return this.kp; } } }
        public float Ki { get { lock (this.sync) { return this.ki; } } }
        public float PhaseAdjuster { get { lock (this.sync) { return this.phaseAdjuster; } } }
        public float BaseFrequency { get { lock (this.sync) { return this.baseFrequency; } } }
        public int SamplesPerInput { get { lock (this.sync) { return this.samplesPerInput; } } }
        public int Cycles { get { lock (this.sync) { return this.cycles; } } }
        public bool ContinuousMetering { get { lock (this.sync) { return this.continuousMetering; } } }
        public bool IsOpen { get { lock (this.sync) { return this.isOpen; } } }
        public LVEmsGlobal.ErrorType LastError { get { lock (this.sync) { return this.lastError; } } }

        // The source voltage VA of the network the module is wired to
        public float SupplyVoltage
        {
            get { lock (this.sync) { return this.supplyVoltage; } }
            set { lock (this.sync) { this.supplyVoltage = value; } }
        }

        #endregion

        #region Module

        public string GetModuleSerialNumber()
        {
            return this.serialNumber;
        }

        public void OpenSvc()
        {
            lock (this.sync)
            {
                this.isOpen = true;
            }
            this.Log("OpenSvc");
        }

        public void CloseSvc()
        {
            lock (this.sync)
            {
                this.isOpen = false;
            }
            this.Log("CloseSvc");
        }

        public void SetErrorType9063(LVEmsGlobal.ErrorType error)
        {
            lock (this.sync)
            {
                this.lastError = error;
            }
            this.Log("SetErrorType9063", error);
        }

        public int[] GetActivatedPackages()
        {
            lock (this.sync)
            {
                return (int[])this.packages.Clone();
            }
        }

        // A licence: only a test's own call sets it; nothing in the host (command, argument or setting) calls this.
        public void ActivatePackages(int[] packages)
        {
            lock (this.sync)
            {
                this.packages = packages == null ? new int[0] : (int[])packages.Clone();
            }
            this.Log("ActivatePackages", packages);
        }

        #endregion

        #region Writing pool

        public void SetSvcType(LVEmsSvc.FunctionType type)
        {
            lock (this.sync)
            {
                this.svcType = type;
                this.Apply();
            }
            this.Log("SetSvcType", type);
        }

        public void SetSvcFiringAngle(float angle)
        {
            lock (this.sync)
            {
                this.firingAngle = angle;
                this.Apply();
            }
            this.Log("SetSvcFiringAngle", angle);
        }

        public void SetSvcPower(bool on)
        {
            lock (this.sync)
            {
                this.powered = on;
                this.Apply();
            }
            this.Log("SetSvcPower", on);
        }

        public void SetSvcModeSVC(LVEmsSvc.CtrlModeSVC mode)
        {
            lock (this.sync)
            {
                this.mode = mode;
                this.integral = 0f;
                this.Apply();
            }
            this.Log("SetSvcModeSVC", mode);
        }

        public void SetSvcTsc1(LVEmsSvc.TscState state)
        {
            lock (this.sync)
            {
                this.tsc1 = state;
                this.Apply();
            }
            this.Log("SetSvcTsc1", state);
        }

        public void SetSvcTsc2(LVEmsSvc.TscState state)
        {
            lock (this.sync)
            {
                this.tsc2 = state;
                this.Apply();
            }
            this.Log("SetSvcTsc2", state);
        }

        public void SetSvcReference(float reference)
        {
            lock (this.sync)
            {
                this.reference = reference;
            }
            this.Log("SetSvcReference", reference);
        }

        public void SetSvcKp(float kp)
        {
            lock (this.sync)
            {
                this.kp = kp;
            }
            this.Log("SetSvcKp", kp);
        }

        public void SetSvcKi(float ki)
        {
            lock (this.sync)
            {
                this.ki = ki;
            }
            this.Log("SetSvcKi", ki);
        }

        public void SetSvcPhaseAdjuster(float phase)
        {
            lock (this.sync)
            {
                this.phaseAdjuster = phase;
            }
            this.Log("SetSvcPhaseAdjuster", phase);
        }

        public void RefreshSvc(PoolAdding pool)
        {
            lock (this.sync)
            {
                if (pool == PoolAdding.Reading)
                {
                    if (this.IsRegulating)
                    {
                        this.RegulationStep();
                    }
                    this.Latch();
                }
                else
                {
                    this.Apply();
                }
            }
            this.Log("RefreshSvc", pool);
        }

        #endregion

        #region Running SVC

        private bool IsRegulating
        {
            get
            {
                return this.powered && (this.mode == LVEmsSvc.CtrlModeSVC.J1_J2_Closed_Control || this.mode == LVEmsSvc.CtrlModeSVC.TSC_Control);
            }
        }

        // Puts the writing pool into the running SVC (the regulating modes keep their controller's output)
        private void Apply()
        {
            if (!this.powered)
            {
                this.runAngle = 180f;
                this.runTsc1 = false;
                this.runTsc2 = false;
                this.integral = 0f;
            }
            else if (this.mode == LVEmsSvc.CtrlModeSVC.TCR_Control)
            {
                this.runAngle = Math.Max(0f, Math.Min(180f, this.firingAngle));
                this.runTsc1 = this.tsc1 == LVEmsSvc.TscState.ON;
                this.runTsc2 = this.tsc2 == LVEmsSvc.TscState.ON;
            }
            else if (!this.IsRegulating)
            {
                this.runAngle = 180f;
                this.runTsc1 = false;
                this.runTsc2 = false;
            }
        }

        // One proportional-integral step: the error gives the capacitive susceptance asked of the SVC,
        // the TSCs give it in steps and the TCR absorbs the surplus
        private void RegulationStep()
        {
            float omega = 2f * (float)Math.PI * this.baseFrequency;
            float bTsc = omega * TscCapacitance;
            float bTcrMax = 1f / (omega * TcrInductance);
            float[] net = this.Network(this.runAngle, this.runTsc1, this.runTsc2);
            float error;
            float gain;

            if (this.mode == LVEmsSvc.CtrlModeSVC.J1_J2_Closed_Control)
            {
                error = this.reference - net[2];
                gain = VoltageGain;
            }
            else
            {
                double phase = Math.Max(-80.0, Math.Min(80.0, this.phaseAdjuster)) * Math.PI / 180.0;
                float target = net[4] * (float)Math.Tan(phase);
                error = net[3] - target;
                gain = CurrentGain;
            }

            float low = -bTcrMax;
            float high = 2f * bTsc;
            this.integral = Math.Max(low / gain, Math.Min(high / gain, this.integral + this.ki * error * StepTime));
            float demand = Math.Max(low, Math.Min(high, gain * (this.kp * error + this.integral)));

            int tscCount = demand <= 0f ? 0 : (demand <= bTsc ? 1 : 2);
            float bTcr = Math.Max(0f, Math.Min(bTcrMax, tscCount * bTsc - demand));
            this.runTsc1 = tscCount >= 1;
            this.runTsc2 = tscCount >= 2;
            this.runAngle = AngleForConduction(bTcr / bTcrMax);
        }

        // TCR conduction (1 at 90 degrees, 0 at 180 degrees): (2(pi - a) + sin 2a) / pi
        private static float Conduction(float angle)
        {
            if (angle <= 90f)
            {
                return 1f;
            }
            if (angle >= 180f)
            {
                return 0f;
            }
            double a = angle * Math.PI / 180.0;
            return (float)((2.0 * (Math.PI - a) + Math.Sin(2.0 * a)) / Math.PI);
        }

        private static float AngleForConduction(float conduction)
        {
            float low = 90f;
            float high = 180f;
            for (int i = 0; i < 30; i++)
            {
                float middle = (low + high) / 2f;
                if (Conduction(middle) > conduction)
                {
                    low = middle;
                }
                else
                {
                    high = middle;
                }
            }
            return (float)Math.Round((low + high) / 2f, 2);
        }

        // { VA, IA (SVC reactive current, inductive > 0), E3, source reactive current, load active current }
        private float[] Network(float angle, bool tscOn1, bool tscOn2)
        {
            float omega = 2f * (float)Math.PI * this.baseFrequency;
            float bSvc = Conduction(angle) / (omega * TcrInductance);
            bSvc -= ((tscOn1 ? 1 : 0) + (tscOn2 ? 1 : 0)) * omega * TscCapacitance;
            float bLoad = 1f / (omega * LoadInductance);
            float xSource = omega * SourceInductance;
            float va = this.supplyVoltage;
            float e3 = va / Math.Max(0.1f, 1f + xSource * (bLoad + bSvc));
            return new float[] { va, e3 * bSvc, e3, e3 * (bLoad + bSvc), e3 / LoadResistance };
        }

        private void Latch()
        {
            float[] net = this.Network(this.runAngle, this.runTsc1, this.runTsc2);
            this.latchedVA = net[0];
            this.latchedIA = net[1];
            this.latchedE3 = net[2];
            this.svcState = new float[] { (float)Math.Round(this.runAngle / 180f * 4095f), this.runTsc1 ? 1f : 0f, this.runTsc2 ? 1f : 0f };
            this.readingCount++;
        }

        #endregion

        #region Reading pool

        public int GetReadingCount()
        {
            lock (this.sync)
            {
                return this.readingCount;
            }
        }

        public float[] GetSvcState()
        {
            lock (this.sync)
            {
                return (float[])this.svcState.Clone();
            }
        }

        public float[] GetMeteringValues()
        {
            lock (this.sync)
            {
                List<float> values = new List<float>();
                foreach (ArrayList inputs in this.meteringInputs.Values)
                {
                    foreach (object input in inputs)
                    {
                        switch ((Input)input)
                        {
                            case Input.VA:
                                values.Add(this.latchedVA);
                                break;
                            case Input.IA:
                                values.Add(this.latchedIA);
                                break;
                            case Input.E3:
                                values.Add(this.latchedE3);
                                break;
                        }
                    }
                }
                return values.ToArray();
            }
        }

        #endregion

        #region Metering

        public void SetMeteringInputs(int meter, ArrayList inputs)
        {
            lock (this.sync)
            {
                this.meteringInputs[meter] = inputs == null ? new ArrayList() : new ArrayList(inputs);
            }
            this.Log("SetMeteringInputs", meter, inputs);
        }

        public void SetNbSamplePerInput(int samples)
        {
            lock (this.sync)
            {
                this.samplesPerInput = samples;
            }
            this.Log("SetNbSamplePerInput", samples);
        }

        public void SetNbCycles(int cycles)
        {
            lock (this.sync)
            {
                this.cycles = cycles;
            }
            this.Log("SetNbCycles", cycles);
        }

        public void SetBaseFrequency(int meter, float frequency)
        {
            lock (this.sync)
            {
                this.baseFrequencies[meter] = frequency;
                this.baseFrequency = frequency;
            }
            this.Log("SetBaseFrequency", meter, frequency);
        }

        public void SetStartMeteringAcq(bool continuous)
        {
            lock (this.sync)
            {
                this.continuousMetering = continuous;
            }
            this.Log("SetStartMeteringAcq", continuous);
        }

        public float GetSampleFrequency(int input)
        {
            lock (this.sync)
            {
                float frequency;
                if (!this.baseFrequencies.TryGetValue(input, out frequency))
                {
                    frequency = this.baseFrequency;
                }
                return this.samplesPerInput * frequency / Math.Max(1, this.cycles);
            }
        }

        #endregion

        #region Input ranges

        public InputRangeE GetInputRangeE(int input)
        {
            lock (this.sync)
            {
                return this.rangesE[input];
            }
        }

        public InputRangeI GetInputRangeI(int input)
        {
            lock (this.sync)
            {
                return this.rangesI[input];
            }
        }

        public InputRangeE GetInputRangeSettingE(int input)
        {
            lock (this.sync)
            {
                return this.rangesE[input];
            }
        }

        public InputRangeI GetInputRangeSettingI(int input)
        {
            lock (this.sync)
            {
                return this.rangesI[input];
            }
        }

        // Stand-in only: what the LVDAC-EMS host does for a range update request (E3 and E4 together)
        public void SetInputRanges(RangeSelection selection)
        {
            lock (this.sync)
            {
                switch (selection)
                {
                    case RangeSelection.E3E4HighI3I4High:
                        this.rangesE[2] = InputRangeE.High;
                        this.rangesE[3] = InputRangeE.High;
                        this.rangesI[2] = InputRangeI.High;
                        this.rangesI[3] = InputRangeI.High;
                        break;
                    case RangeSelection.E3High_I3Low_I4Low:
                        this.rangesE[2] = InputRangeE.High;
                        this.rangesE[3] = InputRangeE.High;
                        this.rangesI[2] = InputRangeI.I3Low;
                        this.rangesI[3] = InputRangeI.I4Low;
                        break;
                    case RangeSelection.E3High:
                        this.rangesE[2] = InputRangeE.High;
                        this.rangesE[3] = InputRangeE.High;
                        break;
                    case RangeSelection.E3Low:
                        this.rangesE[2] = InputRangeE.Low;
                        this.rangesE[3] = InputRangeE.Low;
                        break;
                }
            }
            this.Log("SetInputRanges", selection);
        }

        #endregion
    }
}
