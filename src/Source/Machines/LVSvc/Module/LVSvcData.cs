using System;
using System.Collections;

using RaltaLia.Acq;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.Instruments.LVSvc
{
    /// <summary>
    /// SVC state read back from the DAI: { firing angle as a 12-bit count (4095 = 180°), TSC1 state, TSC2 state }.
    /// </summary>
    [Serializable]
    public class LVSvcData : LVAcqData
    {
        private ArrayList channels = new ArrayList();

        public override void Acquire(IEmsDaiController dai, int moduleIndex)
        {
            this.channels.Clear();
            this.channels.Add(dai.GetSvcState());
        }

        public ArrayList GetAllChannels()
        {
            return this.channels;
        }
    }

    /// <summary>
    /// Metered values of the SCADA view, from the DAI's metering of VA, IA and E3.
    /// </summary>
    [Serializable]
    public class LVSvcDataScada : LVAcqData
    {
        private float[] metering = new float[0];

        public override void Acquire(IEmsDaiController dai, int moduleIndex)
        {
            this.metering = dai.GetMeteringValues();
        }

        /// <summary>
        /// { VA (V), IA (A), E3 (V) in voltage regulation or Q = VA x IA (var) in reactive power regulation }
        /// </summary>
        public float[] GetAllData(int module9063Index, LVEmsSvc.CtrlModeSVC mode)
        {
            float[] data = new float[3];
            Array.Copy(this.metering, data, Math.Min(this.metering.Length, 3));
            if (mode == LVEmsSvc.CtrlModeSVC.ReactivePowerRegulation)
            {
                data[2] = data[0] * data[1];
            }
            return data;
        }
    }
}
