// Stand-in for the maker's RaltaLia.LVDacEms.LVEmsCommon library (the DAI 9063 contract of LVDAC-EMS):
// the interface of the DAI controller and the enumerations that LVSvc uses.
using System;
using System.Collections;

namespace RaltaLia.LVDacEms.LVEmsCommon
{
    public enum PoolAdding { Reading, Writing }

    public enum Input { VA, IA, E3 }

    public enum InputRangeE { High, Low }

    public enum InputRangeI { High, I3Low, I4Low }

    public enum RangeSelection { E3E4HighI3I4High, E3High_I3Low_I4Low, E3High, E3Low }

    public interface IEmsDaiController
    {
        string GetModuleSerialNumber();
        void OpenSvc();
        void CloseSvc();
        void SetErrorType9063(LVEmsGlobal.ErrorType error);
        float GetSampleFrequency(int input);
        void SetSvcType(LVEmsSvc.FunctionType type);
        void SetSvcFiringAngle(float angle);
        void SetSvcPower(bool on);
        void RefreshSvc(PoolAdding pool);
        void SetSvcModeSVC(LVEmsSvc.CtrlModeSVC mode);
        void SetSvcTsc1(LVEmsSvc.TscState state);
        void SetSvcTsc2(LVEmsSvc.TscState state);
        void SetSvcReference(float reference);
        void SetSvcKp(float kp);
        void SetSvcKi(float ki);
        void SetSvcPhaseAdjuster(float phase);
        void SetMeteringInputs(int meter, ArrayList inputs);
        void SetNbSamplePerInput(int samples);
        void SetNbCycles(int cycles);
        void SetBaseFrequency(int meter, float frequency);
        void SetStartMeteringAcq(bool continuous);
        InputRangeE GetInputRangeE(int input);
        InputRangeI GetInputRangeI(int input);
        InputRangeE GetInputRangeSettingE(int input);
        InputRangeI GetInputRangeSettingI(int input);

        // Reading pool, latched by RefreshSvc(PoolAdding.Reading)
        int GetReadingCount();
        float[] GetSvcState();
        float[] GetMeteringValues();
    }

    public class Module9063Packages
    {
        public const int SVCPackage = 9;

        public static LVEmsSvc.FunctionType[] SVCPack = new LVEmsSvc.FunctionType[] { LVEmsSvc.FunctionType.RegulationActivation };

        private int[] packages;

        public Module9063Packages(int[] packages)
        {
            this.packages = packages == null ? new int[0] : packages;
        }

        public bool SVCActive
        {
            get { return Array.IndexOf(this.packages, SVCPackage) >= 0; }
        }
    }
}

namespace RaltaLia.LVDacEms.LVEmsCommon.LVEmsGlobal
{
    public enum ConnectionState { Connected, Disconnected }

    public enum ErrorType { SUCCESS, COMMUNICATION_ERROR, OVERCURRENT, OVERVOLTAGE, OVERTEMPERATURE }

    public enum ACNetwork
    {
        ACNetwork1, ACNetwork2, ACNetwork3, ACNetwork4,
        OneToOne = ACNetwork1, OpenInternational = ACNetwork2, Open230VAC = ACNetwork3, Open120VAC = ACNetwork4
    }
}

namespace RaltaLia.LVDacEms.LVEmsCommon.LVEmsSvc
{
    public enum FunctionType { RegulationActivation = 0, SVC = RegulationActivation, Mate = RegulationActivation }

    public enum CtrlModeSVC
    {
        TCR_Control, J1_J2_Closed_Control, TSC_Control, None,
        OpenLoop = TCR_Control, VoltageRegulation = J1_J2_Closed_Control, ReactivePowerRegulation = TSC_Control
    }

    public enum TscState { ON, OFF, Closed = ON, Opened = OFF }
}
